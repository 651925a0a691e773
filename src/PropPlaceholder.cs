/*
 * A clickable slot that reports clicks to the Level set by Init and pops its first child in or out
 * with tweens. Show and Hide first stop any earlier tweens on the child, so repeated calls do not
 * fight each other.
 */
using System;
using UnityEngine;

[RequireComponent( typeof( Collider ) )]
public class PropPlaceholder : MonoBehaviour
{
	#region Private fields

	private Transform _child;
	private Vector3 _childScale;

	#endregion


	#region Unity handlers

	void Awake()
	{
		_child = transform.GetChild( 0 );
		// The child's starting scale is the size that Show grows back to.
		_childScale = _child.localScale;
	}

	void OnMouseUpAsButton()
	{
		// Init must have run before any click, or Level is still unset.
		Level.PerformPropPlaceholderClick( this );
	}

	#endregion


	#region Public API

	public void Init( Level level, int index )
	{
		Level = level;
		Index = index;
	}
	
	public Level Level { get; private set; }

	public int Index { get; private set; }

	public void Show()
	{
		Go.killAllTweensWithTarget( _child );
		_child.localScale = Vector3.zero;
		gameObject.SetActive( true );
		// Grows from zero to the saved scale after a 0.15 s delay, using an overshooting ease.
		Go.to( _child, 0.35f, new GoTweenConfig().scale( _childScale ).setEaseType( GoEaseType.BackOut ).setDelay( 0.15f ) );
	}

	public void Hide()
	{
		Go.killAllTweensWithTarget( _child );
		// The object turns inactive only when the shrink completes; a Show called before then
		// kills this tween, so the object stays active.
		Go.to( _child,
			   0.35f,
			   new GoTweenConfig().scale( 0 ).setEaseType( GoEaseType.Linear ).onComplete( ( tween ) => { gameObject.SetActive( false ); } ) );
	}

	#endregion
}

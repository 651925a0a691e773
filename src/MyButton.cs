/*
 * Wraps a UI Button with its own listener lists for click, pointer up, pointer down, enter and
 * exit, and the event system handlers call each list in the order its listeners were added. Every
 * handler does nothing while the Button is not interactable. All lists are cleared when the object
 * is destroyed. Text and IsEnabled pass straight through to the child Text and the Button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent( typeof( Button ) )]
public class MyButton : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
	#region Private fields
	
	private Button _button;
	private Text _text;
	
	/// <summary>
	/// A list accepts the same callback more than once, and that callback then runs once for each
	/// time it was added.
	/// </summary>
	private readonly List<UnityAction> _onClickListeners = new List<UnityAction>();
	private readonly List<UnityAction> _onUpListeners = new List<UnityAction>();
	private readonly List<UnityAction> _onDownListeners = new List<UnityAction>();
	private readonly List<UnityAction> _onEnterListeners = new List<UnityAction>();
	private readonly List<UnityAction> _onExitListeners = new List<UnityAction>();
	
	#endregion
	
	
	#region Unity handlers
	
	void Awake()
	{
		_button = GetComponent<Button>();
		// Takes the first Text found on this object or its children, so the Text property needs
		// one to exist.
		_text = GetComponentInChildren<Text>();
	}
	
	void OnDestroy()
	{
		RemoveAllListeners();
	}
	
	#endregion
	
	
	#region Public API
	
	// Text getter/setter, shortcut for button text
	public string Text
	{
		get { return _text.text; }
		set { _text.text = value; }
	}
	
	// IsEnabled getter/setter, shortcut for button interactable
	public bool IsEnabled
	{
		get { return _button.interactable; }
		set { _button.interactable = value; }
	}
	
	public void AddOnClickListener( UnityAction callback )
	{
		_onClickListeners.Add( callback );
	}
	
	public void AddOnUpListener( UnityAction callback )
	{
		_onUpListeners.Add( callback );
	}
	
	public void AddOnDownListener( UnityAction callback )
	{
		_onDownListeners.Add( callback );
	}
	
	public void AddOnEnterListener( UnityAction callback )
	{
		_onEnterListeners.Add( callback );
	}
	
	public void AddOnExitListener( UnityAction callback )
	{
		_onExitListeners.Add( callback );
	}
	
	/// <summary>
	/// Removes only the first matching entry of a callback that was added several times.
	/// </summary>
	public void RemoveOnClickListeners( UnityAction callback )
	{
		_onClickListeners.Remove( callback );
	}
	
	public void RemoveOnUpListeners( UnityAction callback )
	{
		_onUpListeners.Remove( callback );
	}
	
	public void RemoveOnDownListeners( UnityAction callback )
	{
		_onDownListeners.Remove( callback );
	}
	
	public void RemoveOnEnterListeners( UnityAction callback )
	{
		_onEnterListeners.Remove( callback );
	}
	
	public void RemoveOnExitListeners( UnityAction callback )
	{
		_onExitListeners.Remove( callback );
	}
	
	/// <summary>
	/// Clears only the click listeners; the other lists stay as they are.
	/// </summary>
	public void RemoveOnClickAllListeners()
	{
		_onClickListeners.Clear();
	}
	
	public void RemoveOnUpAllListeners()
	{
		_onUpListeners.Clear();
	}
	
	public void RemoveOnDownAllListeners()
	{
		_onDownListeners.Clear();
	}
	
	public void RemoveOnEnterAllListeners()
	{
		_onEnterListeners.Clear();
	}
	
	public void RemoveOnExitAllListeners()
	{
		_onExitListeners.Clear();
	}
	
	public void RemoveAllListeners()
	{
		_onClickListeners.Clear();
		_onUpListeners.Clear();
		_onDownListeners.Clear();
		_onEnterListeners.Clear();
		_onExitListeners.Clear();
	}
	#endregion
	
	
	#region Event system handlers

	public void OnPointerClick( PointerEventData eventData )
	{
		// Checks the Button's interactable flag, so setting IsEnabled to false silences all five
		// event lists.
		if( !IsEnabled )
			return;
		
		// Listeners must not add to or remove from this list while it is being walked, because
		// List enumeration throws when the list changes.
		foreach( var a in _onClickListeners )
			a();
	}
	
	public void OnPointerUp( PointerEventData eventData )
	{
		if( !IsEnabled )
			return;
		
		foreach( var a in _onUpListeners )
			a();
	}

	public void OnPointerDown( PointerEventData eventData )
	{
		if( !IsEnabled )
			return;
		
		foreach( var a in _onDownListeners )
			a();
	}

	public void OnPointerEnter( PointerEventData eventData )
	{
		if( !IsEnabled )
			return;
		
		foreach( var a in _onEnterListeners )
			a();
	}

	public void OnPointerExit( PointerEventData eventData )
	{
		if( !IsEnabled )
			return;
		
		foreach( var a in _onExitListeners )
			a();
	}

	#endregion
}

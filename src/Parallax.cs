/*
 * Moves and scales an object every frame in line with how far the main camera has moved and zoomed
 * since Start, so layers with different Strength values look as if they sit at different depths.
 * Strength 0 keeps the object fixed in place, and strength 1 makes it follow the camera fully.
 */
using System;
using UnityEngine;

public class Parallax : MonoBehaviour
{
	#region Private fields

	private Transform _transform;
	
	[Range(-1, 1)]
	[SerializeField]
	private float _strength;
	
	[SerializeField]
	private float _zCoeff;
	
	private Vector3 _originPosition;
	private Vector3 _originScale;
	private Camera _camera;
	private float _cameraOriginOrtho;
	private Vector3 _cameraOriginPosition;
	
	private float _orthoDiff;
	private Vector3 _cameraPositionDiff;
	private Vector3 _newPosition;
	
	#endregion
	
	
	#region Unity handlers
	
	void Start()
	{
		_transform = transform;
		
		_originPosition = _transform.position;
		_originScale = _transform.localScale;
		
		_camera = Camera.main;
		_cameraOriginOrtho = _camera.orthographicSize;
		_cameraOriginPosition = _camera.transform.position;
	}
	
	void LateUpdate()
	{
		// Skips any frame where the camera size is NaN and leaves the last position in place.
		if( float.IsNaN( _camera.orthographicSize ) )
			return;
		
		// This is the zoom ratio: a camera size that grows from 5 to 10 gives 2.
		_orthoDiff = _camera.orthographicSize / _cameraOriginOrtho;
		_cameraPositionDiff = _camera.transform.position - _cameraOriginPosition;
		// The second term scales the object's offset from the camera by the zoom ratio, in
		// proportion to Strength.
		_newPosition = _originPosition + _strength * ( _cameraPositionDiff + ( _orthoDiff - 1 ) * ( _originPosition + _strength * _cameraPositionDiff - _camera.transform.position ) );
		_newPosition.z = _originPosition.z + _strength * _zCoeff;

		_transform.position = _newPosition;
		// Scale goes from unchanged at Strength 0 to the full zoom ratio at 1; unlike Mathf.Lerp,
		// the local Lerp does not clamp, so negative strengths extrapolate.
		_transform.localScale = _originScale * Lerp( 1, _orthoDiff, _strength );
	}
	
	#endregion
	
	
	#region Properties
	
	public float Strength
	{
		get { return _strength; }
		set { _strength = Mathf.Clamp( value, -1, 1 ); }
	}
	
	public float ZCoeff
	{
		get { return _zCoeff; }
		set { _zCoeff = value; }
	}
	
	#endregion
	
	
	#region Private methods
	
	private static float Lerp( float start, float end, float value )
	{
		return start + value * ( end - start );
	}
	
	#endregion
}

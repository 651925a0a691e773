using UnityEngine;

/// <summary>
/// The level camera: Shake moves it by a random offset each frame, then puts it back where it stood.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	private float _shakeTime;
	private float _shakeForce;
	private Vector3 _shakeOrigin;

	public void Shake(float time, float force)
	{
		if (_shakeTime <= 0)
			_shakeOrigin = transform.position;
		_shakeTime = time;
		_shakeForce = force;
	}

	private void LateUpdate()
	{
		if (_shakeTime <= 0)
			return;
		_shakeTime -= Time.deltaTime;
		transform.position = _shakeTime <= 0 ? _shakeOrigin :
			_shakeOrigin + new Vector3(Random.Range(-_shakeForce, _shakeForce), Random.Range(-_shakeForce, _shakeForce), 0);
	}
}

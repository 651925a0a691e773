using ReplaySystem.Models;
using UnityEngine;

namespace ReplaySystem
{
	/// <summary>
	/// Records its transform's x, y and z-rotation; while a replay plays, puts the transform there and keeps its
	/// body kinematic.
	/// </summary>
	public class ReplayElement2D : BaseReplayElement
	{
		private ReplayManager _replayManager;
		private float _x;
		private float _y;
		private float _angle;
		private float _recordedAngle;

		protected override void Awake()
		{
			base.Awake();
			_replayManager = FindObjectOfType<ReplayManager>();
		}

		private void Start()
		{
			// An object the record lacks stays where it stands.
			_x = transform.position.x;
			_y = transform.position.y;
			_angle = transform.eulerAngles.z;
		}

		private void LateUpdate()
		{
			if (_replayManager == null || !_replayManager.IsPlaying)
				return;
			if (rigidbody != null)
				rigidbody.isKinematic = true;
			transform.position = new Vector3(_x, _y, transform.position.z);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, _angle);
		}

		public override void PrepareToRecord()
		{
			base.PrepareToRecord();
			string path = ReplayManager.GetGameObjectPath(transform);
			AddCurve(new ReplayCurve(path, typeof(ReplayElement2D), "_x", () => transform.position.x));
			AddCurve(new ReplayCurve(path, typeof(ReplayElement2D), "_y", () => transform.position.y));
			// Recorded without the wrap at 360°, so a replay between keys turns the short way round.
			AddCurve(new ReplayCurve(path, typeof(ReplayElement2D), "_angle", () => _recordedAngle += Mathf.DeltaAngle(_recordedAngle, transform.eulerAngles.z)));
		}
	}
}

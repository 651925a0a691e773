using System.Collections.Generic;
using System.Reflection;
using ReplaySystem.Models;
using UnityEngine;

namespace ReplaySystem
{
	/// <summary>
	/// Records the elements' curves and the events of a run, and plays the last record (static, so it outlives
	/// the scene load) back in the level built again.
	/// </summary>
	public class ReplayManager : MonoBehaviour
	{
		private class ReplayEvent
		{
			public float Time;
			public string Path;
			public string Method;
			public object Parameter;
		}

		private static readonly List<ReplayCurve> _curves = new List<ReplayCurve>();
		private static readonly List<ReplayEvent> _events = new List<ReplayEvent>();
		private BaseReplayElement[] _elements = new BaseReplayElement[0];
		private int _nextEvent;
		private float _endTime;

		public bool IsRecording { get; private set; }
		public bool IsPlaying { get; private set; }
		public float RecordTime { get; private set; }
		public float ReplayTime { get; private set; }

		public static string GetGameObjectPath(Transform transform)
		{
			string path = "/" + transform.name;
			for (Transform parent = transform.parent; parent != null; parent = parent.parent)
				path = "/" + parent.name + path;
			return path;
		}

		/// <summary>
		/// Forgets the last record and records the elements now in the scene, from time 0.
		/// </summary>
		public void StartRecording()
		{
			_curves.Clear();
			_events.Clear();
			_elements = FindObjectsOfType<BaseReplayElement>();
			foreach (BaseReplayElement element in _elements) {
				element.PrepareToRecord();
				_curves.AddRange(element.Curves);
			}
			RecordTime = 0f;
			IsRecording = true;
		}

		public void StopRecording()
		{
			// The values the run ended with, after its last step.
			Sample();
			IsRecording = false;
		}

		public void AddEvent(string path, string method, object parameter = null)
		{
			_events.Add(new ReplayEvent { Time = RecordTime, Path = path, Method = method, Parameter = parameter });
		}

		public void Play()
		{
			IsRecording = false;
			IsPlaying = true;
			ReplayTime = 0f;
			_nextEvent = 0;
			Apply();
		}

		private void FixedUpdate()
		{
			if (!IsRecording)
				return;
			// A key at time t holds the value after t of simulation, as the events at t saw it.
			Sample();
			RecordTime += Time.fixedDeltaTime;
		}

		private void Update()
		{
			if (!IsPlaying)
				return;
			// Stops a frame after the last values were put, so the elements have shown them.
			if (ReplayTime >= _endTime && _nextEvent >= _events.Count) {
				IsPlaying = false;
				return;
			}
			ReplayTime += Time.deltaTime;
			Apply();
		}

		private void Sample()
		{
			// Destroyed elements keep the keys they have.
			foreach (BaseReplayElement element in _elements)
				if (element != null)
					foreach (ReplayCurve curve in element.Curves)
						curve.AddKey(RecordTime);
		}

		private void Apply()
		{
			_endTime = 0f;
			foreach (ReplayCurve curve in _curves) {
				if (curve.EndTime > _endTime)
					_endTime = curve.EndTime;
				GameObject target = GameObject.Find(curve.Path);
				Component component = target == null ? null : target.GetComponent(curve.Type);
				FieldInfo field = curve.Type.GetField(curve.FieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (component != null && field != null)
					field.SetValue(component, curve.Evaluate(ReplayTime));
			}
			while (_nextEvent < _events.Count && _events[_nextEvent].Time <= ReplayTime) {
				ReplayEvent replayEvent = _events[_nextEvent++];
				GameObject target = GameObject.Find(replayEvent.Path);
				if (target != null)
					target.SendMessage(replayEvent.Method, replayEvent.Parameter);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace ReplaySystem.Models
{
	/// <summary>
	/// The keys (x = time, y = value) of one float field of a component at a path, sampled while recording.
	/// </summary>
	public class ReplayCurve
	{
		private readonly Func<float> _getValue;
		private readonly List<Vector2> _keys = new List<Vector2>();

		public ReplayCurve(string path, Type type, string fieldName, Func<float> getValue)
		{
			Path = path;
			Type = type;
			FieldName = fieldName;
			_getValue = getValue;
		}

		public string Path { get; private set; }
		public Type Type { get; private set; }
		public string FieldName { get; private set; }
		public float EndTime { get { return _keys.Count == 0 ? 0f : _keys[_keys.Count - 1].x; } }

		public void AddKey(float time)
		{
			_keys.Add(new Vector2(time, _getValue()));
		}

		/// <summary>
		/// Linear between the keys around time; before the first and after the last key, their value.
		/// </summary>
		public float Evaluate(float time)
		{
			int count = _keys.Count;
			if (count == 0)
				return 0f;
			if (time <= _keys[0].x)
				return _keys[0].y;
			if (time >= _keys[count - 1].x)
				return _keys[count - 1].y;
			int low = 0, high = count - 1;
			while (high - low > 1) {
				int middle = (low + high) / 2;
				if (_keys[middle].x <= time)
					low = middle;
				else
					high = middle;
			}
			Vector2 a = _keys[low], b = _keys[high];
			return a.y + (b.y - a.y) * (time - a.x) / (b.x - a.x);
		}
	}
}

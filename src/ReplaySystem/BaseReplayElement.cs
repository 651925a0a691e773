using System.Collections.Generic;
using ReplaySystem.Models;
using UnityEngine;

namespace ReplaySystem
{
	/// <summary>
	/// An object whose values a replay records: the ReplayManager samples the curves it adds in PrepareToRecord.
	/// </summary>
	public class BaseReplayElement : MonoBehaviour
	{
		private readonly List<ReplayCurve> _curves = new List<ReplayCurve>();

		internal List<ReplayCurve> Curves { get { return _curves; } }

		protected virtual void Awake()
		{
		}

		public virtual void PrepareToRecord()
		{
			_curves.Clear();
		}

		protected void AddCurve(ReplayCurve curve)
		{
			_curves.Add(curve);
		}
	}
}

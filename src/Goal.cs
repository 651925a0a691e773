using System;
using UnityEngine;

/// <summary>
/// The level's goal, set in the scene on Game; its progress is App.UserData.GoalValue.
/// </summary>
[Serializable]
public class Goal
{
	[SerializeField] private GoalType _type;
	[SerializeField] private string _description;
	[SerializeField] private bool _inOneDismount;
	[SerializeField] private int _reward;
	[SerializeField] private int _amount;

	public GoalType Type { get { return _type; } }
	public string Description { get { return _description; } }
	public bool InOneDismount { get { return _inOneDismount; } }
	public int Reward { get { return _reward; } }

	public string GetAmountDescription()
	{
		return (int)App.UserData.GoalValue.Value + "/" + _amount;
	}
}

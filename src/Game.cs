using UnityEngine;

/// <summary>
/// The running level (a replay scene has none): its replay manager, score panel and goal, and the saved coins.
/// </summary>
public class Game : MonoBehaviour
{
	[SerializeField] private ReplaySystem.ReplayManager _replayManager;
	[SerializeField] private ScorePanel _scorePanel;
	[SerializeField] private Goal _goal;
	private float _playedTime;

	public static Game Instanse { get; private set; }

	public ReplaySystem.ReplayManager ReplayManager { get { return _replayManager; } }
	public ScorePanel ScorePanel { get { return _scorePanel; } }
	public Goal Goal { get { return _goal; } }

	public int Coins
	{
		get { return App.UserData.Coins.Value; }
		set { App.UserData.Coins.SetAndSave(value); }
	}

	private void Awake()
	{
		Instanse = this;
	}

	private void Update()
	{
		_playedTime += Time.unscaledDeltaTime;
	}

	private void OnDestroy()
	{
		if (Instanse == this)
			Instanse = null;
		App.UserData.PlayedTime.Add((int)_playedTime);
	}
}

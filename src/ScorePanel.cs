using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds up the level's score and shows the total.
/// </summary>
[RequireComponent(typeof(Text))]
public class ScorePanel : MonoBehaviour
{
	private Text _text;
	private int _score;

	public int Score { get { return _score; } }

	private void Awake()
	{
		_text = GetComponent<Text>();
	}

	public void AddScore(int score, ScoreType type)
	{
		_score += score;
		_text.text = _score.ToString();
	}
}

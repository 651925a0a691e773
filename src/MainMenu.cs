using UnityEngine;

/// <summary>
/// The menu scene's root: opens a level's scene.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public static MainMenu Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void LoadLevel(string levelName)
	{
		Loading.Load(levelName);
	}
}

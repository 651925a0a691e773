/*
 * Covers the menu's level list, screen fading, scene loading with ads and music, and MyButton's
 * listener handling. Menu builds the menu scene and fills the shared fields that the level test
 * clicks through. Logged captures console output, so a test can check what an action printed.
 * Purchases are checked to persist by resetting the engine while keeping the same prefs file path.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	private LevelsScreen _screen;
	private LevelSelectPanel _panel;
	private MessageBox _box;
	private Button _ok;
	private RectTransform _content;

	[Fact]
	public void LevelsBoughtAndLoaded()
	{
		App.UserData.Coins.SetAndSave(150);
		Host.RegisterScene("Level2", () => { });
		Menu();
		var levels = _content.GetComponentsInChildren<LevelScrollElement>();
		Action<int> click = i => levels[i].GetComponentInChildren<Button>().onClick.Invoke();
		Assert.True(!levels[0].IsLocked && levels[1].IsLocked && levels[1].IsEnoughMoney && !levels[2].IsEnoughMoney);
		// Clicking an unaffordable locked level opens no message box.
		click(2);
		Assert.False(_box.gameObject.activeSelf);
		// An affordable locked level opens the box, and its OK button completes the purchase and
		// logs the buy event.
		click(1);
		Assert.True(_box.gameObject.activeSelf);
		Assert.Contains("Buy / Level / Level2", Logged(_ok.onClick.Invoke));
		Assert.True(App.UserData.Coins.Value == 50 && !levels[1].IsLocked);
		// IsEnoughMoney is only recomputed by UpdateElements, and with 50 coins it turns false.
		_panel.UpdateElements();
		Assert.False(levels[1].IsEnoughMoney);
		// Child 5 is the content object that PanelTests.Element adds last for level elements.
		Transform content = levels[0].transform.GetChild(5);
		// Moved to x -100, the element's content is deactivated on the next frame; moved back to x
		// 100, it is shown again.
		levels[0].transform.position = new Vector3(-100, 0);
		Host.Frame();
		Assert.False(content.gameObject.activeSelf);
		levels[0].transform.position = new Vector3(100, 0);
		Host.Frame();
		Assert.True(content.gameObject.activeSelf);
		// The level is now unlocked, so a click loads it after a short delay.
		click(1);
		Host.Run(0.3f);
		Assert.Equal("Level2", Application.loadedLevelName);
		string path = Host.PrefsPath;
		// Resetting the engine while restoring the prefs path proves the coins and purchase were
		// saved to the file.
		Host.Reset();
		Host.PrefsPath = path;
		Assert.True(App.UserData.Coins.Value == 50 && App.UserData.GetItemBuyStatus("Level2"));
	}

	[Fact]
	public void ScreenFadesInAndOut()
	{
		Menu();
		var group = _screen.GetComponent<CanvasGroup>();
		// The fade takes between 0.3 and 0.6 s: alpha is partway at 0.3 s and the object is
		// inactive by 0.6 s.
		_screen.Hide();
		Host.Run(0.3f);
		Assert.InRange(group.alpha, 0.01f, 0.99f);
		Host.Run(0.3f);
		Assert.False(_screen.gameObject.activeSelf);
		group.interactable = false;
		// Show restarts at alpha 0 and restores interactable by the end of the fade.
		_screen.Show();
		Assert.Equal(0, group.alpha);
		Host.Run(0.6f);
		Assert.Equal(1, group.alpha, 3);
		Assert.True(group.interactable);
	}

	[Fact]
	public void LoadingFadesAdsAndMusic()
	{
		// Sets AdManager's static _interstitial to null before any load.
		typeof(AdManager).GetField("_interstitial", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.RegisterScene("Menu", () => { });
		Host.RegisterScene("Level1", () => { });
		Application.LoadLevel("Menu");
		var music = Add<MusicManager>("Music").GetComponent<AudioSource>();
		Assert.DoesNotContain("Interstitial", Logged(() =>
		{
			Loading.Load("Level1");
			Host.Run(0.1f);
			Assert.InRange(UnityEngine.Object.FindObjectOfType<Loading>().GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
			Host.Run(0.2f);
			Assert.True(Application.loadedLevelName == "Level1" && Loading.PrevSceneName == "Menu");
			// The music is at 0.2 while loading and back at 1 once the loading screen is gone.
			Assert.Equal(0.2f, music.volume, 3);
			Host.Run(1);
		}));
		Assert.True(!Loading.IsVisible && music.volume == 1);
		Assert.Contains("Interstitial ad shown", Logged(() => { Loading.Load("Menu"); Host.Run(1.3f); }));
		// PrevSceneName holds the scene that was left, now Level1.
		Assert.Equal("Level1", Loading.PrevSceneName);
	}

	[Fact]
	public void MyButtonListenersRunWhileEnabled()
	{
		var button = Add<MyButton>("Button");
		string calls = "";
		UnityAction click = () => calls += "c";
		button.AddOnClickListener(click);
		button.AddOnUpListener(() => calls += "u");
		button.AddOnDownListener(() => calls += "d");
		button.AddOnEnterListener(() => calls += "e");
		button.AddOnExitListener(() => calls += "x");
		Action all = () => { button.OnPointerClick(null); button.OnPointerUp(null); button.OnPointerDown(null); button.OnPointerEnter(null); button.OnPointerExit(null); };
		all();
		button.GetComponent<Button>().interactable = false;
		// While the button is not interactable no listener fires, so the calls stay "cudex".
		all();
		Assert.Equal("cudex", calls);
		button.GetComponent<Button>().interactable = true;
		button.RemoveOnClickListeners(click);
		button.RemoveOnUpAllListeners();
		// With the click and up listeners removed, only down, enter and exit add "dex".
		all();
		Assert.Equal("cudexdex", calls);
	}

	private void Menu()
	{
		Host.Build(() =>
		{
			Add<Game>("Game");
			Add<GoogleAnalyticsV3>("Analytics");
			Add<MainMenu>("Menu");
			_box = Add<MessageBox>("Box", null, "_text", Add<Text>("Message"), "_okButton", _ok = Add<Button>("Ok"), "_cancelButton", Add<Button>("Cancel"));
			_panel = Add<LevelSelectPanel>("Panel", null, "_elementPrefab", PanelTests.Element<LevelScrollElement>(), "_content", _content = Add<RectTransform>("Content"),
				"_comingSoon", Add<RectTransform>("Soon"));
			_screen = Add<LevelsScreen>("Levels", null, "_coinsText", Add<DynamicText>("Coins"), "_levelSelectPanel", _panel);
		});
		// Advances one frame after building, before the tests read the list.
		Host.Frame();
	}

	/// <summary>
	/// Returns everything the action wrote to Console by temporarily swapping Console.Out for a
	/// StringWriter.
	/// </summary>
	private static string Logged(Action action)
	{
		TextWriter output = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		action();
		Console.SetOut(output);
		return log.ToString();
	}
}

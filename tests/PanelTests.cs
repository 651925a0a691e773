/*
 * Tests the goal, score, power bar, indicator, free-coins and shop UI pieces, each built directly
 * or inside Host.Build with serialized fields set by name. Element builds the list element prefab
 * shared with MenuTests, with its children in a fixed order that tests index into. Coins and
 * bought items are seeded through App.UserData before the windows read them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : SceneTest
{
	// A list element prefab, children: icon, text, price, lock, button, content.
	internal static T Element<T>() where T : ScrollElement
	{
		// A 100 by 100 rect, so the element has a size inside the scroll content.
		var rect = new GameObject("Element").AddComponent<RectTransform>();
		rect.sizeDelta = Vector2.one * 100;
		T element = Set(rect.gameObject.AddComponent<T>(), "_icon", Add<Image>("Icon", rect), "_text", Add<Text>("Text", rect),
			"_priceText", Add<Text>("Price", rect), "_lock", Add<Transform>("Lock", rect).gameObject, "_button", Add<Button>("Button", rect));
		// Only level elements get the content child, which becomes child 5.
		if (element is LevelScrollElement)
			Set(element, "_content", Add<Transform>("Content", rect).gameObject);
		return Host.Prefab(element);
	}

	[Fact]
	public void GoalPanelShowsGoalAndSlides()
	{
		// GoalValue 2 with amount 5 renders as "Break\n2/5", and the reward as "50".
		var goal = Set(new Goal(), "_description", "Break", "_reward", 50, "_amount", 5);
		App.UserData.GoalValue.SetAndSave(2);
		Text text = Add<Text>("Text"), reward = Add<Text>("Reward");
		var panel = Add<GoalPanel>("Goal", null, "_text", text, "_rewardText", reward);
		// With arguments 1 and 1, the panel is inactive at 0.9 s and sliding down from above at
		// 1.1 s. It sits at y 0 by 1.6 s and is hidden again by 3.1 s.
		panel.ShowAndHide(1, 1, goal);
		Assert.True(text.text == "Break\n2/5" && reward.text == "50");
		Host.Run(0.9f);
		Assert.False(panel.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.True(panel.gameObject.activeSelf && panel.transform.position.y > 0);
		Host.Run(0.5f);
		Assert.Equal(0, panel.transform.position.y, 3);
		Host.Run(1.5f);
		Assert.False(panel.gameObject.activeSelf);
		// With _inOneDismount set, the progress line is left out and only the description shows.
		panel.ShowAndHide(0, 0, Set(goal, "_inOneDismount", true));
		Assert.Equal("Break", text.text);
		// A null goal shows the completion text and hides the reward.
		panel.ShowAndHide(0, 0, null);
		Assert.True(text.text == "All goals completed!" && !reward.gameObject.activeSelf);
	}

	[Fact]
	public void ScorePanelAddsBreaksAndDamage()
	{
		Game game = null;
		FixedJoint joint = null;
		Host.Build(() =>
		{
			game = AddGame();
			joint = Add<FixedJoint>("Part", Add<Vehicle>("Vehicle"));
			joint.connectedBody = Add<Rigidbody>("Body");
			joint.gameObject.AddComponent<VehiclePart>().rigidbody.mass = 4;
		});
		// (1.2e9 / 1e7 - 110) * 2 + 4 * 0.25 = 21, times 100
		Host.BreakJoint(joint, 1.2e9f);
		// Damage 10 at 1.5 adds 15, so 2100 from the joint becomes 2115.
		Add<DollPart>("Head").Damage(10, null, 1.5f);
		Assert.Equal("2115", game.ScorePanel.GetComponent<Text>().text);
	}

	[Fact]
	public void PowerBarClampsScalesAndColours()
	{
		var bar = Add<PowerBar>("Bar");
		var image = bar.GetComponent<Image>();
		// Value 2 gives scale 1.25 and green 0.75.
		bar.Value = 2;
		Assert.Equal(1.25f, bar.transform.localScale.x, 3);
		Assert.Equal(0.75f, image.color.g, 3);
		// A negative value clamps the fill to 0.
		bar.Value = -1;
		Assert.Equal(0, image.fillAmount);
	}

	[Fact]
	public void IndicatorHidesAtZero()
	{
		var text = Add<Text>("Text");
		var indicator = Add<Indicator>("Indicator", null, "_text", text);
		indicator.Value = 3;
		Assert.True(indicator.gameObject.activeSelf && text.text == "3");
		// Zero deactivates the indicator instead of showing "0".
		indicator.Value = 0;
		Assert.False(indicator.gameObject.activeSelf);
	}

	[Fact]
	public void FreeCoinsRollAndAdd()
	{
		App.UserData.Coins.SetAndSave(10);
		FreeCoinsWindow window = null;
		Button watch = null, cancel = null;
		DynamicText[] digits = null;
		Host.Build(() =>
		{
			AddGame();
			window = Add<FreeCoinsWindow>("Free", null, "_watchButton", watch = Add<Button>("Watch"), "_cancelButton", cancel = Add<Button>("Cancel"),
				"_coinsTexts", digits = new[] { Add<DynamicText>("Tens"), Add<DynamicText>("Ones") }, "_black", Add<Image>("Black"));
		});
		// Show with a null callback, then cancel; after the 0.3 s close animation the window is
		// inactive.
		window.Show(null);
		Host.Run(0.3f);
		cancel.onClick.Invoke();
		Host.Run(0.3f);
		Assert.False(window.gameObject.activeSelf);
		bool done = false;
		window.Show(() => done = true);
		Host.Run(0.3f);
		// Watching grants the number spelt by the Tens and Ones texts, added to the starting 10.
		// The callback runs and the window closes within 4.5 s.
		watch.onClick.Invoke();
		Host.Run(4.5f);
		Assert.Equal(10 + int.Parse(digits[0].GetComponent<Text>().text + digits[1].GetComponent<Text>().text), App.UserData.Coins.Value);
		Assert.True(done && !window.gameObject.activeSelf);
		// Reopening must leave both buttons interactable again.
		window.Show(null);
		Assert.True(watch.interactable && cancel.interactable);
	}

	[Fact]
	public void ShopWindowListsCatalogue()
	{
		// 100 coins with Zombie already bought: Zombie is unlocked, while Robot is locked and
		// unaffordable.
		App.UserData.Coins.SetAndSave(100);
		App.UserData.SetAndSaveItemBuyStatus("Zombie", true);
		Window window = null;
		RectTransform content = null;
		Button close = null;
		Host.Build(() =>
		{
			var scroll = Add<ScrollRect>("Scroll");
			scroll.verticalScrollbar = Add<Scrollbar>("Bar");
			window = Add<Window>("Window", null, "_scrolEementPrefab", Element<ScrollElement>(), "_headerPanel", Add<Image>("Header"), "_title", Add<Text>("Title"),
				"_closeButton", close = Add<Button>("Close"), "_scrollRect", scroll, "_content", content = Add<RectTransform>("Content"), "_black", Add<Image>("Black"));
			window.gameObject.AddComponent<RectTransform>();
		});
		window.Init(4);
		object clicked = null;
		// ElementClick passes the window type and the clicked element, checked as a pair.
		window.ElementClick += (type, element) => clicked = Tuple.Create(type, element);
		window.Show(WindowType.Doll, new Vector2());
		var elements = content.GetComponentsInChildren<ScrollElement>();
		// The Doll catalogue lists its items in this order.
		Assert.Equal(new[] { "Dummy", "Zombie", "Robot" }, Array.ConvertAll(elements, e => e.Name));
		Assert.True(!elements[1].IsLocked && elements[1].IsEnoughMoney && elements[2].IsLocked && !elements[2].IsEnoughMoney);
		elements[1].GetComponentInChildren<Button>().onClick.Invoke();
		Assert.Equal(Tuple.Create(WindowType.Doll, elements[1]), clicked);
		// A close right after Show is ignored while the window opens, so it stays visible.
		close.onClick.Invoke();
		Assert.True(window.IsVisible);
		Host.Run(0.3f);
		// This close runs after the open finishes, and Show follows 0.1 s into the closing.
		close.onClick.Invoke();
		Host.Run(0.1f);
		window.Show(WindowType.Doll, new Vector2());
		Host.Run(0.3f);
		// The window opened again despite the interrupted close.
		Assert.True(window.gameObject.activeSelf);
		close.onClick.Invoke();
		Host.Run(0.3f);
		Assert.False(window.gameObject.activeSelf);
	}
}

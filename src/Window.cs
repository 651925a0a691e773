/*
 * A pooled popup list for choosing props, vehicles or characters. Init builds a fixed pool of list
 * elements and hides the window; Show fills the pool from the matching App name and price lists
 * and tweens the window out from a given point while a dark overlay fades in; Hide tweens it back
 * to that point and then deactivates it. Element clicks reach ElementClick together with the type
 * from the last Show, and Init must run before Show.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public enum WindowType
{
	Props,
	Vehicles,
	Doll
}

public class Window : MonoBehaviour, IClickPerformable
{
	public event Action<WindowType,ScrollElement> ElementClick;
	public bool IsVisible { get; private set; }
	[SerializeField] private ScrollElement _scrolEementPrefab;
	[SerializeField] private Image _headerPanel;
	[SerializeField] private Text _title;
	[SerializeField] private Button _closeButton;
	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private RectTransform _content;
	[SerializeField,Space(10f)] private float _showTime = 0.25f;
	[SerializeField] private GoEaseType _showType = GoEaseType.BackOut;
	[SerializeField] private float _hideTime = 0.25f;
	[SerializeField] private GoEaseType _hideType = GoEaseType.ExpoOut;
	[SerializeField] private Image _black;
	private Vector3 _startPosition;
	private Vector2 _initPosition;
	private Color _blackColor;
	private List<ScrollElement> _elements;

	private WindowType _type;

	private void OnDestroy ()
	{
		_closeButton.onClick.RemoveAllListeners ();
	}

	/// <summary>
	/// The pool size caps the list: with the default 20, entries past the twentieth are never
	/// shown.
	/// </summary>
	public void Init (int maxElementsCount = 20)
	{
		// Captured before the window is deactivated; Show moves back to this position every time.
		_startPosition = GetComponent<RectTransform> ().position;
		_blackColor = _black.color;
		_closeButton.onClick.AddListener (Hide);
		_elements = new List<ScrollElement> ();
		for (int i = 0; i < maxElementsCount; i++) {
			ScrollElement element = (ScrollElement)Instantiate(_scrolEementPrefab);
			_elements.Add(element);
			element.RectTransform.SetParent (_content);
			// Reparenting can alter the local scale, so it is set back to one.
			element.RectTransform.localScale = Vector3.one;
		}
		gameObject.SetActive (false);
	}

	public void Show(WindowType type,Vector2 initPosition)
	{
		if (IsVisible)
			return;
		// A hide still under way is dropped, so its end can't deactivate the reopened window.
		Go.killAllTweensWithTarget (transform);
		Go.killAllTweensWithTarget (_black);
		switch (type) {
		case WindowType.Props:
			_headerPanel.color = new Color(0.4f,0.4f,0.2f);
			_title.text = SimpleLocalization.Models.Sl.GetValue("PROPS SELECT");
			for(int i =0;i<_elements.Count;i++)
			{
				// Slots past the list length are hidden, so with 5 entries slots 5 onward are off;
				// prices are read at the same index as the names.
				if(i>=App.PropNames.Count)
				{
					_elements[i].gameObject.SetActive(false);
					continue;
				}
				_elements[i].gameObject.SetActive(true);
				string name = App.PropNames[i];
				_elements[i].Init(this, Resources.Load<Sprite>("PropIcons/"+name), name,App.PropPrices[i] ,App.UserData.GetItemBuyStatus (name),App.UserData.Coins.Value >= App.PropPrices[i]);
			}
			break;
		case WindowType.Vehicles:
			_headerPanel.color = new Color(0.2f,0.4f,0.2f);
			_title.text = SimpleLocalization.Models.Sl.GetValue("VEHICLE SELECT");
			for(int i =0;i<_elements.Count;i++)
			{
				if(i>=App.VehicleNames.Count)
				{
					_elements[i].gameObject.SetActive(false);
					continue;
				}
				_elements[i].gameObject.SetActive(true);
				string name = App.VehicleNames[i];
				_elements[i].Init(this, Resources.Load<Sprite>("VehicleIcons/"+name), name,App.VehiclePrices[i] ,App.UserData.GetItemBuyStatus (name),App.UserData.Coins.Value >= App.VehiclePrices[i]);
			}
			break;
		case WindowType.Doll:
			_headerPanel.color = new Color(0.2f,0.4f,0.4f);
			_title.text = SimpleLocalization.Models.Sl.GetValue("CHARACTER SELECT");
			for(int i =0;i<_elements.Count;i++)
			{
				if(i>=App.DollNames.Count)
				{
					_elements[i].gameObject.SetActive(false);
					continue;
				}
				_elements[i].gameObject.SetActive(true);
				string name = App.DollNames[i];
				_elements[i].Init(this, Resources.Load<Sprite>("DollIcons/"+name), name,App.DollPrices[i] ,App.UserData.GetItemBuyStatus (name),App.UserData.Coins.Value >= App.DollPrices[i]);
			}
			break;
		}
		IsVisible = true;
		_type = type;
		_initPosition = initPosition;
		gameObject.SetActive (true);
		// Go.from animates from the start point and zero scale toward the current values, so the
		// final layout is set first.
		GetComponent<RectTransform>().position = _startPosition;
		transform.localScale = Vector3.one;
		Go.from (transform, _showTime, new GoTweenConfig().position(_initPosition).scale(0).setEaseType (_showType).onUpdate(delegate(AbstractGoTween tween) {
			// Holds the list still at scrollbar value 1 while the window grows.
			_scrollRect.StopMovement();
			_scrollRect.verticalScrollbar.value = 1f;
		}));
		_black.gameObject.SetActive(true);
		_black.color = new Color (_blackColor.r, _blackColor.g, _blackColor.b, 0f);
		Go.to (_black, _showTime, new GoTweenConfig ().colorProp ("color", _blackColor).setEaseType (GoEaseType.Linear));
	}

	public void Hide()
	{
		// A close request is ignored while any tween on the window is still running, such as the
		// opening one.
		if (!IsVisible || Go.tweensWithTarget (transform).Count > 0)
			return;
		// Cleared at once, so Show can reopen before the hide ends; Show then kills this tween and
		// its deactivation.
		IsVisible = false;
		Go.to (transform, _hideTime, new GoTweenConfig().position(_initPosition).scale(0).setEaseType (_hideType).onComplete(delegate(AbstractGoTween tween) {
			gameObject.SetActive(false);
			_black.gameObject.SetActive(false);
		}));
		Go.to (_black, _hideTime, new GoTweenConfig ().colorProp ("color", new Color (_blackColor.r, _blackColor.g, _blackColor.b, 0f)).setEaseType (GoEaseType.Linear));
	}

	public void PerformElementClick (ScrollElement element)
	{
		if (ElementClick != null) {
			ElementClick (_type,element);
		}
	}
}

/// <summary>
/// Window passes itself to each element's Init, so elements can report clicks through this.
/// </summary>
public interface IClickPerformable
{
	void PerformElementClick (ScrollElement element);
}

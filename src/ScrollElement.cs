using SimpleLocalization.Models;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list element: icon, name and price, locked until bought; a click goes to its owner.
/// </summary>
public class ScrollElement : MonoBehaviour
{
	private IClickPerformable _owner;
	private bool _isLocked;
	private bool _isEnoughMoney;

	[SerializeField] private Image _icon;
	[SerializeField] private Text _text;
	[SerializeField] private Text _priceText;
	[SerializeField] private GameObject _lock;
	[SerializeField] private Button _button;

	public RectTransform RectTransform { get { return transform as RectTransform; } }
	public string Name { get; private set; }
	public string Text { get { return Sl.GetValue(Name); } }
	public int Price { get; private set; }

	public bool IsLocked
	{
		get { return _isLocked; }
		set
		{
			_isLocked = value;
			_lock.SetActive(value);
			_priceText.gameObject.SetActive(value);
		}
	}

	public bool IsEnoughMoney
	{
		get { return _isEnoughMoney; }
		set
		{
			_isEnoughMoney = value;
			_priceText.color = value ? Color.white : Color.red;
		}
	}

	protected virtual void Awake()
	{
	}

	public void Init(IClickPerformable owner, Sprite icon, string name, int price, bool isBought, bool isEnoughMoney)
	{
		// The listener is added on the first Init only; later ones just change the owner.
		if (_owner == null)
			_button.onClick.AddListener(() => _owner.PerformElementClick(this));
		_owner = owner;
		Name = name;
		Price = price;
		_icon.sprite = icon;
		_text.text = Text;
		_priceText.text = price.ToString();
		IsLocked = !isBought;
		IsEnoughMoney = isEnoughMoney;
	}
}

/*
 * Builds one scroll element per level name when Init runs and relays element clicks through
 * ElementClick. Each element gets its icon from Resources at "LevelIcons/<name>", the price at the
 * same index, the saved buy status and whether the saved coins cover the price.
 */
using UnityEngine;
using System;

public class LevelSelectPanel : MonoBehaviour, IClickPerformable
{
    private ScrollElement[] _elements;




    [SerializeField]
    private ScrollElement _elementPrefab;
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private RectTransform _comingSoon;




    public event Action<ScrollElement> ElementClick;





    #region Init...

    public void Init()
    {
        // App.LevelNames and App.LevelPrices are read at the same index, so prices need an entry
        // for every name.
        _elements = new ScrollElement[App.LevelNames.Count];

        // The coming-soon item is taken out of the content and put back after the loop, so it ends
        // up after every new element.
        _comingSoon.SetParent(transform);
        for (int i = 0; i < App.LevelNames.Count; i++)
        {
            ScrollElement element = Instantiate(_elementPrefab) as ScrollElement;
            element.RectTransform.SetParent(_content);
            element.RectTransform.localScale = Vector3.one;
            _elements[i] = element;

            string name = App.LevelNames[i];

            element.Init(this, Resources.Load<Sprite>("LevelIcons/" + name), name, App.LevelPrices[i], App.UserData.GetItemBuyStatus(name), App.UserData.Coins.Value >= App.LevelPrices[i]);
        }
        _comingSoon.SetParent(_content);
    }

    #endregion Init...

    #region Update...

    public void UpdateElements()
    {
        for (int i = 0; i < App.LevelNames.Count; i++)
        {
            // Compares against Game.Instanse.Coins, while Init compared against the saved user
            // coins.
            _elements[i].IsEnoughMoney = Game.Instanse.Coins >= App.LevelPrices[i];
        }
    }

    #endregion Update...

    #region Events...

    public void PerformElementClick(ScrollElement element)
    {
        if (ElementClick != null)
            ElementClick(element);
    }

    #endregion Events...
}

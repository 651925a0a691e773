/*
 * Runs the level-selection menu: it sets up the select panel and shows the saved coins. On an
 * element click it offers to buy a locked level or loads an unlocked one through MainMenu. Setting
 * Coins updates the coin text and saves the value to user data.
 */
using SimpleLocalization.Models;
using UnityEngine;

public class LevelsScreen : BaseMenuScreen
{
    [SerializeField]
    private LevelSelectPanel _levelSelectPanel;
    [SerializeField]
    private DynamicText _coinsText;

    private void Start()
    {
        _levelSelectPanel.Init();
        _levelSelectPanel.ElementClick += LevelSelectPanelOnElementClick;
        // The coin text starts at the saved coin count.
        _coinsText.Clear(App.UserData.Coins.Value);
    }

    private void OnDestroy()
    {
        _levelSelectPanel.ElementClick -= LevelSelectPanelOnElementClick;
    }





    public int Coins
    {
        // Reads the value shown on the text rather than the saved data.
        get { return _coinsText.Value; }
        set
        {
            _coinsText.Value = value;
            App.UserData.Coins.SetAndSave(value);
        }
    }




    private void LevelSelectPanelOnElementClick(ScrollElement scrollElement)
    {
        if (scrollElement.IsLocked)
        {
            // A locked level the player cannot afford ignores the click and shows no message.
            if (Coins < scrollElement.Price)
                return;

            // The purchase only happens in the OK callback, so cancelling changes nothing.
            MessageBox.Show(string.Format(Sl.GetValue("BuyDialog"), scrollElement.Text), new MessageBoxConfig().SetOkAction(s =>
                                                                                                                                          {
                                                                                                                                              // Going through Coins both updates the text and
                                                                                                                                              // saves the new total.
                                                                                                                                              Coins -= scrollElement.Price;
                                                                                                                                              scrollElement.IsLocked = false;
                                                                                                                                              App.UserData.SetAndSaveItemBuyStatus(scrollElement.Name, true);
                                                                                                                                              // The played time is divided by 60 before logging,
                                                                                                                                              // and the event is skipped when no GA logger exists.
                                                                                                                                              if (Analytics.GA != null)
                                                                                                                                                  Analytics.GA.LogEvent("Buy", "Level", scrollElement.Name, App.UserData.PlayedTime.Value / 60);
                                                                                                                                          }).SetCancelButton());
        }
        else
        {
            // Unlocked levels load by their element's Name.
            MainMenu.Instance.LoadLevel(scrollElement.Name);
        }
    }
}

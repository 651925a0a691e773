/*
 * Runs a popup that pays coins for watching a Unity Ads video. Show scales the window up from zero
 * and fades a black backdrop up to its authored color. Hide reverses both and deactivates them
 * when the scale tween ends. When an ad finishes, GenerateCoins locks the buttons and rolls a row
 * of digit texts through several timed passes. It then lands them on a random number, hides the
 * window, adds that number to the game's coins and calls the callback given to Show.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class FreeCoinsWindow : MonoBehaviour
{
    /// <summary>
    /// The backdrop color captured in Awake. Its alpha is the target of the show fade, and a copy
    /// of it with zero alpha is the start and the hide target.
    /// </summary>
    private Color _blackColor;
    private Action _onSuccesAction;

    [SerializeField]
    private Button _watchButton;
    [SerializeField]
    private Button _cancelButton;
    [SerializeField]
    private DynamicText[] _coinsTexts;

    [SerializeField]
    private Image _black;

    [Space(10)]
    [SerializeField]
    private float _showTime = 0.25f;

    [SerializeField]
    private GoEaseType _showType = GoEaseType.BackOut;

    [SerializeField]
    private float _hideTime = 0.25f;

    [SerializeField]
    private GoEaseType _hideType = GoEaseType.ExpoOut;




    public bool IsVisible { get; private set; }




    private void Awake()
    {
        _blackColor = _black.color;

        // Coins are awarded only for ShowResult.Finished. Any other result leaves the window open
        // with its buttons enabled.
        _watchButton.onClick.AddListener(() => Advertisement.Show(null, new ShowOptions { resultCallback = result => { if (result == ShowResult.Finished) StartCoroutine(GenerateCoins()); } }));
        _cancelButton.onClick.AddListener(Hide);
    }

    private void OnDestroy()
    {
        _watchButton.onClick.RemoveAllListeners();
        _cancelButton.onClick.RemoveAllListeners();
    }



    public void Show(Action onSuccesAction)
    {
        // A Show while already visible is ignored, so the callback from the first call is kept.
        if (IsVisible)
            return;

        _onSuccesAction = onSuccesAction;

        IsVisible = true;
        _watchButton.interactable = _cancelButton.interactable = true;

        Go.killAllTweensWithTarget(transform);
        Go.killAllTweensWithTarget(_black);

        gameObject.SetActive(true);
        // Scale starts at zero so that the tween grows the window to full size.
        transform.localScale = Vector3.zero;

        Go.to(transform, _showTime, new GoTweenConfig().scale(1, false).setEaseType(_showType));

        _black.gameObject.SetActive(true);
        _black.color = new Color(_blackColor.r, _blackColor.g, _blackColor.b, 0);
        Go.to(_black, _showTime, new GoTweenConfig().colorProp("color", _blackColor, false).setEaseType(GoEaseType.Linear));
    }

    public void Hide()
    {
        // Hide is refused while any tween on the transform is still running, such as the show
        // scale-in, so an early cancel click does nothing.
        if (!IsVisible || Go.tweensWithTarget(transform, false).Count > 0)
            return;

        IsVisible = false;

        Go.to(transform, _hideTime, new GoTweenConfig().scale(0, false).setEaseType(_hideType).onComplete(tween =>
                                                                                                          {
                                                                                                              gameObject.SetActive(false);
                                                                                                              _black.gameObject.SetActive(false);
                                                                                                          }));

        Go.to(_black, _hideTime, new GoTweenConfig().colorProp("color", new Color(_blackColor.r, _blackColor.g, _blackColor.b, 0), false).setEaseType(GoEaseType.Linear));
    }




    private IEnumerator GenerateCoins()
    {
        _watchButton.interactable = _cancelButton.interactable = false;

        yield return new WaitForSeconds(1);

        // With n digit texts the result lies in 0 to 10^n - 1. For example, three texts give 0 to
        // 999.
        int coins = UnityEngine.Random.Range(0, (int)Mathf.Pow(10, _coinsTexts.Length));
        // Built up to n zeros below. That format pads the number to n digits, so 42 with "000"
        // becomes "042" and every text gets exactly one character.
        string stringFormat = string.Empty;
        for (int i = 0; i < _coinsTexts.Length; i++)
        {
            stringFormat += "0";

            _coinsTexts[i].EaseType = GoEaseType.CubicIn;
            _coinsTexts[i].ChangeTime = 0.5f;
            // Each pass calls Clear and then sets Value to 9. The wait after each loop matches
            // that pass's ChangeTime.
            _coinsTexts[i].Clear(1);
            _coinsTexts[i].Value = 9;
        }

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < _coinsTexts.Length; i++)
        {
            _coinsTexts[i].EaseType = GoEaseType.Linear;
            _coinsTexts[i].ChangeTime = 0.25f;
            _coinsTexts[i].Clear(0);
            _coinsTexts[i].Value = 9;
        }

        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < _coinsTexts.Length; i++)
        {
            _coinsTexts[i].ChangeTime = 0.35f;
            _coinsTexts[i].Clear(0);
            _coinsTexts[i].Value = 9;
        }

        yield return new WaitForSeconds(0.35f);

        for (int i = 0; i < _coinsTexts.Length; i++)
        {
            _coinsTexts[i].ChangeTime = 0.5f;
            _coinsTexts[i].EaseType = GoEaseType.CubicOut;
            // Text i takes the i-th character of the padded string, so the digits read left to
            // right across the texts.
            _coinsTexts[i].Value = Convert.ToInt32(coins.ToString(stringFormat)[i].ToString());
        }

        yield return new WaitForSeconds(2);

        Hide();

        // The coins are added once the hide tween has started, and the caller's callback runs
        // last.
        Game.Instanse.Coins += coins;

        if (_onSuccesAction != null)
        {
            _onSuccesAction();
        }
    }
}

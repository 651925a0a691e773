/*
 * Fades a menu screen's CanvasGroup in and out with GoKit tweens that run on unscaled time, so the
 * fades still play while the game is paused. Subclasses can override both calls.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(CanvasGroup))]
public abstract class BaseMenuScreen : MonoBehaviour
{
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private bool _showBack = true;



    /// <summary>
    /// Looks up the CanvasGroup on first use and caches it, so Show or Hide can be called without
    /// any setup step first.
    /// </summary>
    protected CanvasGroup CanvasGroup
    {
        get
        {
            if (_canvasGroup == null)
                _canvasGroup = GetComponent<CanvasGroup>();
            return _canvasGroup;
        }
    }



    public bool IsShowBackground { get { return _showBack; } }




    public virtual void Show(float time = 0.5f)
    {
        // Killing the group's tweens first lets Show interrupt a running Hide, whose onComplete
        // would otherwise deactivate the object after it was shown.
        Go.killAllTweensWithTarget(CanvasGroup);
        gameObject.SetActive(true);
        CanvasGroup.alpha = 0;
        // The group only becomes interactable once the fade-in has finished.
        Go.to(CanvasGroup, time, new GoTweenConfig().floatProp("alpha", 1, false).setEaseType(GoEaseType.CubicOut).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).
                                                     onComplete(tween => CanvasGroup.interactable = true));
    }

    public virtual void Hide(float time = 0.5f)
    {
        Go.killAllTweensWithTarget(CanvasGroup);
        CanvasGroup.alpha = 1;
        Go.to(CanvasGroup, time, new GoTweenConfig().floatProp("alpha", 0, false).setEaseType(GoEaseType.CubicOut).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).
                                                     onComplete(tween => gameObject.SetActive(false)));
    }
}

/*
 * Slides a goal banner in from 200 units above its resting position after a delay, holds it, then
 * slides it back up and deactivates it. A null goal shows the localized all-goals-completed text
 * and hides the reward. Each call replaces the previous tween chain.
 */
using SimpleLocalization.Models;
using UnityEngine;
using UnityEngine.UI;

public class GoalPanel : MonoBehaviour
{
    private GoTweenChain _chain;
    private Vector3 _position;

    [SerializeField]
    private Text _text;
    [SerializeField]
    private Text _rewardText;

    private void OnDestroy()
    {
        if (_chain != null)
            _chain.destroy();
        // Both the chain and any loose tweens on the transform are stopped, so nothing animates a
        // destroyed object.
        Go.killAllTweensWithTarget(transform);
    }

    public void ShowAndHide(float delay, float time, Goal goal)
    {
        // The panel stays inactive through the chain's opening delay. The show tween's
        // onIterationStart turns it on.
        gameObject.SetActive(false);
        if (goal == null)
        {
            _text.text = Sl.GetValue("GoalsCompleted");
            _rewardText.gameObject.SetActive(false);
        }
        else
        {
            // Goals that are not completed in one dismount get their amount description on a
            // second line.
            _text.text = goal.Description + (goal.InOneDismount? string.Empty : "\n" + goal.GetAmountDescription());
            _rewardText.text = goal.Reward.ToString();
            _rewardText.gameObject.SetActive(true);
        }
        // A chain still running is dropped and the panel slides from where it first stood.
        if (_chain == null)
            _position = transform.position;
        else
            _chain.destroy();
        transform.position = _position;
        // setIsFrom makes this tween run from 200 units above back down to the resting position.
        GoTween showToZero = new GoTween(transform, 0.5f, new GoTweenConfig().setIsFrom().
                                                                              position(transform.position + new Vector3(0, 200, 0)).
                                                                              setEaseType(GoEaseType.BackOut).
                                                                              onIterationStart(tween => gameObject.SetActive(true)));
        GoTween zeroToHide = new GoTween(transform, 0.5f, new GoTweenConfig().position(transform.position + new Vector3(0, 200, 0)).
                                                                              setEaseType(GoEaseType.BackIn));
        _chain = new GoTweenChain();
        _chain.appendDelay(delay).
               append(showToZero).
               appendDelay(time).
               append(zeroToHide);
        // The panel is deactivated only when the whole chain completes, after the slide-out.
        _chain.setOnCompleteHandler(tween => gameObject.SetActive(false));
        _chain.play();
    }
}

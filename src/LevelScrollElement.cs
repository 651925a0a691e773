/*
 * Turns a scroll element's content off once the element is more than 60% of its width past either
 * screen edge, and back on when it returns.
 */
using UnityEngine;

public class LevelScrollElement : ScrollElement
{
    private RectTransform _rectTransform;

    [SerializeField]
    private GameObject _content;




    protected override void Awake()
    {
        base.Awake();

        _rectTransform = GetComponent<RectTransform>();
    }




    private void Update()
    {
        // For example, a width of 200 hides the content when x <= -120 or x > Screen.width + 120.
        // The else branch uses exactly the opposite bounds, so each frame changes the state at
        // most once.
        if (_content.activeSelf && (_rectTransform.position.x <= -_rectTransform.rect.width * 0.6f ||
                                    _rectTransform.position.x > Screen.width + _rectTransform.rect.width * 0.6f))
            _content.SetActive(false);
        else if(!_content.activeSelf && _rectTransform.position.x > -_rectTransform.rect.width * 0.6f && 
                                         _rectTransform.position.x <= Screen.width + _rectTransform.rect.width * 0.6f)
            _content.SetActive(true);
    }
}

/*
 * Shows an integer on a text and hides itself whenever the value is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour
{
    private int _value;

    [SerializeField]
    private Text _text;

    public int Value
    {
        get { return _value; }
        set
        {
            _value = value;
            _text.text = _value.ToString();
            gameObject.SetActive(_value > 0);
        }
    }
}

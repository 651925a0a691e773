/*
 * One shared dialog. Awake registers the instance, wires OK and Cancel, and hides it; static Show
 * then fills in the text and config and reveals it. OK hides the box before running the action, so
 * the action may show the box again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's dialog: a text, OK and an optional Cancel. It hides itself in Awake.
/// </summary>
public class MessageBox : MonoBehaviour
{
	private static MessageBox _instance;
	private MessageBoxConfig _config;

	[SerializeField] private Text _text;
	[SerializeField] private Button _okButton;
	[SerializeField] private Button _cancelButton;

	private void Awake()
	{
		_instance = this;
		_okButton.onClick.AddListener(OnOkClick);
		_cancelButton.onClick.AddListener(() => gameObject.SetActive(false));
		gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
		_okButton.onClick.RemoveAllListeners();
		_cancelButton.onClick.RemoveAllListeners();
	}

	/// <summary>
	/// Works only after a MessageBox has run Awake and set _instance. Cancel is shown only when the
	/// config asks for it.
	/// </summary>
	public static void Show(string text, MessageBoxConfig config)
	{
		_instance._config = config;
		_instance._text.text = text;
		_instance._cancelButton.gameObject.SetActive(config.HasCancelButton);
		_instance.gameObject.SetActive(true);
	}

	private void OnOkClick()
	{
		gameObject.SetActive(false);
		if (_config.OkAction != null)
			_config.OkAction(_text.text);
	}
}

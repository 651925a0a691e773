using System;

/// <summary>
/// What a MessageBox does besides its text: the OK action, and whether Cancel shows.
/// </summary>
public class MessageBoxConfig
{
	public Action<string> OkAction { get; private set; }
	public bool HasCancelButton { get; private set; }

	public MessageBoxConfig SetOkAction(Action<string> okAction)
	{
		OkAction = okAction;
		return this;
	}

	public MessageBoxConfig SetCancelButton()
	{
		HasCancelButton = true;
		return this;
	}
}

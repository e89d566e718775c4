// Login and bind reply content: the user with the settings, and the unique code for this device.
using System;

public class PopUserWithSettingsUnicode : EventArgs
{
	public string localUniqueCode;
	public PopUserWithSettings popUserWithSettings;

	public class PopUserWithSettings
	{
		public PopUser popUser;
	}
}

/// <summary>
/// The switches stored in PlayerPrefs; each member's name is part of its key.
/// </summary>
public enum Switch_Key
{
	_iSwitchSound,
	_iSwitchSoundVolumn,
	_iSwitchCoinConfirmation,
	_iSwitchGuestUser,
	_iSwitchBackgroundIndex,
}

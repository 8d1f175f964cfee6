/*
 * Drives the options screen through text commands sent to Scenes.OnInput and checks each control
 * against the switch values stored in Qipan. The tests check that the volume is stored as a whole
 * percent, that the two toggles are stored as 1 or 0, and that the guest toggle shows or hides the
 * guest name. Play.Printed captures console output, so a sound counts as played only when its line
 * appears there.
 */
using UnityEngine;
using Xunit;

public class OptionSceneTests
{
	/// <summary>
	/// xUnit creates a new instance for each fact, so every test starts from a freshly started
	/// board.
	/// </summary>
	public OptionSceneTests()
	{
		Scenes.StartBoard();
	}

	[Fact]
	public void OpeningShowsTheStoredVolumeOrHalfAndHidesTheOtherControls()
	{
		Scenes.OnInput("options");
		// With no stored volume the slider shows 0.5; storing 30 then gives 0.3, so the slider
		// reads the stored percent divided by 100.
		Assert.Equal(0.5f, Scenes.options.sliderSound.value);
		Assert.False(Scenes.options.toggleCoinConfirmation.gameObject.activeSelf);
		Assert.False(Scenes.options.toggleGuestUser.gameObject.activeSelf);
		Assert.False(Scenes.options.txtGuestUserName.gameObject.activeSelf);
		Scenes.OnInput("back");
		Qipan.SetSwitchValue(Switch_Key._iSwitchSoundVolumn, 30);
		Scenes.OnInput("options");
		Assert.Equal(0.3f, Scenes.options.sliderSound.value);
	}

	[Fact]
	public void TheVolumeIsStoredAndAtZeroSwitchesTheSoundOff()
	{
		CCQizi t = Qipan.instance.GetQiziFromPos(1);
		Scenes.OnInput("options");
		Scenes.OnInput("volume 0");
		Assert.Equal(0, Qipan.instance.audio0.volume);
		Assert.Equal(0, Qipan.GetSwitchValue(Switch_Key._iSwitchSound, 1));
		Assert.DoesNotContain("sound", Play.Printed(() => Scenes.OnInput(Play.ClickAt(t.transform.position))));
		Scenes.OnInput("volume 0.4");
		// A slider value of 0.4 is stored as 40, and the default of 50 would only come back if
		// nothing were stored.
		Assert.Equal(40, Qipan.GetSwitchValue(Switch_Key._iSwitchSoundVolumn, 50));
		Assert.Contains("sound: click2 at volume 0.4", Play.Printed(() => Scenes.OnInput(Play.ClickAt(t.transform.position))));
	}

	[Fact]
	public void TheCoinConfirmationToggleIsStored()
	{
		Scenes.OnInput("options");
		Scenes.options.toggleCoinConfirmation.isOn = true;
		Scenes.options.onToggleCoinConfirmation();
		// A default of -1 separates a toggle that was never stored from one stored as 0.
		Assert.Equal(1, Qipan.GetSwitchValue(Switch_Key._iSwitchCoinConfirmation, -1));
		Scenes.options.toggleCoinConfirmation.isOn = false;
		Scenes.options.onToggleCoinConfirmation();
		Assert.Equal(0, Qipan.GetSwitchValue(Switch_Key._iSwitchCoinConfirmation, -1));
	}

	[Fact]
	public void TheGuestToggleIsStoredAndShowsTheGuestNameWhileOn()
	{
		Scenes.OnInput("options");
		Scenes.options.toggleGuestUser.isOn = true;
		Scenes.options.onToggleGuestUser();
		Assert.Equal(1, Qipan.GetSwitchValue(Switch_Key._iSwitchGuestUser, -1));
		Assert.True(Scenes.options.txtGuestUserName.gameObject.activeSelf);
		Assert.Equal(SystemInfo.deviceName, Scenes.options.txtGuestUserName.text);
		Scenes.options.toggleGuestUser.isOn = false;
		Scenes.options.onToggleGuestUser();
		Assert.Equal(0, Qipan.GetSwitchValue(Switch_Key._iSwitchGuestUser, -1));
		Assert.False(Scenes.options.txtGuestUserName.gameObject.activeSelf);
	}

	[Fact]
	public void BackClosesTheOptionsOnlyAndTheBoardStays()
	{
		CCQizi t = Qipan.instance.GetQiziFromPos(1);
		Scenes.OnInput(Play.ClickAt(t.transform.position));
		Scenes.OnInput("options");
		OptionSceneController opened = Scenes.options;
		Scenes.OnInput("volume 0.3");
		Scenes.OnInput("back");
		// Under UnityEngine.Object's bool conversion, a destroyed object reads as false, so this
		// shows the options screen is gone.
		Assert.False(opened);
		Assert.True(Qipan.instance && MainCameraController.instance && t && t.bSelected);
		Assert.Equal(144, Qipan.instance.arrayQizi.Count);
		Scenes.OnInput("options");
		Assert.Equal(0.3f, Scenes.options.sliderSound.value);
	}
}

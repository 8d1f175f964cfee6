/*
 * Runs the options screen. Start loads the stored sound volume into the slider and hides the
 * coin-confirmation and guest-user controls. The handlers write slider and toggle changes back
 * through Qipan.SetSwitchValue into PlayerPrefs. The volume is also applied to the AudioSource on
 * Qipan.instance, which must already exist when the slider changes.
 */
using UnityEngine;

public class OptionSceneController : MonoBehaviour
{
	public UnityEngine.UI.Slider sliderSound;
	public UnityEngine.UI.Toggle toggleCoinConfirmation, toggleGuestUser;
	public UnityEngine.UI.Text txtGuestUserName;

	// Use this for initialization
	void Awake ()
	{
		
	}

	void Start()
	{
		// Volume is stored as an int percentage; multiplying by 1.0f first forces float division,
		// so the default 50 becomes 0.5 rather than integer 0.
		sliderSound.value = 1.0f * Qipan.GetSwitchValue(Switch_Key._iSwitchSoundVolumn, 50)/100;
		toggleCoinConfirmation.gameObject.SetActive(false);
		toggleGuestUser.gameObject.SetActive(false);
		txtGuestUserName.gameObject.SetActive(false);      
	}

	// Update is called once per frame
	void Update ()
	{
      
	}

	public void OnClickBack()
	{
		Application.UnloadLevel("OptionScene");
	}

	// 滑块值变化事件
	public void OnSoundValueChanged()
	{
		float vol = this.sliderSound.value;
		Qipan.instance.audio0.volume = vol;
		// A volume of 0 turns the sound switch off, so Qipan.PlaySound returns early; 0.374 is
		// stored as 37 because the cast truncates.
		Qipan.SetSwitchValue(Switch_Key._iSwitchSound, vol > 0 ? 1 : 0);
		Qipan.SetSwitchValue(Switch_Key._iSwitchSoundVolumn, (int) (100 * vol));
	}

	public void onToggleCoinConfirmation()
	{
		var state = toggleCoinConfirmation.isOn;
		Qipan.SetSwitchValue(Switch_Key._iSwitchCoinConfirmation, state ? 1 : 0);
	}

	public void onToggleGuestUser()
	{
		var state = toggleGuestUser.isOn;
		Qipan.SetSwitchValue(Switch_Key._iSwitchGuestUser, state ? 1 : 0);
		SetTextUserNameVisible();
	}

	void SetTextUserNameVisible()
	{
		// The label is visible only while the toggle is on; a null name keeps whatever text the
		// label already had.
		txtGuestUserName.gameObject.SetActive(toggleGuestUser.isOn);
		string name = MainCameraController.instance.GetGuestUserName();
		if (name != null)
		{
			this.txtGuestUserName.text = name;
		}
	}
}

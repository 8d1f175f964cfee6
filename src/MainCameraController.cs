using UnityEngine;

/// <summary>
/// The board scene's main camera: starts the game, passes clicks on to the board and opens the
/// options scene.
/// </summary>
public class MainCameraController : MonoBehaviour
{
	public static MainCameraController instance;

	void Awake ()
	{
		instance = this;
	}

	// The board's own Start has run: it is woken before the camera.
	void Start ()
	{
		Qipan.instance.SetQiziScale();
		Qipan.instance.ZhunbeiKongPai();
		Qipan.instance.XiPai();
		Qipan.instance.ResetQiziPosition();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
		{
			CCQizi qizi = Qipan.instance.GetTouchedVisibleQizi();
			if (qizi)
			{
				Qipan.instance.ToggleSelectedQizi(qizi);
				Qipan.instance.PlaySound("click2.wav");
			}
		}
	}

	public void OnClickOption()
	{
		Application.LoadLevelAdditive("OptionScene");
	}

	public string GetGuestUserName()
	{
		return SystemInfo.deviceName;
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds in code what Unity's scene and prefab files would hold, with
/// blank placeholder art, wakes the board scene, runs frames and passes input lines on.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Read through the engine's bool conversion, so it counts as closed both while null and once
	/// its object is destroyed, as it is by a later EngineHost.Reset.
	/// </summary>
	public static OptionSceneController options;

	public static void StartBoard()
	{
		// Clears the objects, assets, scenes and stored prefs of any earlier run, so each test
		// constructor gets a fresh board.
		EngineHost.Reset();
		Screen.width = 640;
		Screen.height = 1134;
		var sheet = new Sprite[48];
		for (int i = 0; i < sheet.Length; i++)
		{
			// The faces first, the five backgrounds at 43 to 47.
			sheet[i] = new Sprite { name = i < 36 ? App.arrayMahjongName[i] : "abctile-ipadhd_" + i, size = new Vector2(1, 1.4f) };
		}
		// Registered under the sheet path that App names, so Resources.LoadAll on that path
		// returns these 48 sprites in index order.
		EngineHost.assets["MajiangTiles2D/abctile-ipadhd"] = sheet;
		var bam = new GameObject("Bam_1");
		bam.AddComponent<BoxCollider>();
		// The flag deal clones this, and the tests see each copy named Bam_1(Clone).
		EngineHost.assets["MahjongTiles/Prefabs/Bams/Bam_1"] = new UnityEngine.Object[] { bam };
		// Run only when LoadLevelAdditive asks for this scene; the host then wakes what it
		// returns.
		EngineHost.scenes["OptionScene"] = BuildOptionScene;

		// The template is in no scene, so it is never woken or updated and no ray hits it;
		// Instantiate points each clone's face and base fields at the clone's own children.
		var tile = new GameObject("QiziABC");
		var qizi2D = tile.AddComponent<Qizi2D>();
		qizi2D.qiziFace = Child(tile, "face");
		qizi2D.qiziFace.AddComponent<SpriteRenderer>().sprite = sheet[0];
		qizi2D.qiziBase = Child(tile, "base");
		qizi2D.qiziBase.AddComponent<SpriteRenderer>().sprite = sheet[43];
		tile.AddComponent<CCQizi>();
		// Matches the sprites' 1 by 1.4 size, with a little depth, so a ray along z meets it.
		tile.AddComponent<BoxCollider>().size = new Vector3(1, 1.4f, 0.1f);

		var board = new GameObject("Qipan");
		var qipan = board.AddComponent<Qipan>();
		board.AddComponent<AudioSource>();
		qipan.prefQizi2DABC = tile;
		qipan.boardMain = Child(board, "boardMain");
		qipan.panelToolbar = Child(board, "panelToolbar");
		// The toolbar is the bottom 100 pixels of the 640 wide screen; a click at y 20 lands on
		// it.
		qipan.panelToolbar.AddComponent<RectTransform>().rect = new Rect(0, 0, 640, 100);
		qipan.soundWinGame = Clip("wingame");
		qipan.soundWinPoint = Clip("winpoint");
		qipan.soundClick2 = Clip("click2");
		qipan.soundSwitch3 = Clip("switch3");
		qipan.soundABC_End_Have_Pair = Clip("ABC_End_Have_Pair");
		qipan.soundfanfare = Clip("fanfare");
		qipan.soundbloop5 = Clip("bloop5");
		qipan.soundding_dong = Clip("ding_dong");
		qipan.soundrangzidanfei = Clip("rangzidanfei");

		// Half the screen's height in world units, so a unit is a canvas pixel.
		var camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -100);
		// Integer half of 1134 is 567, so ScreenPointToRay spans 1134 by 640 world units and pixel
		// (320, 567) maps to world (0, 0); z -100 starts rays in front of the tiles.
		camera.AddComponent<Camera>().orthographicSize = Screen.height / 2;
		camera.AddComponent<MainCameraController>();

		// Board first, so its Awake runs before the camera's.
		EngineHost.Wake("BoardScene", board, camera);
		EngineHost.Frame();
	}

	static GameObject[] BuildOptionScene()
	{
		var canvas = new GameObject("OptionCanvas");
		options = canvas.AddComponent<OptionSceneController>();
		options.sliderSound = Child(canvas, "sliderSound").AddComponent<Slider>();
		options.toggleCoinConfirmation = Child(canvas, "toggleCoinConfirmation").AddComponent<Toggle>();
		options.toggleGuestUser = Child(canvas, "toggleGuestUser").AddComponent<Toggle>();
		options.txtGuestUserName = Child(canvas, "txtGuestUserName").AddComponent<Text>();
		return new[] { canvas };
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// One input line: the event, a frame, then what the screen shows.
	/// </summary>
	public static void OnInput(string line)
	{
		// Dropping empty entries lets extra spaces between words pass.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x, y;
		// Taken before the event, so "volume" and "back" only count once "options" has been
		// handled.
		bool open = options;
		if (w.Length == 3 && w[0] == "click" && Number(w[1], out x) && Number(w[2], out y))
		{
			EngineHost.Click(x, y);
		}
		else if (w.Length == 1 && w[0] == "background")
		{
			Qipan.instance.OnClickChangeBackgroundColor();
		}
		else if (w.Length == 1 && w[0] == "options" && !open)
		{
			MainCameraController.instance.OnClickOption();
		}
		else if (w.Length == 2 && w[0] == "volume" && open && Number(w[1], out x) && x >= 0 && x <= 1)
		{
			options.sliderSound.value = x;
			options.OnSoundValueChanged();
		}
		else if (w.Length == 1 && w[0] == "back" && open)
		{
			options.OnClickBack();
		}
		else
		{
			// A rejected line runs no frame and prints no screen.
			Console.WriteLine("not an input here: " + line);
			return;
		}
		// A click already ran one frame with the button down, so it gets two frames in all.
		EngineHost.Frame();
		Console.Write(ScreenText());
	}

	static bool Number(string s, out float f)
	{
		// Invariant culture, so "0.5" parses the same whatever the machine's locale.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	/// <summary>
	/// What a ray from the camera meets at each place of the grid: the face's name, * for a
	/// tinted (selected) tile, ## for a tile that shows its back, . for none; then the options.
	/// </summary>
	public static string ScreenText()
	{
		Qipan q = Qipan.instance;
		var text = new System.Text.StringBuilder();
		var bases = new SortedSet<string>();
		float eyeZ = Camera.main.transform.position.z;
		// Row 1, the top row, is printed first.
		for (int iY = 1; iY <= q.YNUM; iY++)
		{
			for (int iX = 1; iX <= q.XNUM; iX++)
			{
				Vector3 p = q.GetPositionFromXY(iX, iY);
				RaycastHit hit;
				string cell = " . ";
				if (Physics.Raycast(new Ray(new Vector3(p.x, p.y, eyeZ), Vector3.forward), out hit))
				{
					Qizi2D tile = hit.transform.GetComponent<Qizi2D>();
					SpriteRenderer face = tile.qiziFace.GetComponent<SpriteRenderer>();
					// A sorted set, so one name shows when every tile shares the same base.
					bases.Add(tile.qiziBase.GetComponent<SpriteRenderer>().sprite.name);
					// Names are two characters, so each cell is three wide: "A3*" for a tinted
					// tile, "A3 " for a white one.
					cell = !tile.qiziFace.activeSelf ? "## " : face.sprite.name + (face.color.Equals(Color.white) ? " " : "*");
				}
				text.Append(cell);
			}
			text.AppendLine();
		}
		text.AppendLine("tile base: " + string.Join(", ", bases));
		if (options)
		{
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "options: volume {0:0.##}, coin confirmation {1}, guest user {2}, guest name {3}",
				options.sliderSound.value, Shown(options.toggleCoinConfirmation, options.toggleCoinConfirmation.isOn ? "on" : "off"),
				Shown(options.toggleGuestUser, options.toggleGuestUser.isOn ? "on" : "off"), Shown(options.txtGuestUserName, options.txtGuestUserName.text)));
		}
		return text.ToString();
	}

	static string Shown(Component c, string state)
	{
		// "hidden" when the control or any parent is inactive.
		return c.gameObject.activeInHierarchy ? state : "hidden";
	}
}

/*
 * Lays out a grid of tile objects in world space and maps between 1-based positions, grid
 * coordinates and world coordinates. Awake registers the static instance and indexes the tile
 * sprite sheet by name. Start takes the grid size from App, measures a tile prefab and allocates
 * the two slot/tile mapping arrays. SetQiziScale must set fScaleQizi before tiles are created,
 * because every position and size calculation uses it. Shuffling fills the mapping arrays, and
 * ResetQiziPosition moves tiles to match. Settings are read and written as ints in PlayerPrefs
 * through the static GetSwitchValue and SetSwitchValue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Qipan : MonoBehaviour
{
	private int iBackgroundTotalNum = 5;
	private int iBackgroundDefaultIndex = 0;
	/// <summary>
	/// Background sprites are read from spriteArrayQizi at this start index plus
	/// 0..iBackgroundTotalNum-1 (43 to 47 as OnClickChangeBackgroundColor cycles), so the loaded
	/// sheet needs at least 48 sprites.
	/// </summary>
	private int iBackgroundStartIndex = 43;
	private Sprite[] spriteArrayQizi = null;
	/// <summary>
	/// Keyed by sprite name; CreateQiziForMajong looks faces up here by the names from
	/// App.arrayMahjongName.
	/// </summary>
	private Dictionary<string, Sprite> spritesDicQizi = new Dictionary<string, Sprite>();

    public GameObject prefQizi2D = null;
    public GameObject prefQizi2DEmoji = null;
    public GameObject prefQizi2DABC = null;
    public GameObject prefQizi2DMajiang = null;
    public GameObject prefQizi2DMonster = null;

    /// <summary>
    /// Set in SetDeviceScreenScaler to 2 when Screen.width is at least 640 and to 1 otherwise;
    /// pixel sizes are divided by it to get point sizes.
    /// </summary>
    public static  float iPhoneScale;

	/// <summary>
	/// Margin of 2 added to the banner height and subtracted twice from each board dimension in
	/// SetQiziScale.
	/// </summary>
	private float ANIMALBOARD = 2;
	public static Qipan instance;

	public GameObject boardMain = null;
	public const float fCanvaResolutionWidth = 640.0f;
	public const float fCanvaResolutionHeight = 1134.0f;

    /// <summary>
    /// Extra rows reserved in the vertical fit; at 0 only YNUM rows are counted.
    /// </summary>
    private int NTopRows = 0;
    /// <summary>
    /// Every tile position and the board root use this z value.
    /// </summary>
    public const int QIZI_HEIGHT = -50;
    public float fScaleQizi;    
    public int biPad;
    public GameObject prefab;
    public GameObject prefabFlag;
    public GameObject prefabCat;
    public List<CCQizi> arrayQizi;
    
    private float _qizi_cy;
    private float _qizi_cx;
    private float _qizi_cz;
    public int XNUM, YNUM, TNUM;
    public int XYNUM1;
    public int XYNUM2;
    public int XYNUM3;
    private float sizeMove;

    /// <summary>
    /// iRandomToNatural[slot] gives the 0-based natural tile index in that slot, and
    /// iNaturalToRandom is its inverse; the shuffle methods write both arrays together.
    /// </summary>
    public int[] iRandomToNatural = null;
    public int[] iNaturalToRandom = null;
	public AudioClip soundWinGame = null; 
	public AudioClip soundWinPoint = null;
	public AudioClip soundClick2 = null;
	public AudioClip soundSwitch3 = null;
	public AudioClip soundABC_End_Have_Pair = null;
	public AudioClip soundfanfare = null;
	public AudioClip soundbloop5;
	public AudioClip soundding_dong;
	public AudioClip soundrangzidanfei;
	public AudioSource audio0 = null;
    
    private CCQizi selectedQizi = null;
	public GameObject panelToolbar;

    public void Awake()
    {
		// Runs first so iPhoneScale is ready; DontDestroyOnLoad keeps this object, and so the
		// static instance, alive across scene loads.
		SetDeviceScreenScaler();	
		DontDestroyOnLoad(this.gameObject);
		instance = this;

		spriteArrayQizi = Resources.LoadAll<Sprite>("MajiangTiles2D/abctile-ipadhd");
		// SetQiziCXCY measures whichever prefab is assigned here, so the tile size comes from the
		// ABC prefab.
		prefQizi2D = prefQizi2DABC;

		for (var i = 0; i < spriteArrayQizi.Length; i++)
		{
			// Dictionary.Add throws if two sprites in the sheet share a name.
			spritesDicQizi.Add(spriteArrayQizi[i].name, spriteArrayQizi[i]);
		}
    }
		
	private void SetDeviceScreenScaler()
	{
		if (Screen.width >= fCanvaResolutionWidth)
		{
			iPhoneScale = 2.0f;
		}
		else
		{
			iPhoneScale = 1.0f;
		}
	}
		
    void Start()
    {
		instance = this;
		boardMain.transform.position = new Vector3(0, 0, QIZI_HEIGHT);
		this.XNUM = App.XNUM0;
		this.YNUM = App.YNUM0;
		// With a 12 x 12 grid TNUM is 144, the size SetDemoLayoutForMajiang1 writes.
		this.TNUM = this.XNUM * this.YNUM;

        biPad = SystemInfo.deviceModel.Contains("iPad") ? 1 : 0;
		audio0 = GetComponent<AudioSource>();

        prefab = prefabCat;

        arrayQizi = new List<CCQizi>();
        // Measures the unscaled tile; this relies on prefQizi2D having been assigned in Awake.
        SetQiziCXCY();
        // Allocated after TNUM is known; each array holds one entry per board slot, indexed
        // 0..TNUM-1.
        iRandomToNatural = new int[this.TNUM];
        iNaturalToRandom = new int[this.TNUM];
        selectedQizi = null;
    }

    // Update is called once per frame
    void Update()
    {
	}
		

    /// <summary>
    /// Fixed at false, so the portrait branches of the board-line methods are the ones that run.
    /// </summary>
    bool IsScreenRotated()
    {
        return false;
    }

    public float GetQiziCX()
    {
        return _qizi_cx;
    }

    public float GetQiziCY()
    {
        return _qizi_cy;
    }

    public float GetQiziCZ()
    {
        return _qizi_cz;
    }

    public float GetQipanCX()
    {
        // Visible world width equals the world height times the aspect ratio, for example 10 * 640
        // / 1136 ≈ 5.63.
        return GetQipanCY()*Screen.width/Screen.height;
    }

    public float GetQipanCY()
    {
        return Camera.main.orthographicSize * 2;
    }

    /// <summary>
    /// Chooses the banner height in points from the screen width in points: a screen 1242 px wide
    /// at scale 2 is 621 points, which is between 468 and 728, so the result is 60 + 2 = 62.
    /// </summary>
    public float GetBannerHeightOfScreen()
    {
        float fBanner = 0;
        if (Screen.width / iPhoneScale >= 728.0f)
        {
            fBanner = 90.0f;
        }
        else if (Screen.width / iPhoneScale > 468.0f)
        {
            fBanner = 60.0f;
        }
        else
        {
            fBanner = 50.0f;
        }
        return fBanner + ANIMALBOARD;
    }

    public float GetBannerHeight()
    {
        // Converts points to world units as a fraction of the screen height: 62 / (2208 / 2) * 10
        // ≈ 0.56 when the world is 10 units tall.
        return GetBannerHeightOfScreen() / (Screen.height / iPhoneScale) * GetQipanCY();
    }

    public float GetIntervalCX()
    {
        return 0;
    }

    public float GetIntervalCY()
    {
        return 0;
    }

    public float GetToolBarHeight()
    {
		RectTransform rt = this.panelToolbar.GetComponent<RectTransform>();
		float h = rt.rect.height;
        // Converts the toolbar's RectTransform height, plus half the margin, to world units using
        // orthographicSize * iPhoneScale / Screen.height.
        return (h + ANIMALBOARD / 2) * Camera.main.orthographicSize  * iPhoneScale / Screen.height;
    }
    public float GetBannerOnlyHeight()
    {
        return GetBannerHeight();
    }

    public float GetBannerAndToolbarHeight()
    {
        return this.GetBannerHeight() + GetToolBarHeight();
    }

    public void SetQiziCXCY()
    {
        // A temporary instance is created only to read the world size of its first child Renderer
        // and is then destroyed; the prefab needs at least one Renderer or rs[0] throws.
        GameObject myObject = Instantiate(prefQizi2D);
        Renderer[] rs = myObject.GetComponentsInChildren<Renderer>();
        Vector3 extent = rs[0].bounds.size;
        _qizi_cx = extent.x;
        _qizi_cy = extent.y;
        _qizi_cz = extent.z;

        Destroy(myObject);
    }

    public void SetQiziScale()
    {
        SetQiziCXCY();

        float interval_cx = GetIntervalCX();
        float interval_cy = GetIntervalCY();
        float cx_qizi = GetQiziCX();
        float cy_qizi = GetQiziCY();
        float cx_win = GetQipanCX();
        float cy_win = GetQipanCY();
        Debug.Log(String.Format("Screen.resolution.width={0},Screen.resolution.height={1},height={2},widht={3},dpi={4}",
            Screen.currentResolution.width,
            Screen.currentResolution.height,
            Screen.width,
            Screen.height,
            Screen.dpi
        ));
        Debug.Log(String.Format("cxQizi={0},cyQizi={1},cxWin={2},cyWin={3}",
            cx_qizi,
            cy_qizi,
            cx_win,
            cy_win));
        // Only the height left after the toolbar and banner is available to the grid.
        cy_win -= (GetToolBarHeight() + GetBannerHeight());
        Debug.Log(String.Format("GetToolBarHeight={0},GetBannerHeight={1},GetBannerHeightOfScreen={2}",
             GetToolBarHeight(),
             GetBannerHeight(),
             GetBannerHeightOfScreen()));
        int iDistanceForFlagBoard = 0;
        // Splits the space into one cell per column and row. For example, with width 20, 12
        // columns and margins of 4, the cell width is (20 - 4) / 12 ≈ 1.333. With height 30 and 12
        // rows it is (30 - 4) / 12 ≈ 2.167.
        float fqipancx = (cx_win - ANIMALBOARD * 2 - interval_cx * (XNUM - 1) - iDistanceForFlagBoard) / XNUM;
        float fqipancy = (cy_win - ANIMALBOARD * 2 - interval_cy * (YNUM + NTopRows - 1) - iDistanceForFlagBoard) / (YNUM + NTopRows);

        float v0 = fqipancx / cx_qizi;
        float v1 = fqipancy / cy_qizi;

        // The smaller ratio makes tiles fit both ways: a 1 x 1.3 tile gives 1.333 and 1.667, so
        // the scale is 1.333 and width is the limit.
        fScaleQizi = (v0 < v1) ? v0 : v1;

    }

	public Vector3 GetPositionFromiPos(int iPos)
	{
		// Positions below 1 are placed one row up by adding XNUM, and their z is offset by the
		// scaled tile height. With XNUM 12, iPos 0 uses the place of position 12.
		if (iPos < 1)
		{
			Vector3 p1 = GetXYFromiPosition(iPos + this.XNUM);
			Vector3 p2 = GetPositionFromXY(p1.x, p1.y);
			return new Vector3(p2.x, p2.y, p2.z + GetQiziCY() * fScaleQizi);

		}
			
		Vector3 p = GetXYFromiPosition(iPos);
		return GetPositionFromXY(p.x, p.y);

	}

	/// <summary>
	/// Positive positions are 1-based and row-major: with XNUM 12, position 13 gives (1, 2). For
	/// positions of 0 or less the row is -(|p| / XNUM) and x counts back from XNUM. So 0 gives (12,
	/// 0), -1 gives (11, 0) and -12 gives (12, -1).
	/// </summary>
	public Vector3 GetXYFromiPosition(int MyPosition)
    {
        int iZdepth = 0;
        if (MyPosition <= 0)
        {
            int iYBoard = -(-MyPosition) / this.XNUM;
            int iXBoard = this.XNUM - (-MyPosition) % this.XNUM;
            return new Vector3(iXBoard, iYBoard, iZdepth);
        }
        else
        {
            int iYBoard = (MyPosition - 1) / this.XNUM + 1;
            int iXBoard = (MyPosition - 1) % this.XNUM + 1;
            return new Vector3(iXBoard, iYBoard, iZdepth);
        }
    }

    public int GetiPositionFromXY(int x, int y)
    {
        // Inverse of the positive branch of GetXYFromiPosition: (1, 2) with XNUM 12 gives 13.
        return (y - 1) * XNUM + x;
    }

    public float GetBoardBottomLineY()
    {
        float fWinCY = GetQipanCY();
        if (!IsScreenRotated())
        {
            float fQiziCY = GetQiziCY() * fScaleQizi;
            // Half of the vertical space left after the banner, toolbar and grid, which centres
            // the grid between the bars.
            float cy = (fWinCY - (GetBannerAndToolbarHeight()) 
                - fQiziCY * (YNUM + NTopRows) 
                - GetIntervalCY() * (YNUM + NTopRows - 1)) / 2;
            // Measured from the bottom edge of the view (-fWinCY / 2) and raised by the toolbar
            // height.
            return -fWinCY / 2 + cy + GetToolBarHeight();

        }
        else
        {
            float f = fWinCY - GetQiziCY() * fScaleQizi * YNUM + ANIMALBOARD * (1 + biPad) / 2;
            return f - fWinCY / 2;
        }
    }

    public float GetBoardTopLineY()
    {
		float bottomY = GetBoardBottomLineY ();
		// Top line is the bottom line plus the scaled height of YNUM rows and their gaps;
		// GetIntervalCY returns 0, so there are no gaps.
		float diffY = GetQiziCY () * fScaleQizi * this.YNUM + GetIntervalCY () * (this.YNUM - 1);
        return bottomY + diffY;
    }

    public float GetBoardLeftLineX()
    {
        float fWinCX = GetQipanCX();
        if (!IsScreenRotated())
        {
            float fBoardCX = GetQiziCX() * fScaleQizi * XNUM + GetIntervalCX() * (XNUM - 1);
            // Centres the board: a 20-wide view and a 16-wide board give -10 + 2 = -8.
            return -fWinCX / 2 + ((fWinCX - fBoardCX) / 2);

        }
        else
        {
            return GetBannerOnlyHeight() + ANIMALBOARD * (1 + biPad);
        }
    }

    public float GetBoardRightLineX()
    {
        float fWinCX = GetQipanCX();
        if (!IsScreenRotated())
        {
            // The frame is centred, so the right line mirrors the left one.
            return -GetBoardLeftLineX();
        }
        else
        {
            return fWinCX - GetToolBarHeight();
        }
    }

	public Vector3 GetCenterPositionForY(int iYPos)
    {
        Vector3 p = GetPositionFromXY(1, iYPos);
        // x is set to 0, so the point is centred horizontally on that row's y and z.
        return new Vector3(0, p.y, p.z);
    }

    public Vector3 GetPositionFromXY(float iXBoard, float iYBoard)
    {
        float cx = GetQiziCX() * fScaleQizi;
        float cy = GetQiziCY() * fScaleQizi;
        float interval_cx = GetIntervalCX();
        float interval_cy = GetIntervalCY();

        float iXLeftBK = GetBoardLeftLineX();
        float iYTopBK = GetBoardTopLineY();
        float f = iXLeftBK + interval_cx;
        // Cell centres are offset from the left and top lines; with left -8 and cell width 1.333,
        // column 1 is at -8 + 0.667 ≈ -7.33. Rows go downward from the top line. Float coordinates
        // allow points between cells.
        float fx = cx / 2 + (cx + interval_cx) * (iXBoard - 1);
        float fy = iYTopBK - cy / 2 - (cy + interval_cy) * (iYBoard - 1);

        fx += f;
        return new Vector3(fx, fy + sizeMove, QIZI_HEIGHT);
    }



	public string GetQiziPng(int iColor,int iOrder,int iSub)
    {
		// iSub is not used, so all sub-copies share one name; color 2, order 3 gives index 11, and
		// colors 1 to 4 need at least 36 names.
		int index = (iColor - 1) * 9 + iOrder - 1;
		return App.arrayMahjongName[index];
    }

    public GameObject CreateQiziObject(int iPos)
    {

        Vector3 pos = GetPositionFromiPos(iPos);

		// Always loads the same prefab from Resources. The object is turned 180° about Y and
		// scaled uniformly by fScaleQizi.
		GameObject pref = (GameObject)Resources.Load("MahjongTiles/Prefabs/Bams/Bam_1", typeof(GameObject));
        GameObject myObject = Instantiate(pref, pos, Quaternion.identity);
		myObject.transform.rotation = Quaternion.Euler(0, 180, 0);
		myObject.transform.localScale = new Vector3 (fScaleQizi, fScaleQizi, fScaleQizi);
        return myObject;
    }

	public CCQizi CreateQiziForMajong(int iPos, string fname)
    {
		GameObject qiziGameObj = CreateQiziObjectForMahjong(iPos, fname);
		// The prefab must carry a CCQizi component. The dictionary lookup throws if fname is not a
		// sprite name in the sheet.
		var qizi = qiziGameObj.GetComponent<CCQizi>();

		qizi.qiziFaceSprite.GetComponent<SpriteRenderer>().sprite = spritesDicQizi[fname];
		// Uses the background index stored in PlayerPrefs, so new tiles match the background the
		// user chose.
		ChangeOneQiziBackground(qizi, GetCurrentBackgroundIndex());

        qizi.SetQiziTheGameObject(qiziGameObj);
        qizi.iPosition = iPos;

		return qizi;
    }

	public GameObject CreateQiziObjectForMahjong(int iPos, string fname)
    {

        Vector3 pos = GetPositionFromiPos(iPos);
        GameObject myObject = Instantiate(prefQizi2D, pos, Quaternion.identity);
		myObject.transform.localScale = new Vector3 (fScaleQizi, fScaleQizi, fScaleQizi);
        return myObject;
    }




    public void ZhunbeiKongPai()
    {
		// Board setup goes through the mahjong construction.
		ZhunbeiKongPaiForMahjong();
    }


   
    /// <summary>
    /// Same construction as ZhunbeiKongPaiForMahjong.
    /// </summary>
    public void ZhunbeiKongPaiForMM()
    {
        int iColorNum = 4;
        int iSubNum = 4;
        int iMyPos = 0;
		for (int iColor = 1; iColor <= iColorNum; iColor++)
        {
			for (int iO = 1; iO <= 9; iO++)
            {
				for (int iS4 = 1; iS4 <= iSubNum; iS4++)
                {
                    iMyPos++;
					if (iMyPos > TNUM)
                    {
                        return;
                    }
					string vName = GetQiziPng(iColor, iO, iS4);
					CCQizi qizi = CreateQiziForMajong(iMyPos, vName);
					qizi.transform.parent = this.boardMain.transform;

                    qizi.fScale = fScaleQizi;
                    qizi.iPosition = iMyPos;
                    qizi.iOrder = iO;
                    qizi.iColor = iColor;
                    qizi.iArrayIndex = arrayQizi.Count;
                    qizi.iSub = iS4;
                    arrayQizi.Add(qizi);

                    qizi.iNaturalOrder = arrayQizi.Count;
                    qizi.bMatched = false;
                    qizi.fscaleby = 1.0f;
                    qizi.bActive = true;
                    qizi.RotateQizi(true);
                }
            }
        }
    }

    /// <summary>
    /// Creates up to 4 colors × 9 orders × 4 copies = 144 tiles in natural order. It stops once
    /// TNUM tiles exist, so the result is min(TNUM, 144) tiles. Each tile gets position = creation
    /// order, iArrayIndex = its 0-based list index and iNaturalOrder = that index + 1.
    /// </summary>
    public void ZhunbeiKongPaiForMahjong()
    {
        int iColorNum = 4;
        int iSubNum = 4;
        int iMyPos = 0;
        for (int iColor = 1; iColor <= iColorNum; iColor++)
        {
            for (int iO = 1; iO <= 9; iO++)
            {
                for (int iS4 = 1; iS4 <= iSubNum; iS4++)
                {
                    iMyPos++;
                    if (iMyPos > TNUM)
                    {
                        return;
                    }

                    string vName = GetQiziPng(iColor, iO, iS4);
                    CCQizi qizi = CreateQiziForMajong(iMyPos, vName);
                    qizi.transform.parent = this.boardMain.transform;

                    qizi.fScale = fScaleQizi;
                    qizi.iPosition = iMyPos;
                    qizi.iOrder = iO;
                    qizi.iColor = iColor;
                    qizi.iArrayIndex = arrayQizi.Count;
                    qizi.iSub = iS4;
                    arrayQizi.Add(qizi);

                    qizi.iNaturalOrder = arrayQizi.Count;
                    qizi.bMatched = false;
                    qizi.fscaleby = 1.0f;
                    qizi.bActive = true;
                    qizi.RotateQizi(true);
                }
            }
        }
    }





    /// <summary>
    /// The loops run column by column, but positions come from arrayQizi.Count, so they are still
    /// sequential. iOrder groups four positions: 1–4 get 1, 5–8 get 2.
    /// </summary>
    public void ZhunbeiKongPaiForFlag()
    {
        CCQizi qizi = null;
        int iMyPos = 0;
        for (int iX = 1; iX <= XNUM; iX++)
        {
            for (int iY = 1; iY <= YNUM; iY++)
            {
                iMyPos = 1 + arrayQizi.Count;

                GameObject qiziGameObj = CreateQiziObject(iMyPos);
                if (iMyPos > TNUM)
                {
                    return;
                }
                // AddComponent attaches a new CCQizi, because the loaded prefab is used without
                // one.
                qizi = qiziGameObj.AddComponent<CCQizi>();
                qizi.fScale = fScaleQizi;
                qizi.SetQiziTheGameObject(qiziGameObj);
                qizi.iPosition = iMyPos;
                qizi.iOrder = (iMyPos - 1) / 4 + 1;
                qizi.iColor = 1;
                qizi.iArrayIndex = arrayQizi.Count;
                qizi.iSub = 1;
                arrayQizi.Add(qizi);

                qizi.iNaturalOrder = arrayQizi.Count;
                qizi.bMatched = false;
                qizi.fscaleby = 1.0f;
                qizi.bActive = true;
                qizi.RotateQizi(true);
            }
        }
    }

    public void XiPai_Sort()
    {
        // Identity mapping: slot i holds natural tile i. XiPai starts its shuffle from this.
        for (int i = 0; i < TNUM; i++)
        {
            iRandomToNatural[i] = i;
            iNaturalToRandom[i] = i;
        }
    }

   // 从字符串设置棋子布局，sGameChallenge
    public void XiPai_FromStringGame(string strGameChallenge)
    {
        // Expects tab-separated natural indices, one per slot. With fewer than TNUM fields nothing
        // changes, and extra fields are ignored. int.Parse throws on a non-integer field, and a
        // value outside 0..TNUM-1 throws when indexing the arrays.
        string[] astr = strGameChallenge.Split(new string[] { "\t" }, StringSplitOptions.None);
        if (astr.Length >= TNUM)
        {
			for (int i = 0; i < this.TNUM; i++)
            {
                int iNatural = int.Parse(astr[i]);
                SetNaturalIndexFromRandomPosition(i, iNatural);
            }
        }

    }

    public void XiPai()
    {
        int TOTAL = TNUM;
        XiPai_Sort();
        for (int i = 0; i < TOTAL; i++)
        {
            // Fisher–Yates step: Random.Range with ints excludes the maximum, so j lies in [i,
            // TOTAL-1].
            int j = i + UnityEngine.Random.Range(0, TOTAL - i);
            int t = iRandomToNatural[j];
            Debug.LogFormat("i={0},j={1},t={2}", i, j, t);
            iRandomToNatural[j] = iRandomToNatural[i];
            iRandomToNatural[i] = t;

            // Slot i is final after the swap, so its inverse entry is written now. The value moved
            // to j gets its inverse when it settles in a later slot.
            this.iNaturalToRandom[t] = i;
        }
    }
    

    public void SetDemoLayoutForMajiang1()
    {
        if (XNUM == 12)
        {
            // Each row of the table holds a slot index followed by the entries for the two mapping
            // arrays.
            int[,] v = { { 0, 110, 137 }, { 1, 86, 106 }, { 2, 48, 6 }, { 3, 109, 63 }, { 4, 117, 143 }, { 5, 39, 39 }, { 6, 2, 22 }, { 7, 40, 125 }, { 8, 105, 15 }, { 9, 53, 84 }, { 10, 43, 23 }, { 11, 95, 129 }, { 12, 67, 98 }, { 13, 97, 91 }, { 14, 119, 73 }, { 15, 8, 26 }, { 16, 99, 38 }, { 17, 80, 80 }, { 18, 129, 67 }, { 19, 49, 111 }, { 20, 96, 60 }, { 21, 51, 35 }, { 22, 6, 110 }, { 23, 10, 128 }, { 24, 26, 117 }, { 25, 60, 130 }, { 26, 15, 24 }, { 27, 124, 132 }, { 28, 138, 33 }, { 29, 68, 87 }, { 30, 98, 37 }, { 31, 128, 81 }, { 32, 59, 141 }, { 33, 28, 102 }, { 34, 46, 83 }, { 35, 21, 101 }, { 36, 65, 68 }, { 37, 30, 56 }, { 38, 16, 97 }, { 39, 5, 5 }, { 40, 41, 7 }, { 41, 127, 40 }, { 42, 111, 135 }, { 43, 112, 10 }, { 44, 72, 89 }, { 45, 106, 139 }, { 46, 74, 34 }, { 47, 131, 123 }, { 48, 73, 2 }, { 49, 70, 19 }, { 50, 84, 62 }, { 51, 120, 21 }, { 52, 143, 134 }, { 53, 71, 9 }, { 54, 118, 59 }, { 55, 63, 100 }, { 56, 37, 75 }, { 57, 140, 71 }, { 58, 64, 108 }, { 59, 54, 32 }, { 60, 20, 25 }, { 61, 125, 119 }, { 62, 50, 124 }, { 63, 3, 55 }, { 64, 108, 58 }, { 65, 115, 36 }, { 66, 101, 118 }, { 67, 18, 12 }, { 68, 36, 29 }, { 69, 121, 82 }, { 70, 92, 49 }, { 71, 57, 53 }, { 72, 102, 44 }, { 73, 14, 48 }, { 74, 123, 46 }, { 75, 56, 121 }, { 76, 83, 93 }, { 77, 104, 107 }, { 78, 135, 138 }, { 79, 132, 109 }, { 80, 17, 17 }, { 81, 31, 140 }, { 82, 69, 122 }, { 83, 34, 76 }, { 84, 9, 50 }, { 85, 122, 113 }, { 86, 88, 1 }, { 87, 29, 131 }, { 88, 134, 86 }, { 89, 44, 127 }, { 90, 91, 112 }, { 91, 13, 90 }, { 92, 113, 70 }, { 93, 76, 115 }, { 94, 130, 105 }, { 95, 107, 11 }, { 96, 100, 20 }, { 97, 38, 13 }, { 98, 12, 30 }, { 99, 133, 16 }, { 100, 55, 96 }, { 101, 35, 66 }, { 102, 33, 72 }, { 103, 126, 142 }, { 104, 136, 77 }, { 105, 94, 8 }, { 106, 1, 45 }, { 107, 77, 95 }, { 108, 58, 64 }, { 109, 79, 3 }, { 110, 22, 0 }, { 111, 19, 42 }, { 112, 90, 43 }, { 113, 85, 92 }, { 114, 116, 133 }, { 115, 93, 65 }, { 116, 139, 114 }, { 117, 24, 4 }, { 118, 66, 54 }, { 119, 61, 14 }, { 120, 142, 51 }, { 121, 75, 69 }, { 122, 82, 85 }, { 123, 47, 74 }, { 124, 62, 27 }, { 125, 7, 61 }, { 126, 141, 103 }, { 127, 89, 41 }, { 128, 23, 31 }, { 129, 11, 18 }, { 130, 25, 94 }, { 131, 87, 47 }, { 132, 27, 79 }, { 133, 114, 99 }, { 134, 52, 88 }, { 135, 42, 78 }, { 136, 137, 104 }, { 137, 0, 136 }, { 138, 78, 28 }, { 139, 45, 116 }, { 140, 81, 57 }, { 141, 32, 126 }, { 142, 103, 120 }, { 143, 4, 52 } };
			// Writes 144 entries, so this needs TNUM of at least 144. For any XNUM other than 12
			// the arrays are left unchanged.
			for (int i = 0; i < 144; i++)
            {
                iRandomToNatural[i] = v[i, 1];
                iNaturalToRandom[i] = v[i, 2];
            }
        }
    }

   

    public void SetNaturalIndexFromRandomPosition(int iIndexPos, int index)
    {
        // Writes both directions; the arrays stay inverse when every slot is set once in a single
        // pass, as XiPai_FromStringGame does.
        iRandomToNatural[iIndexPos] = index;
        iNaturalToRandom[index] = iIndexPos;
    }

    public int GetRandomPositionIndexFromNatualIndex(int iIndex)
    {
        return iNaturalToRandom[iIndex];
    }

    public int GetNaturalIndexFromRandomPosition(int iIndex)
    {
        return iRandomToNatural[iIndex];
    }

    public CCQizi GetQiziFromPos(int iPos)
    {
        CCQizi qizi = null;
        for (int i = 0; i < arrayQizi.Count; i++)
        {
            qizi = arrayQizi[i];
            // Returns the first active tile at iPos. Removed tiles have iPosition -1 and bActive
            // false, so they never match.
            if (qizi.bActive && qizi.iPosition == iPos && qizi.iPosition >= 1 && qizi.iPosition <= TNUM)
            {
                return qizi;
            }
        }
        return null;
    }

	public void ResetAllQiziRotation()
	{
		CCQizi qizi = null;
		for (int i = 0; i < arrayQizi.Count; i++)
		{
			qizi = arrayQizi [i];
			// Rotation stays on only while neither global MyAnqi flag blocks it and the tile is
			// not selected.
			qizi.RotateQizi (!MyAnqi.bShoudStopRotatingQizi && !qizi.bSelected && !MyAnqi.bWaitingForUserRemvoingAfterHint);
		}
	}

    public void ResetAllQiziActive()
	{
		// Indexes arrayQizi up to TNUM, so at least TNUM tiles must already exist.
		for (int i = 0; i < TNUM; i++) {
			CCQizi qizi = this.arrayQizi [i];
			qizi.gameObjectQizi.SetActive (true);
			qizi.bActive = true;

			qizi.RotateQizi (true);
			qizi.iCXMove = 0;
			qizi.iCYMove = 0;
			qizi.iXMove = 0;
			qizi.iYMove = 0;

			qizi.bSelected = false;
			qizi.bMatched = false;
			qizi.bHinted = false;
			qizi.SetToSelectedColor (false);
			qizi.bShowingOff = true;

			qizi.SetToSelectedColor (false);
		}
		selectedQizi = null;
	}
		
	public void ResetAllQiziHinted()
	{
		for (int i = 0; i < TNUM; i++) {
			CCQizi qizi = this.arrayQizi [i];
			qizi.bHinted = false;
			qizi.SetToSelectedColor (false);
		}
	}
		
	public void ResetQiziPosition()
	{
		for (int i = 0; i < TNUM; i++) {
			CCQizi qizi = this.arrayQizi [i];
			// arrayQizi[i] was created with natural index i, so its 0-based slot comes from
			// iNaturalToRandom and is shifted to a 1-based position. If iNaturalToRandom[0] is
			// 137, tile 0 moves to position 138.
			qizi.iPosition = this.GetRandomPositionIndexFromNatualIndex (i) + 1;
			Vector3 newPos = GetPositionFromiPos (qizi.iPosition);
			qizi.transform.position = newPos;
		}
	}
		
	public void FanChengAnPaiCallBack()
    {
        this.SetAllQiziToBackDirectly();
    }

    public void SetAllQiziToBackDirectly()
    {
        for (int i = 0; i < TNUM; i++)
        {
            CCQizi qizi = arrayQizi[i];
			qizi.SetToBackDirectly ();
        }
    }

    public void FanChengMingPaiOneCard(CCQizi qizi)
    {
       
    }




    public int GetTotalSelectedQizi()
    {
        int iCount = 0;
        // Counts across the first TNUM tiles whether or not they are active, unlike
        // GetSelectedCardCount, which counts only active ones.
        for (int i = 0; i < TNUM; i++)
        {
            CCQizi qizi = arrayQizi[i];
            if (qizi.bSelected)
            {
                iCount++;
            }
        }
        return iCount;
    }

    public void RemoveQizi(CCQizi qizi)
    {
        qizi.bSelected = false;
        qizi.bActive = false;
        qizi.gameObjectQizi.SetActive(false);
        // Position -1 keeps the tile out of GetQiziFromPos and GetQiziFromPosition.
        qizi.iPosition = -1;
    }

    public void ToggleSelectedQizi(CCQizi qizi)
    {
        qizi.bSelected = !qizi.bSelected;
        qizi.SetToSelectedColor(qizi.bSelected);
    }

    public void UnselectAllQizi()
    {
        for (int i = 0; i < TNUM; i++)
        {
            CCQizi qizi = arrayQizi[i];
            if (qizi.bSelected)
            {
                // Goes through ToggleSelectedQizi so the flag and the highlight colour change
                // together.
                ToggleSelectedQizi(qizi);
            }
        }
    }

	public void PlaySound(string strName)
	{
		// The switch defaults to 1, so sound plays until OptionSceneController stores 0 for a zero
		// volume.
		if(Qipan.GetSwitchValue (Switch_Key._iSwitchSound, 1) == 0)
		{
			return;
		}
		
		// The PlayOneShot scale is fixed at 1.0; loudness is set by audio0.volume, which the
		// options slider controls.
		float volumn = 1.0f;
		switch (strName)
		{
		case "switch3.wav":
			audio0.PlayOneShot(soundSwitch3, volumn);
			break;
        case "click2.wav":
			audio0.PlayOneShot(soundClick2, volumn);
			break;
        case "wingame.wav":
			audio0.PlayOneShot(soundWinGame, volumn);
			break;

        case "winpoint.wav":
			audio0.PlayOneShot(soundWinPoint, volumn);
            break;
		case "fanfare.wav":
			audio0.PlayOneShot(soundfanfare, volumn);
			break;
		case "ABC_End_Have_Pair.wav":
			audio0.PlayOneShot(soundABC_End_Have_Pair, volumn);
			break;
		case "bloop5.wav":
			audio0.PlayOneShot(soundbloop5, volumn);
			break;
		case "ding_dong.wav":
			audio0.PlayOneShot(soundding_dong, volumn);
			break;
		case "rangzidanfei.wav":
			audio0.PlayOneShot(soundrangzidanfei, volumn);
			break;
		// Unknown names fall back to the click sound.
		default:
			audio0.PlayOneShot(soundClick2, volumn);
			break;
		}
	}
    
    public CCQizi GetQiziFromPosition(Vector3 p)
    {
        float cx = GetQiziCX();
        float cy = GetQiziCY();
        float cxFace = cx * fScaleQizi;
        float cyFace = cy * fScaleQizi;

        Vector2 posqizi = new Vector2(p.x, p.y);
        for (int i = 0; i < arrayQizi.Count; i++)
        {
            CCQizi qizi = arrayQizi[i];
            if (qizi.bActive && qizi.iPosition >= 1 && qizi.iPosition <= TNUM)
            {
                // Hit area is the scaled tile rectangle centred on its transform, shifted by
                // iCXMove/iCYMove. When rectangles overlap, the first tile in list order wins.
                Rect rt = new Rect(qizi.transform.position.x + (qizi.iCXMove - cxFace / 2), qizi.transform.position.y + qizi.iCYMove - cyFace / 2, cxFace, cyFace);
                if (rt.Contains(posqizi))
                {
                    return qizi;
                }
            }
        }
        return null;
    }

    public CCQizi GetTouchedVisibleQizi()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Needs a 3D collider on the tile; a hit on an object without CCQizi, or on an inactive
        // tile, returns null.
        if (!Physics.Raycast(ray, out hit))
        {
            return null;
        }
        GameObject touchedObject = hit.transform.gameObject;
        CCQizi qizi = touchedObject.GetComponent<CCQizi>();
        if (qizi && qizi.bActive)
        {
            return qizi;
        }
        else
        {
            return null;
        }

    }

    public CCQizi GetOneSelectedQizi()
    {
        for (int i = 0; i < arrayQizi.Count; i++)
        {
            CCQizi qizi = arrayQizi[i];
            if (qizi.bActive && qizi.bSelected)
            {
                return qizi;
            }
        }
        return null;
    }

    public int GetSelectedCardCount()
    {
        int iCount = 0;
        CCQizi qizi = null;
        for (int i = 0; i < arrayQizi.Count; i++)
        {
            qizi = arrayQizi[i];
            if (qizi.bActive && qizi.bSelected)
            {
                iCount++;
            }
        }
        return iCount;
    }

    public static int GetSwitchValue(Switch_Key iTag, int iDefault)
    {
        // Keys are "key" plus the enum member name, so Switch_Key._iSwitchSound is stored under
        // "key_iSwitchSound".
        string skey = "key" + iTag.ToString();
        if (PlayerPrefs.HasKey(skey))
        {
            return PlayerPrefs.GetInt(skey);
        }
        else
        {
            return iDefault;
        }
    }

    public static void SetSwitchValue(Switch_Key iTag, int i)
    {
        string skey = "key" + iTag.ToString();
        PlayerPrefs.SetInt(skey, i);
    }

    public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
    {
        // Searches depth-first, includes inactive children and the root itself, and returns the
        // first object whose name matches.
        Transform[] allTransforms = fromGameObject.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in allTransforms)
        {
            if (t.gameObject.name == withName)
            {
                return t.gameObject;
            }
        }
        return null;
    }



    public int GetCurrentBackgroundIndex()
    {
        return GetSwitchValue(Switch_Key._iSwitchBackgroundIndex, this.iBackgroundDefaultIndex);
    }

    public void OnClickChangeBackgroundColor()
    {
        int iIndex = GetCurrentBackgroundIndex();

        // Cycles through 0..iBackgroundTotalNum-1 and wraps, so 4 goes to 0. The new index is
        // saved before it is applied to every tile.
        iIndex++;
        if (iIndex >= this.iBackgroundTotalNum)
        {
            iIndex = 0;
        }
        SetSwitchValue(Switch_Key._iSwitchBackgroundIndex, iIndex);

        ChangeAllQiziBackground(iIndex);

    }

    public void ChangeAllQiziBackground(int iIndex)
    {
        CCQizi qizi = null;
        for (int i = 0; i < arrayQizi.Count; i++)
        {
            qizi = arrayQizi[i];
            if (qizi != null)
            {
                ChangeOneQiziBackground(qizi, iIndex);
            }
        }
    }

    public void ChangeOneQiziBackground(CCQizi qizi, int iIndex)
    {
        if (qizi != null)
        {
			// The index is an offset from iBackgroundStartIndex into the loaded sprite sheet.
			qizi.qiziBaseSprite.GetComponent<SpriteRenderer>().sprite = spriteArrayQizi [iBackgroundStartIndex + iIndex];
        }
    }
}

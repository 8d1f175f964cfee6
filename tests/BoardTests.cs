/*
 * Checks the board's deal, grid geometry, layouts, selection, removal, turning, background, sound
 * and stored switches, mostly through Qipan's public members, with clicks sent through
 * Scenes.OnInput. Each test starts from the board that StartBoard builds and sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	Qipan q;

	/// <summary>
	/// xUnit makes a new instance for each test, and StartBoard's reset clears PlayerPrefs, so
	/// switches set in one test do not reach the next.
	/// </summary>
	public BoardTests()
	{
		Scenes.StartBoard();
		q = Qipan.instance;
	}

	static string FaceName(CCQizi t) => t.qiziFaceSprite.GetComponent<SpriteRenderer>().sprite.name;
	static string BaseName(CCQizi t) => t.qiziBaseSprite.GetComponent<SpriteRenderer>().sprite.name;
	/// <summary>
	/// Only the face is checked; any colour other than white counts as tinted.
	/// </summary>
	static bool Tinted(CCQizi t) => !t.qiziFaceSprite.GetComponent<SpriteRenderer>().color.Equals(Color.white);

	[Fact]
	public void TheStartedBoardDeals144TilesAtTheShuffledPlacesBetweenToolbarAndBanner()
	{
		Assert.Equal(144, q.arrayQizi.Count);
		int[] places = q.arrayQizi.Select(t => t.iPosition).ToArray();
		// Places run from 1 to 144, each used once.
		Assert.Equal(Enumerable.Range(1, 144), places.OrderBy(p => p));
		Assert.NotEqual(Enumerable.Range(1, 144), places);
		float half = q.GetQipanCY() / 2;
		foreach (CCQizi t in q.arrayQizi)
		{
			// Places are 1-based and the map is 0-based: a tile at index 0 with
			// iNaturalToRandom[0] = 17 sits at place 18.
			Assert.Equal(q.iNaturalToRandom[t.iArrayIndex] + 1, t.iPosition);
			Assert.Equal(q.GetPositionFromiPos(t.iPosition), t.transform.position);
			Bounds b = t.qiziBaseSprite.GetComponent<Renderer>().bounds;
			// Each InRange(v, low, high) pins one edge: the base lies within the board's width,
			// above the toolbar and below the banner.
			Assert.InRange(b.min.x, -q.GetQipanCX() / 2, b.max.x);
			Assert.InRange(b.max.x, b.min.x, q.GetQipanCX() / 2);
			Assert.InRange(b.min.y, -half + q.GetToolBarHeight(), b.max.y);
			Assert.InRange(b.max.y, b.min.y, half - q.GetBannerHeight());
		}
	}

	[Fact]
	public void TheGridFitsAndItsPlacesAndLinesAgree()
	{
		float cx = q.GetQiziCX() * q.fScaleQizi, cy = q.GetQiziCY() * q.fScaleQizi;
		// 640 by 1134 is narrow: the width is filled, less the two margins.
		Assert.Equal(-q.GetQipanCX() / 2 + 2, q.GetBoardLeftLineX(), 3);
		Assert.True(q.GetBoardTopLineY() - q.GetBoardBottomLineY() <= q.GetQipanCY() - q.GetBannerAndToolbarHeight());
		// A tile's world size is its size times fScaleQizi, and its height is 1.4 times its width,
		// to four places.
		Assert.Equal(1.4f, cy / cx, 4);
		Vector3 first = q.GetPositionFromXY(1, 1), last = q.GetPositionFromXY(12, 12);
		Assert.Equal(q.GetBoardLeftLineX(), first.x - cx / 2, 3);
		Assert.Equal(q.GetBoardRightLineX(), last.x + cx / 2, 3);
		Assert.Equal(q.GetBoardTopLineY(), first.y + cy / 2, 3);
		Assert.Equal(q.GetBoardBottomLineY(), last.y - cy / 2, 3);
		// Places fill rows of 12, so place 13 is column 1 of row 2.
		Assert.Equal(new Vector3(1, 2, 0), q.GetXYFromiPosition(13));
		Assert.Equal(13, q.GetiPositionFromXY(1, 2));
		Vector3 p13 = q.GetPositionFromXY(1, 2);
		Assert.Equal(p13, q.GetPositionFromiPos(13));
		Assert.Equal(new Vector3(0, p13.y, p13.z), q.GetCenterPositionForY(2));
	}

	[Fact]
	public void PlaceZeroAndBelowFillRowZeroFromTheRightAndSitOneTileForward()
	{
		// Place 0 and below count leftward along row 0 from column 12: place -1 is column 11.
		Assert.Equal(new Vector3(12, 0, 0), q.GetXYFromiPosition(0));
		Assert.Equal(new Vector3(11, 0, 0), q.GetXYFromiPosition(-1));
		Vector3 p = q.GetPositionFromXY(12, 1);
		Assert.Equal(new Vector3(p.x, p.y, p.z + q.GetQiziCY() * q.fScaleQizi), q.GetPositionFromiPos(0));
	}

	[Fact]
	public void LayoutsAreInversePermutationsAndMoveTheTiles()
	{
		q.XiPai();
		// The shuffle is a permutation, and iNaturalToRandom is its inverse.
		Assert.Equal(Enumerable.Range(0, 144), q.iRandomToNatural.OrderBy(i => i));
		Assert.All(Enumerable.Range(0, 144), i => Assert.Equal(i, q.iNaturalToRandom[q.iRandomToNatural[i]]));
		q.XiPai_Sort();
		Assert.Equal(Enumerable.Range(0, 144), q.iRandomToNatural);
		Assert.Equal(Enumerable.Range(0, 144), q.iNaturalToRandom);
		// A reversed order is its own inverse, so both maps become the reverse: place 0 holds tile
		// 143.
		q.XiPai_FromStringGame(string.Join("\t", Enumerable.Range(0, 144).Reverse()));
		Assert.Equal(Enumerable.Range(0, 144).Reverse(), q.iRandomToNatural);
		Assert.Equal(Enumerable.Range(0, 144).Reverse(), q.iNaturalToRandom);
		q.SetDemoLayoutForMajiang1();
		// The demo layout puts tile 110 first, so after ResetQiziPosition it is at place 1.
		Assert.Equal(110, q.iRandomToNatural[0]);
		Assert.All(Enumerable.Range(0, 144), i => Assert.Equal(i, q.iNaturalToRandom[q.iRandomToNatural[i]]));
		q.ResetQiziPosition();
		Assert.All(q.arrayQizi, t => Assert.Equal(q.GetPositionFromiPos(q.iNaturalToRandom[t.iArrayIndex] + 1), t.transform.position));
		Assert.Same(q.arrayQizi[110], q.GetQiziFromPos(1));
	}

	[Fact]
	public void AShortLayoutStringLeavesTheLayoutAsItWas()
	{
		int[] before = (int[])q.iRandomToNatural.Clone();
		// 143 numbers, one short, so both maps stay as they were.
		q.XiPai_FromStringGame(string.Join("\t", Enumerable.Range(0, 143)));
		Assert.Equal(before, q.iRandomToNatural);
	}

	[Fact]
	public void DealsGiveFourTilesOfEachColourAndOrderWithTheStoredBackground()
	{
		// Background 2 gives base sprite 43 + 2 = 45.
		Qipan.SetSwitchValue(Switch_Key._iSwitchBackgroundIndex, 2);
		foreach (Action deal in new Action[] { q.ZhunbeiKongPai, q.ZhunbeiKongPaiForMM })
		{
			// Each deal starts from an empty list, so the count of 144 is for that deal alone.
			q.arrayQizi = new List<CCQizi>();
			deal();
			Assert.Equal(144, q.arrayQizi.Count);
			// 36 face names with four tiles each make 144.
			Assert.All(q.arrayQizi.GroupBy(t => App.arrayMahjongName[(t.iColor - 1) * 9 + t.iOrder - 1]), g => Assert.Equal(4, g.Count()));
			Assert.All(q.arrayQizi, t => Assert.Equal(App.arrayMahjongName[(t.iColor - 1) * 9 + t.iOrder - 1], FaceName(t)));
			Assert.All(q.arrayQizi, t => Assert.Equal("abctile-ipadhd_45", BaseName(t)));
		}
		q.arrayQizi = new List<CCQizi>();
		q.ZhunbeiKongPaiForFlag();
		Assert.Equal(q.TNUM, q.arrayQizi.Count);
		Assert.All(q.arrayQizi, t => Assert.Equal("Bam_1(Clone)", t.gameObject.name));
		Assert.All(q.arrayQizi.GroupBy(t => t.iOrder), g => Assert.Equal(4, g.Count()));
	}

	[Fact]
	public void AClickSelectsATileAndASecondUnselectsItButNotBesideTheTiles()
	{
		CCQizi t = q.GetQiziFromPos(30), u = q.GetQiziFromPos(100);
		Assert.Same(t, q.GetQiziFromPosition(q.GetPositionFromiPos(30)));
		// The camera's Update plays click2 and selects and tints the tile hit.
		Assert.Contains("sound: click2", Play.Printed(() => Scenes.OnInput(Play.ClickAt(t.transform.position))));
		Assert.True(t.bSelected && Tinted(t));
		Assert.Same(t, q.GetOneSelectedQizi());
		Scenes.OnInput(Play.ClickAt(u.transform.position));
		Assert.Equal(2, q.GetSelectedCardCount());
		Assert.Equal(2, q.GetTotalSelectedQizi());
		// A second click on the same tile unselects it and clears the tint.
		Scenes.OnInput(Play.ClickAt(t.transform.position));
		Assert.False(t.bSelected || Tinted(t));
		// The toolbar, below the tiles.
		Assert.DoesNotContain("sound", Play.Printed(() => Scenes.OnInput("click 320 20")));
		// The toolbar click plays nothing and u stays selected.
		Assert.Equal(1, q.GetSelectedCardCount());
		q.UnselectAllQizi();
		Assert.Null(q.GetOneSelectedQizi());
		Assert.False(Tinted(u));
	}

	[Fact]
	public void ARemovedTileIsOutOfTheLookupsUntilAllAreResetActive()
	{
		CCQizi t = q.GetQiziFromPos(30), u = q.GetQiziFromPos(31);
		Vector3 p = t.transform.position;
		q.ToggleSelectedQizi(u);
		// The removed tile drops out of both lookups, and a click at its place meets no tile.
		q.RemoveQizi(t);
		Assert.Null(q.GetQiziFromPos(30));
		Assert.Null(q.GetQiziFromPosition(p));
		Assert.DoesNotContain("sound", Play.Printed(() => Scenes.OnInput(Play.ClickAt(p))));
		// Resetting brings t back and also clears u's selection and tint.
		q.ResetAllQiziActive();
		Assert.True(t.bActive && t.gameObject.activeSelf);
		Assert.False(u.bSelected || Tinted(u));
	}

	[Fact]
	public void HintsClearAndSelectedOrFlaggedTilesStopTurning()
	{
		CCQizi t = q.GetQiziFromPos(30), u = q.GetQiziFromPos(31);
		t.bHinted = true;
		t.SetToSelectedColor(true);
		// Resetting hints clears both the flag and the tint.
		q.ResetAllQiziHinted();
		Assert.False(t.bHinted || Tinted(t));

		q.ToggleSelectedQizi(t);
		q.ResetAllQiziRotation();
		float tAngle = t.transform.rotation.eulerAngles.y, uAngle = u.transform.rotation.eulerAngles.y;
		EngineHost.Frame();
		Assert.Equal(tAngle, t.transform.rotation.eulerAngles.y);
		// The selected tile keeps its angle, while the unselected one turns one degree in the
		// frame.
		Assert.NotEqual(uAngle, u.transform.rotation.eulerAngles.y);

		MyAnqi.bShoudStopRotatingQizi = true;
		q.ResetAllQiziRotation();
		// Set back by hand, since a static flag outlives this test instance.
		MyAnqi.bShoudStopRotatingQizi = false;
		uAngle = u.transform.rotation.eulerAngles.y;
		EngineHost.Frame();
		// With the flag set during the reset, even the unselected tile stops.
		Assert.Equal(uAngle, u.transform.rotation.eulerAngles.y);
	}

	[Fact]
	public void TurningTheTilesOverShowsEveryBack()
	{
		q.FanChengAnPaiCallBack();
		Assert.All(q.arrayQizi, t => Assert.False(t.qiziFaceSprite.activeSelf));
		// The top row of the screen text becomes twelve "## " cells.
		Assert.Equal(string.Concat(Enumerable.Repeat("## ", 12)), Scenes.ScreenText().Split('\n')[0]);
	}

	[Fact]
	public void TheBackgroundStepsThroughFiveAndWrapsToTheFirst()
	{
		for (int i = 1; i <= 5; i++)
		{
			Scenes.OnInput("background");
			// From index 0, five presses give 1, 2, 3, 4 and then 0, with bases 44 to 47 and then
			// 43.
			Assert.Equal(i % 5, q.GetCurrentBackgroundIndex());
			Assert.All(q.arrayQizi, t => Assert.Equal("abctile-ipadhd_" + (43 + i % 5), BaseName(t)));
		}
	}

	[Fact]
	public void SoundsPlayByNameWithClickForTheUnknownAndNoneWhenSwitchedOff()
	{
		Assert.Equal("sound: fanfare at volume 1", Play.Printed(() => q.PlaySound("fanfare.wav")).Trim());
		// An unknown name falls back to click2.
		Assert.Equal("sound: click2 at volume 1", Play.Printed(() => q.PlaySound("nothing.wav")).Trim());
		Qipan.SetSwitchValue(Switch_Key._iSwitchSound, 0);
		// With the sound switch at 0, nothing is printed.
		Assert.Equal("", Play.Printed(() => q.PlaySound("fanfare.wav")));
	}

	[Fact]
	public void SwitchesAreStoredUnderTheirKeyAndChildrenFoundByName()
	{
		// With no stored key, the given default of 7 comes back.
		Assert.Equal(7, Qipan.GetSwitchValue(Switch_Key._iSwitchGuestUser, 7));
		Qipan.SetSwitchValue(Switch_Key._iSwitchGuestUser, 1);
		// The key is "key" followed by the enum member's name.
		Assert.Equal(1, PlayerPrefs.GetInt("key_iSwitchGuestUser"));
		Assert.Equal(1, Qipan.GetSwitchValue(Switch_Key._iSwitchGuestUser, 7));
		CCQizi t = q.arrayQizi[0];
		t.SetToBackDirectly();
		// The face is found by name even after SetToBackDirectly has made it inactive; an unknown
		// name gives null.
		Assert.Same(t.qiziFaceSprite, Qipan.getChildGameObject(t.gameObject, "face"));
		Assert.Null(Qipan.getChildGameObject(t.gameObject, "none"));
	}
}

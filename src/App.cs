/// <summary>
/// The board's size and the face names in the tile sheet MajiangTiles2D/abctile-ipadhd.
/// </summary>
public class App
{
	// 12 by 12 places hold the 144-tile deal, and the demo layout needs 12 columns.
	public const int XNUM0 = 12;
	public const int YNUM0 = 12;

	// Four colours of nine orders: colour c, order o is at (c - 1) * 9 + o - 1.
	public static string[] arrayMahjongName = {
		"A1", "A2", "A3", "A4", "A5", "A6", "A7", "A8", "A9",
		"B1", "B2", "B3", "B4", "B5", "B6", "B7", "B8", "B9",
		"C1", "C2", "C3", "C4", "C5", "C6", "C7", "C8", "C9",
		"D1", "D2", "D3", "D4", "D5", "D6", "D7", "D8", "D9",
	};
}

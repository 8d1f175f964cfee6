/// <summary>
/// The game's flags that stop every tile turning.
/// </summary>
public class MyAnqi
{
	public static bool bShoudStopRotatingQizi = false;
	public static bool bWaitingForUserRemvoingAfterHint = false;
}

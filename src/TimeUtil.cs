
/// <summary>
/// Formats seconds as zero-padded clock text: 3725 gives "01:02:05" with hours, "62:05" without.
/// </summary>
public class TimeUtil
{
	// "hh:mm:ss" with hours, else "mm:ss".
	public static string FormatSecondToString(int seconds, bool showHour)
	{
		if(showHour)
			return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
		return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
	}
}

// Stand-in for the PlaytestCloud SDK: playtest event tracking, which is not available here; events are dropped.
using System.Collections.Generic;

public static class PlaytestCloud
{
	public static void TrackEvent(Dictionary<string, string> parameters)
	{
	}
}

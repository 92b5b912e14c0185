/*
 * Holds a rewarded zone id constant and a static ad sequence that yields no elements.
 */
using System.Collections;

public class SWMDAds
{
	private const string RewardedZoneId = "rewardedVideo";

    public static IEnumerable AdSequence() {
        yield break;
    }
}

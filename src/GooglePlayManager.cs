using UnityEngine;
using UnityEngine.SocialPlatforms;


/// <summary>
/// Google Play leaderboard and achievement ids.
/// </summary>
public static class GooglePlayManager
{
	#region Constants

	//pass your google leaderboard id here

	public const string  LeaderBoardID = "YOUR_LEADERBOARD_ID";

    //pass your achievement IDs and the amount of times
	//needed to be unlocked in this order

	public static readonly string[][] Achievements =
	{
        new string[]{ "YOUR_ACHIEVEMENT_ID_1", "25" },
        new string[]{ "YOUR_ACHIEVEMENT_ID_2", "50" },
        new string[]{ "YOUR_ACHIEVEMENT_ID_3", "100" },
        new string[]{ "YOUR_ACHIEVEMENT_ID_4", "150" },
        new string[]{ "YOUR_ACHIEVEMENT_ID_5", "300" }
    };

	#endregion
}

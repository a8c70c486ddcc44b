// Stand-in for the game services behind UnityEngine.Social (sign-in, leaderboard, achievements): it
// signs the local user in at once, keeps the best score per leaderboard and the progress per
// achievement in memory, and prints them when their screens are shown. Not a real service.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; private set; } = new LocalUser();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!scores.TryGetValue(board, out long best) || score > best)
			{
				scores[board] = score;
			}
			callback(true);
		}

		public static void ReportProgress(string achievement, double percent, Action<bool> callback)
		{
			if (!progress.TryGetValue(achievement, out double done) || percent > done)
			{
				progress[achievement] = percent;
			}
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboard: " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores)));
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Achievements: " + (progress.Count == 0 ? "no progress" : string.Join(", ", progress)));
		}

		internal static void Reset()
		{
			localUser = new LocalUser();
			scores.Clear();
			progress.Clear();
		}
	}
}

/*
 * Plays a level through Play until the player dies and checks what the death reports. A ranked run
 * saves the high score, shows it as a new record and posts leaderboard and achievement progress; a
 * sandbox run reports nothing.
 */
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	[Fact]
	public void RankedDeathReportsScoreAndAchievementsAndSavesTheHighScore()
	{
		var gm = Play.Level();
		gm.enemiesSlain = 30;
		Play.Die(gm);

		float best = PlayerPrefs.GetFloat("Highscore");
		Assert.True(best > 0);
		Assert.EndsWith("Final Score: " + best + "\nHigh Score: " + best + " (NEW RECORD)", Play.Text("Stats_Text"));
		// The leaderboard receives the high score times 100 as a whole number.
		Assert.Equal((long)(best * 100), Social.scores[GooglePlayManager.LeaderBoardID]);
		// The expected progress for each listed achievement, in order, after 30 kills, compared to
		// 3 decimal places.
		double[] expected = { 100, 60, 30, 20, 10 };
		for (int i = 0; i < expected.Length; i++)
		{
			Assert.Equal(expected[i], Social.progress[GooglePlayManager.Achievements[i][0]], 3);
		}
	}

	[Fact]
	public void SandboxDeathReportsNothingAndKeepsTheHighScore()
	{
		var gm = Play.Level(sandbox: true);
		PlayerPrefs.SetFloat("Highscore", 1);
		Play.Die(gm);

		Assert.EndsWith("(NOT RANKED)", Play.Text("Stats_Text"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("Highscore"));
		Assert.Empty(Social.scores);
		Assert.Empty(Social.progress);
	}
}

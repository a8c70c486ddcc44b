using UnityEngine;
using Xunit;

// The engine stand-in is one shared world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HighScoreTests
{
	[Fact]
	public void CheckHighScoreSavesAndAnswersTrueOnlyAboveTheSavedScore()
	{
		Engine.Reset(1);
		var gm = new GameObject("GameManager").AddComponent<GameManager>();

		Assert.True(gm.checkHighScore(500));
		Assert.False(gm.checkHighScore(500));
		Assert.False(gm.checkHighScore(400));
		Assert.Equal(500f, PlayerPrefs.GetFloat("Highscore"));
	}
}

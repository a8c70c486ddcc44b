using UnityEngine;

// Script for the game services.
// This script signs the player in and opens the leaderboard and achievements screens.
public class SocialServices : MonoBehaviour
{
	// The instance the menu buttons call.
	public static SocialServices instance;

	// Upon the gameObject's initialization.
	void Start()
	{
		instance = this;

		// Sign the local user in so runs can be reported.
		Social.localUser.Authenticate(success =>
		{
			Debug.Log("Sign in: " + success);
		});
	}

	public void OnShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public void OnShowAchievements()
	{
		Social.ShowAchievementsUI();
	}
}

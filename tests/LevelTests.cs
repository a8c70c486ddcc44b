/*
 * Drives a whole level through Play and Host, each test starting a fresh run with seed 1. Each
 * test checks one rule of play by what the screen, animators, last sound and GameManager counters
 * show. Waits are in simulated seconds, and Play.Until polls one Host.Step at a time, so the tests
 * rely on the seeded spawn order and the fixed timings.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Runs with seed 1: robots come through the east, south, north, north, south, east and south doors.
public class LevelTests
{
	[Fact]
	public void AWaveSpawnsItsRobotsAtTheDoorsCompletesAndTheNextIsHarder()
	{
		var gm = Play.Level();
		// Outside sandbox the spawn-all click fails and returns false; three seconds in, the first
		// wave banner is up.
		Assert.False(Host.Click("SpawnAll_Button"));
		Host.Wait(3);
		Assert.Equal("- Wave 1 -", Play.Text("Wave"));

		// Each robot is killed where it comes in.
		var doors = new[] { gm.northSpawn, gm.southSpawn, gm.eastSpawn, gm.westSpawn };
		int spawned = 0;
		bool complete = false;
		// Polls for up to 40 seconds. Each living robot must stand on some door's x and z, though
		// its height may differ, and is killed where it stands, so the count is the wave size. The
		// Complete flag may be set only briefly, so it is ORed across polls.
		Assert.True(Play.Until(() =>
		{
			foreach (var bot in Play.Enemies().Where(e => e.health > 0))
			{
				Assert.Contains(doors, d => (d.position - bot.transform.position).x == 0 && (d.position - bot.transform.position).z == 0);
				bot.subtractHealth(100);
				spawned++;
			}
			complete |= Play.Anim("Complete").GetBool("Play");
			return gm.wave == 2;
		}, 40));
		Assert.Equal(7, spawned);
		Assert.True(complete);
		Assert.Equal("H 105", Play.Text("Health"));
		Assert.Equal(2.9f, gm.spawnRate, 3);
		Assert.Equal("- Wave 2 Begin -", Play.Text("Wave"));
	}

	[Fact]
	public void EveryThirdWaveOneBossComesFromTheNorthHitsForTenAndSparksAtHalfHealth()
	{
		var gm = Play.Level();
		// Setting the wave to 3 directly makes the next spawn a boss wave. After 15 seconds the
		// only robot is a Z_Bot clone on the z = 0 line at positive x.
		gm.wave = 3;
		Host.Wait(15);
		var boss = Assert.Single(Play.Enemies());
		Assert.Equal("Z_Bot(Clone)", boss.gameObject.name);
		Assert.Equal(0, boss.transform.position.z);
		Assert.True(boss.transform.position.x > 0);

		// The boss's first hit takes the player from 100 to 90.
		Assert.True(Play.Until(() => Play.Player.health < 100, 20));
		Assert.Equal(90, Play.Player.health);
		// 309 damage adds no child, and the 310th point adds a Sparks child. The further 310 then
		// ends the wave with the score at 550, so sparks appear once 310 of the 620 total has been
		// taken.
		boss.subtractHealth(309);
		Assert.Equal(0, boss.transform.childCount);
		boss.subtractHealth(1);
		Assert.Equal("Sparks(Clone)", boss.transform.GetChild(0).gameObject.name);
		boss.subtractHealth(310);
		Assert.Equal(550, gm.score);
		Assert.True(Play.Until(() => gm.wave == 4, 10));
	}

	[Fact]
	public void PistolFiresOncePerPressRifleWhileHeldAndEmptyGunsDryFire()
	{
		var gm = Play.Level();
		Play.Hold("Fire_Button", 0.5f);
		// A half-second hold of the pistol fires once, leaving 9 of 10.
		Assert.Equal(1, gm.bulletsFired);
		Assert.Equal("9 / 10", Play.Text("Ammo"));

		Host.Click("Switch_Button");
		Play.Hold("Fire_Button", 0.5f);
		// The rifle keeps firing while held, 6 to 8 shots in half a second. The pistol shot also
		// counts in bulletsFired, so rifle ammo is 31 minus the total: 7 fired leaves 24 / 30.
		Assert.InRange(gm.bulletsFired, 6, 8);
		Assert.Equal(31 - gm.bulletsFired + " / 30", Play.Text("Ammo"));

		// Three more seconds empty the rifle, and 30 rifle shots plus the one pistol shot make 31.
		// Further pulls play the dry-fire sound and set the Reload flag.
		Play.Hold("Fire_Button", 3);
		Assert.Equal(31, gm.bulletsFired);
		Assert.Equal("0 / 30", Play.Text("Ammo"));
		Assert.Equal("dryFireSound", Play.Sound());
		Assert.True(Play.Anim("Reload").GetBool("Reload"));
	}

	[Fact]
	public void BulletsHitRobotsForTwentyFiveOrFifteen()
	{
		var gm = Play.Level();
		// The robot past x = 10 is the only target. A pistol tap there is expected to take it from
		// 63 to 38 within a second.
		Assert.True(Play.Until(() => Play.Enemies().Any(e => e.transform.position.x > 10), 20));
		var bot = Play.Enemies().Single(e => e.transform.position.x > 10);
		Play.Hold("Fire_Button");
		Host.Wait(1);
		Assert.Equal(63 - 25, bot.health);

		// On the rifle, fire is held only until the second bullet overall leaves, so exactly one
		// rifle shot is fired. It hits for 15, and damageGiven sums 25 + 15 = 40.
		Host.Click("Switch_Button");
		Host.Press("Fire_Button");
		Play.Until(() => gm.bulletsFired == 2, 1);
		Host.Release("Fire_Button");
		Host.Wait(1);
		Assert.Equal(63 - 25 - 15, bot.health);
		Assert.Equal(40, gm.damageGiven);
	}

	[Fact]
	public void ReloadRefillsAfterItsTimeRefusesAFullGunAndSwitchingCancelsIt()
	{
		var gm = Play.Level();
		// A full gun refuses to reload with an error sound, and the label stays RELOAD.
		Host.Click("Reload_Button");
		Assert.Equal("errorReloadSound", Play.Sound());
		Assert.Equal("RELOAD", Play.Text("Reload"));

		// After one shot, the ammo still reads 9 at 2 seconds and is refilled by 2.6, when the
		// label resets. The reload therefore takes between 2 and 2.6 seconds.
		Play.Hold("Fire_Button");
		Host.Click("Reload_Button");
		Assert.Equal("RELOADING...", Play.Text("Reload"));
		Host.Wait(2);
		Assert.Equal("9 / 10", Play.Text("Ammo"));
		Host.Wait(0.6f);
		Assert.Equal("10 / 10", Play.Text("Ammo"));
		Assert.Equal("RELOAD", Play.Text("Reload"));

		// Switching guns half a second into a reload resets the label. Switching back later shows
		// the pistol still at 9, and only the finished reload counts in timesReloaded.
		Play.Hold("Fire_Button");
		Host.Click("Reload_Button");
		Host.Wait(0.5f);
		Host.Click("Switch_Button");
		Assert.Equal("RELOAD", Play.Text("Reload"));
		Host.Wait(3);
		Host.Click("Switch_Button");
		Assert.Equal("9 / 10", Play.Text("Ammo"));
		Assert.Equal(1, gm.timesReloaded);
	}

	[Fact]
	public void DirectionButtonsSetTheFacingTurnTheCharacterAndCountTurns()
	{
		var gm = Play.Level();
		var body = GameObject.Find("Character").transform;
		// Pressing S sets the facing at once; a second's hold turns the body to a yaw between 265
		// and 266 degrees.
		Host.Press("S_Button");
		Assert.Equal("S", gm.charLookDirection);
		Host.Wait(1);
		Host.Release("S_Button");
		Assert.InRange(body.eulerAngles.y, 265, 266);

		// West turns left for as long as it is held.
		Play.Hold("W_Button", 0.5f);
		Assert.Equal("W", gm.charLookDirection);
		Assert.InRange(body.eulerAngles.y, 200, 230);
		// Each direction press counts as one turn, so S then W makes 2.
		Assert.Equal(2, gm.turnsMade);
	}

	[Fact]
	public void ARobotInASideZoneLightsTheMarkerForTheFacingUntilItLeaves()
	{
		var gm = Play.Level();
		Animator right = Play.Anim("Right_Alert"), left = Play.Anim("Left_Alert"), down = Play.Anim("Down_Alert");
		// The first robot comes in on the east: the right when facing north, the left facing south.
		Assert.True(Play.Until(() => right.GetBool("On"), 10));
		Assert.False(left.GetBool("On") || down.GetBool("On"));
		// Facing south for a second moves the east robot's alert from the right marker to the left
		// one.
		Play.Hold("S_Button", 1);
		Assert.True(left.GetBool("On"));
		Assert.False(right.GetBool("On"));

		// Killed, it leaves the zone and the marker goes dark.
		Play.Enemies()[0].subtractHealth(100);
		// A tenth of a second after the kill, the east zone flag has cleared.
		Host.Wait(0.1f);
		Assert.False(gm.enemyOnE);
		Assert.False(left.GetBool("On"));

		// Two robots in the west zone are on the right; one killed, it stays lit and pings no more.
		Func<EnemyControl, bool> inWest = e => e.transform.position.z > 2 && e.transform.position.z < 19;
		Assert.True(Play.Until(() => Play.Enemies().Count(inWest) == 2, 20));
		Play.Enemies().First(inWest).subtractHealth(100);
		Host.Wait(0.1f);
		Assert.True(gm.enemyOnW && right.GetBool("On"));
		Assert.Equal("robotDieSound1", Play.Sound());
	}

	[Fact]
	public void RobotsInTheCircleHitThePlayerAndKilledRobotsScoreAndExplode()
	{
		var gm = Play.Level();
		var player = Play.Player;
		// At 63 health, one hit shows H 60, so a hit is 3, and the health light goes to state 1.
		// From 33, a further hit raises it to state 2.
		player.health = 63;
		Assert.True(Play.Until(() => player.health < 63, 30));
		Assert.Equal("H 60", Play.Text("Health"));
		Assert.Equal(1, Play.Anim("Health_Light").GetInteger("State"));
		player.health = 33;
		Assert.True(Play.Until(() => player.health < 33, 3));
		Assert.Equal(2, Play.Anim("Health_Light").GetInteger("State"));

		// A robot attacking the player is killed outright for 220 points and one slain. It is gone
		// within 3.6 seconds, leaving a Death_Explosion clone that disappears 3 seconds later.
		var bot = Play.Enemies().First(e => e.GetComponent<Animator>().GetBool("Attack"));
		bot.subtractHealth(bot.health);
		Assert.Equal(220, gm.score);
		Assert.Equal(1, gm.enemiesSlain);
		Host.Wait(3.6f);
		Assert.DoesNotContain(bot, Play.Enemies());
		Assert.NotNull(GameObject.Find("Death_Explosion(Clone)"));
		Host.Wait(3);
		Assert.Null(GameObject.Find("Death_Explosion(Clone)"));
	}

	[Fact]
	public void EachKillAddsToTheComboWhichDrainsBackToOne()
	{
		var gm = Play.Level();
		// Both robots are killed on the same step, so both kills fall in one combo. The combo
		// rises from x1.0 by 0.1 per kill with 9 seconds on the timer, and the second kill is
		// worth 240 to the first's 220.
		Assert.True(Play.Until(() => Play.Enemies().Length == 2, 15));
		Host.Wait(Host.Step);
		foreach (var bot in Play.Enemies())
		{
			bot.subtractHealth(100);
		}
		Host.Wait(Host.Step);
		Assert.Equal("Combo x1.2", Play.Text("Combo_Score"));
		Assert.Equal("00:09", Play.Text("Combo_Timer"));
		Assert.Equal(220 + 240, gm.score);

		// Above 7 seconds the timer drains twice as fast.
		Host.Wait(1.5f);
		Assert.InRange(gm.comboTime, 6.9f, 7.05f);
		// Seven more seconds run the timer out: the combo returns to x1.0 while highestCombo keeps
		// 1.2.
		Host.Wait(7);
		Assert.Equal("Combo x1.0", Play.Text("Combo_Score"));
		Assert.Equal(1.2f, gm.highestCombo, 3);
	}

	[Fact]
	public void DeathShowsGameOverAndTypesTheStatsWithTheSavedHighScore()
	{
		var gm = Play.Level();
		// A stored 99999 is above this run's 110, so the stats show it with no record note.
		PlayerPrefs.SetFloat("Highscore", 99999);
		Play.Player.health = 3;
		Assert.True(Play.Until(() => Play.Player.charDead, 30));
		// On death the overlay holds only the pause button and GAME OVER, and every robot's
		// Walk_Style drops to 0.
		Assert.StartsWith("Overlay_GUI\n  [Pause_Button]\n  Game_Over: GAME OVER\nBanner", Host.Show());
		Assert.All(Play.Enemies(), e => Assert.Equal(0, e.GetComponent<Animator>().GetInteger("Walk_Style")));

		// The stats are typed out after a pause.
		Host.Wait(4);
		// Nothing is typed at 4 seconds; 30 more seconds are enough for the whole text.
		Assert.Equal("", Play.Text("Stats_Text"));
		Host.Wait(30);
		Assert.StartsWith("Enemies Slain: 0\nHighest Combo: x1.0 x100", Play.Text("Stats_Text"));
		Assert.EndsWith("\n\nFinal Score: 110\nHigh Score: 99999", Play.Text("Stats_Text"));
	}

	[Fact]
	public void PauseFreezesThePlayerAndRobotsAndResumeFreesThem()
	{
		var gm = Play.Level();
		// The robot gets a tenth of a second to move before the pause so that its z can be
		// compared.
		Assert.True(Play.Until(() => gm.enemiesAlive > 0, 10));
		Host.Wait(0.1f);
		var bot = Play.Enemies()[0].transform;
		Host.Click("Pause_Button");
		Assert.Contains("MainMenu_GUI\n  Note_Text: PAUSED", Host.Show());
		float z = bot.position.z;
		Host.Wait(2);
		Assert.Equal(z, bot.position.z);
		Assert.False(Play.Player.GetComponent<Animator>().enabled);
		// While paused, the fire button cannot be pressed. After resuming, one second moves the
		// robot more than one unit.
		Assert.False(Host.Press("Fire_Button"));

		Host.Click("Resume_Button");
		Host.Wait(1);
		Assert.True(bot.position.z > z + 1);
		Assert.True(Play.Player.GetComponent<Animator>().enabled);
	}

	[Fact]
	public void RestartLaysTheLevelAgainAndPausedWhenDeadAsksToQuitToTheMenu()
	{
		var gm = Play.Level();
		Host.Wait(5);
		Host.Click("Pause_Button");
		Host.Click("Restart_Button");
		// Restart builds a new GameManager and clears the robots.
		var again = GameObject.Find("GameManager").GetComponent<GameManager>();
		Assert.NotSame(gm, again);
		Assert.Empty(Play.Enemies());
		Assert.StartsWith("Game_GUI", Host.Show());

		Play.Player.health = 3;
		Assert.True(Play.Until(() => Play.Player.charDead, 30));
		// After death, pause shows a quit prompt in place of GAME OVER, and resume brings GAME
		// OVER back. The menu button and its confirm load MainMenu.
		Host.Click("Pause_Button");
		Assert.Equal("Quit back to the main menu?", Play.Text("Note_Text"));
		Assert.DoesNotContain("Game_Over", Host.Show());
		Host.Click("Resume_Button");
		Assert.Contains("Game_Over", Host.Show());
		Host.Click("Pause_Button");
		Host.Click("MainMenu_Button");
		Host.Click("Notification_Confirm");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void SandboxGivesTenfoldHealthInfiniteAmmoAFasterRifleAndSpawnAll()
	{
		var gm = Play.Level(sandbox: true);
		// Sandbox shows 1000 health, ten times the normal 100, and infinite ammo.
		Assert.Equal("H 1000", Play.Text("Health"));
		Assert.Equal("inf / inf", Play.Text("Ammo"));
		Host.Click("Switch_Button");
		Play.Hold("Fire_Button", 0.5f);
		// The sandbox rifle fires 12 to 14 shots in half a second, about twice the ranked 6 to 8,
		// and its magazine stays at 30.
		Assert.InRange(gm.bulletsFired, 12, 14);
		Assert.Equal(30, gm.ammoCurrentRifle);

		Host.Wait(2.5f);
		// Clicked 2.5 seconds later, spawn-all succeeds and puts 7 robots on the field at once.
		Assert.True(Host.Click("SpawnAll_Button"));
		Assert.Equal(7, Play.Enemies().Length);
	}
}

/*
 * Checks the main menu scene that Host.Start(1) loads. The tests cover the background robots and
 * light moving, each screen opening and going back, and sandbox start asking for confirmation.
 * They also cover Quit ending the run, an unknown button name being reported, and options saved on
 * the menu being read back by the level and the menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	[Fact]
	public void RobotsWalkAndAreReplacedTheLightMovesAndTheBannerShows()
	{
		Host.Start(1);
		var bot = GameObject.Find("Menu_X_Bot (1)");
		float x = bot.transform.position.x;
		float light = GameObject.Find("Pointlight").transform.position.x;
		Host.Wait(1);
		// In one second the first menu robot walks more than 1.5 units toward lower x, and the
		// point light moves.
		Assert.True(bot.transform.position.x < x - 1.5f);
		Assert.NotEqual(light, GameObject.Find("Pointlight").transform.position.x);
		Assert.Contains("Banner: shown", Host.Show());

		// Each robot walks into a kill box; a new one takes its place, walking in from a spawn point.
		Host.Wait(9);
		var bots = GameObject.Find("Bots").transform;
		// After ten seconds the Bots parent holds five children, with replacement clones at
		// indexes 1 to 4, each carrying MenuSpawnControl.
		Assert.Equal(5, bots.childCount);
		var clones = Enumerable.Range(1, 4).Select(bots.GetChild).ToList();
		Assert.All(clones, c => Assert.Equal("Menu_X_Bot(Clone)", c.gameObject.name));
		Assert.All(clones, c => Assert.NotNull(c.GetComponent<MenuSpawnControl>()));
		var clone = clones[0];
		float z = clone.position.z;
		x = clone.position.x;
		Host.Wait(1);
		// A clone walks in along x at about 2 units a second while its z stays fixed.
		Assert.Equal(2, System.Math.Abs(clone.position.x - x), 1);
		Assert.Equal(z, clone.position.z, 3);
	}

	[Fact]
	public void ScreensOpenAndGoBackAndStartEntersTheLevel()
	{
		Host.Start(1);
		Host.Click("Instructions_Button");
		Assert.StartsWith("Instructions_GUI", Host.Show());
		Host.Click("Instructions_Back");
		Host.Click("Options_Button");
		Assert.StartsWith("Options_GUI", Host.Show());
		Host.Click("Options_Back");
		Assert.StartsWith("MainMenu_GUI", Host.Show());
		// Without sandbox, the Start click succeeds and goes straight to the Level scene and the
		// game screen.
		Assert.True(Host.Click("Start_Button"));
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
		Assert.StartsWith("Game_GUI", Host.Show());
	}

	[Fact]
	public void SandboxStartAsksFirstAndItsConfirmEntersTheLevel()
	{
		Host.Start(1);
		Host.Click("Options_Button");
		Host.Toggle("Sandbox_Toggle");
		Host.Click("Options_Back");
		Host.Click("Start_Button");
		// With sandbox on, Start first opens a notification. Back returns to the menu, and Confirm
		// loads the level.
		Assert.StartsWith("Notification_GUI", Host.Show());
		Host.Click("Notification_Back");
		Assert.StartsWith("MainMenu_GUI", Host.Show());
		Host.Click("Start_Button");
		Host.Click("Notification_Confirm");
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void QuitEndsTheRunAndAnUnknownNameIsSaid()
	{
		Host.Start(1);
		var output = new StringWriter();
		Host.Run(new StringReader("click Nope\nclick Quit_Button\nshow\n"), output);

		Assert.True(Engine.quit);
		// Only the unknown name writes to the output; the show after Quit adds nothing.
		Assert.Equal("Nope is not on the screen\n", output.ToString());
	}

	[Fact]
	public void OptionsAreShownSavedAndReadBackByTheMenuAndTheLevel()
	{
		Host.Start(1);
		Host.Click("Options_Button");
		Host.Slide("Audio_Slider", 40);
		Host.Slide("Turn_Slider", 5);
		Host.Toggle("Sandbox_Toggle");
		Assert.Equal("40%", Play.Text("Audio_Percent"));
		Assert.Equal("5", Play.Text("Turn_Percent"));
		// An audio setting of 40 shows 40% and sets the menu audio volume to 0.4, while the turn
		// value is shown as is.
		Assert.Equal(0.4f, GameObject.Find("Audio Source").GetComponent<AudioSource>().volume, 3);

		Host.Click("Options_Back");
		Host.Click("Start_Button");
		Host.Click("Notification_Confirm");
		var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		// The level reads the turn speed, sandbox and music volume that the menu saved.
		Assert.Equal(5, gm.turnSpeed);
		Assert.True(gm.sandBox);
		Assert.Equal(0.4f, GameObject.Find("Music Source").GetComponent<AudioSource>().volume, 3);

		Host.Click("Pause_Button");
		Host.Click("MainMenu_Button");
		Host.Click("Notification_Confirm");
		Host.Click("Options_Button");
		// Back on the menu, the options screen shows the same saved values.
		Assert.Contains("[Audio_Slider] 40\n  Audio_Percent: 40%\n  [Turn_Slider] 5\n  Turn_Percent: 5\n  [Sandbox_Toggle] on", Host.Show());
	}
}

// The host program: does Unity's part for the game and no more. It lays the MainMenu and Level
// scenes in code, with the scripts attached and their inspector fields set, runs the frames, moves
// walking robots as their walk clips would, and turns typed commands into touches and clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AdkCustomFeed.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps two pieces of state for all its methods: the click table, which the scene builders fill
/// and the commands read, and the laid flag, which makes Frame run one more frame after a scene
/// swap. Start must run before Run or any command, since the commands look objects up in the laid
/// scene.
/// </summary>
public static class Host
{
	// Frames run at this deltaTime.
	public const float Step = 0.02f;
	// Units a walking robot goes in a second.
	const float WalkSpeed = 2;
	/// <summary>
	/// Printed at startup and whenever a command line is malformed.
	/// </summary>
	const string Usage = "Commands: click NAME, press NAME, release NAME, slide NAME VALUE, toggle NAME, wait SECONDS, show";

	// What each button's click calls, as the scene wires it.
	static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
	/// <summary>
	/// Laid sets this while a builder runs inside Engine.Frame, and Frame clears it first, so it is
	/// true only when that frame's pending scene swap laid a scene.
	/// </summary>
	static bool laid;

	public static void Main()
	{
		// The tick count seeds UnityEngine.Random, so interactive runs differ; a caller can pass a
		// fixed seed to Start for a repeatable run.
		Start(Environment.TickCount);
		Console.WriteLine(Usage);
		Console.Write(Show());
		Run(Console.In, Console.Out);
	}

	// A new run from the main menu.
	public static void Start(int seed)
	{
		Engine.Reset(seed);
		Engine.builders["MainMenu"] = MainMenuScene;
		Engine.builders["Level"] = LevelScene;
		// LoadScene only records the pending scene. The Frame below lays MainMenu at the end of
		// the engine frame, and because that sets laid, Frame runs a second frame in which the new
		// scripts get Start.
		SceneManager.LoadScene("MainMenu");
		Frame();
	}

	// One command a line, until the input ends or the game quits.
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		// Reading stops when the input ends or when a script calls Application.Quit, which sets
		// Engine.quit.
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			// Runs of spaces give no empty words, so a blank line is skipped and extra spaces
			// between words do no harm.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				// A missing word throws IndexOutOfRangeException, and a bad number or unknown
				// command throws FormatException; both print Usage. Numbers use the invariant
				// culture, so "0.5" takes a dot whatever the system locale. Only the commands that
				// take a name can return false.
				bool done = words[0] switch
				{
					"click" => Click(words[1]),
					"press" => Press(words[1]),
					"release" => Release(words[1]),
					"slide" => Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)),
					"toggle" => Toggle(words[1]),
					"wait" => Wait(float.Parse(words[1], CultureInfo.InvariantCulture)),
					"show" => Print(output, Show()),
					_ => throw new FormatException(),
				};
				if (!done)
				{
					// words[1] exists here, because wait and show always return true.
					output.WriteLine(words[1] + " is not on the screen");
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				// Exceptions of any other type are not caught and end Run.
				output.WriteLine(Usage);
			}
		}
	}

	public static bool Click(string name)
	{
		// Both checks are needed: a registered name can sit under a disabled canvas, as
		// Resume_Button does while its canvas is off, and an on-screen object with no registered
		// action has nothing to call.
		if (OnScreen(name) == null || !clicks.ContainsKey(name))
		{
			return false;
		}
		// The action runs between frames, and the frame after it lets Update see the effect; a
		// scene the action loads is laid during that frame.
		clicks[name]();
		return Frame();
	}

	/// <summary>
	/// Only objects with an IPointerDownHandler, the ButtonHold objects of the Level HUD, can be
	/// pressed; release needs one too, because Pointer makes the same check in both directions.
	/// </summary>
	public static bool Press(string name) => Pointer(name, true);
	public static bool Release(string name) => Pointer(name, false);

	public static bool Slide(string name, float value)
	{
		var slider = OnScreen(name)?.GetComponent<Slider>();
		if (slider == null)
		{
			return false;
		}
		// The Slider raises onValueChanged only when the value differs, so sliding to the current
		// value runs a frame without calling the menu.
		slider.value = value;
		return Frame();
	}

	public static bool Toggle(string name)
	{
		var toggle = OnScreen(name)?.GetComponent<Toggle>();
		if (toggle == null)
		{
			return false;
		}
		// Flipping always changes the value, so the listener always fires.
		toggle.isOn = !toggle.isOn;
		return Frame();
	}

	public static bool Wait(float seconds)
	{
		// The frame count is seconds divided by Step, rounded: wait 1 runs 50 frames, and a zero
		// or negative time runs none. The loop stops early once the game quits.
		for (int i = 0; i < Math.Round(seconds / Step) && !Engine.quit; i++)
		{
			Frame();
		}
		return true;
	}

	// The enabled canvases with what is on them, and the banner.
	public static string Show()
	{
		var screen = new StringBuilder();
		// FindObjectsOfType gives only components of active objects, in lay order, so canvases are
		// listed in the order the builder made them; disabled ones are filtered out here.
		foreach (var canvas in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled))
		{
			screen.AppendLine(canvas.gameObject.name);
			List(canvas.transform, screen);
		}
		// Instance makes the feed object with its AdController on first use and keeps it across
		// loads, so this lookup finds one even before any script has touched the banner.
		bool shown = CustomFeedController.Instance.gameObject.GetComponentInChildren<AdController>().bannerShown;
		return screen.AppendLine("Banner: " + (shown ? "shown" : "hidden")).ToString();
	}

	/// <summary>
	/// Looks only at the direct children of a canvas. Each active child gives one line: its name in
	/// brackets if it can be clicked or pressed, with the value for a slider or on/off for a
	/// toggle, or else its visible text; set animator parameters follow in parentheses.
	/// </summary>
	static void List(Transform parent, StringBuilder screen)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			var obj = parent.GetChild(i).gameObject;
			if (!obj.activeInHierarchy)
			{
				continue;
			}
			var text = obj.GetComponent<Text>();
			var anim = obj.GetComponent<Animator>();
			string line = "";
			// The click table is keyed by name, so any object whose name matches a registered
			// button is shown as clickable.
			if (clicks.ContainsKey(obj.name) || obj.GetComponent<IPointerDownHandler>() != null)
			{
				line = "[" + obj.name + "]";
			}
			else if (obj.GetComponent<Slider>() != null)
			{
				line = "[" + obj.name + "] " + obj.GetComponent<Slider>().value;
			}
			else if (obj.GetComponent<Toggle>() != null)
			{
				line = "[" + obj.name + "] " + (obj.GetComponent<Toggle>().isOn ? "on" : "off");
			}
			else if (text != null && text.enabled && text.text != "" && (anim == null || anim.enabled))
			{
				line = obj.name + ": " + text.text.Replace("\n", "\n    ");
			}
			// Parameters at false or 0 are left out; one set to true shows as Name=True, one set
			// to 2 as Name=2.
			var set = anim == null ? "" : string.Join(" ", anim.parameters.Where(p => !p.Value.Equals(false) && !p.Value.Equals(0)).Select(p => p.Key + "=" + p.Value));
			if (line != "" || set != "")
			{
				// Children with neither a line nor a set parameter are left out, such as an alert
				// Image whose animator has nothing set.
				screen.AppendLine("  " + (line == "" ? obj.name : line) + (set == "" ? "" : " (" + set + ")"));
			}
		}
	}

	/// <summary>
	/// Returns true so that show fits the switch in Run.
	/// </summary>
	static bool Print(TextWriter output, string text)
	{
		output.Write(text);
		return true;
	}

	// A robot walks while its walk is set and it is neither attacking nor dying.
	static bool Frame()
	{
		laid = false;
		foreach (var anim in UnityEngine.Object.FindObjectsOfType<Animator>())
		{
			// Any enabled Animator counts, not only robots: a nonzero Walk_Style or Walk starts
			// the walk, and Attack or a nonzero Death stops it.
			if (anim.enabled && (anim.GetInteger("Walk_Style") != 0 || anim.GetInteger("Walk") != 0) && !anim.GetBool("Attack") && anim.GetInteger("Death") == 0)
			{
				// Each frame the robot goes WalkSpeed times Step, 0.04 units, along its facing. An
				// LSpawn point at x 10 with yaw -90 faces -x, so a robot placed there heads for
				// Kill_Left at x -12.
				anim.transform.position += anim.transform.forward * (WalkSpeed * Step);
			}
		}
		Engine.Frame(Step);
		// A newly laid scene starts at once.
		return !laid || Frame();
	}

	/// <summary>
	/// Engine.Pointer calls every matching down or up handler among the target's components.
	/// </summary>
	static bool Pointer(string name, bool down)
	{
		var target = OnScreen(name);
		if (target?.GetComponent<IPointerDownHandler>() == null)
		{
			return false;
		}
		Engine.Pointer(target, down);
		return Frame();
	}

	// An active object under enabled canvases only.
	static GameObject OnScreen(string name)
	{
		var obj = GameObject.Find(name);
		bool onCanvas = false;
		for (var t = obj?.transform; t != null; t = t.parent)
		{
			var canvas = t.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled)
			{
				return null;
			}
			onCanvas |= canvas != null;
		}
		return onCanvas ? obj : null;
	}

	/// <summary>
	/// Laid runs first, so the old scene's buttons are gone before these register. The order
	/// objects are made in is the order their scripts get Start and Update.
	/// </summary>
	static void MainMenuScene()
	{
		Laid();
		Make("Audio Source").AddComponent<AudioSource>();
		Make("Pointlight", null, 0, 5, 0).AddComponent<Light>();
		var menu = Script<MainMenu>(Make("MainMenu"));
		menu.pauseButton = Make("Pause_Button");
		Script<BannerHiderMain>(Make("Banner"));
		Script<SocialServices>(Make("SocialServices"));
		Script<AppsFlyerApi>(Make("AppsFlyer"));

		var main = Screen("MainMenu_GUI", true);
		// Start_Button passes false; the notification's confirm, wired in Menus, passes true.
		Button(main, "Start_Button", () => menu.StartGame(false));
		Button(main, "Instructions_Button", menu.Instructions);
		Button(main, "Options_Button", menu.Options);
		Button(main, "Leaderboards_Button", menu.showLeaderboards);
		Button(main, "Achievements_Button", menu.showAchievements);
		Button(main, "Quit_Button", menu.QuitGame);
		Menus(menu, () => menu.StartGame(true), "Sandbox runs are not ranked. Start anyway?");

		// Robots walk from their spawn points into the kill box on the far side.
		var bots = Make("Bots").transform;
		// Each kill box stands 1 wide, 4 high and 30 deep along z.
		Make("Kill_Left", null, -12, 0, 0).AddComponent<BoxCollider>().size = new Vector3(1, 4, 30);
		Make("Kill_Right", null, 12, 0, 0).AddComponent<BoxCollider>().size = new Vector3(1, 4, 30);
		// Nine pairs of spawn points with no components: the LSpawn points at x 10 face -x at z 2
		// to 10, and the RSpawn points at x -10 face +x at z -2 to -10.
		for (int i = 0; i < 9; i++)
		{
			Make("LSpawn_1 (" + i + ")", null, 10, 0, 2 + i, -90);
			Make("RSpawn_1 (" + i + ")", null, -10, 0, -2 - i, 90);
		}
		// This first bot sits 50 units below the floor and gets no MenuSpawnControl; the other
		// four get one.
		Robot(Make("Menu_X_Bot", bots, 0, -50, 0), new Vector3(1, 2, 1));
		Script<MenuSpawnControl>(Robot(Make("Menu_X_Bot (1)", bots, 6, 0, 3, -90), new Vector3(1, 2, 1)));
		Script<MenuSpawnControl>(Robot(Make("Menu_X_Bot (2)", bots, -2, 0, 7, -90), new Vector3(1, 2, 1)));
		Script<MenuSpawnControl>(Robot(Make("Menu_X_Bot (3)", bots, -6, 0, -4, 90), new Vector3(1, 2, 1)));
		Script<MenuSpawnControl>(Robot(Make("Menu_X_Bot (4)", bots, 3, 0, -8, 90), new Vector3(1, 2, 1)));
	}

	static void LevelScene()
	{
		Laid();
		// Prefabs wait under an inactive holder, as assets that are not in the scene.
		var prefabs = Make("Prefabs");
		// Find, FindObjectsOfType and physics skip children of an inactive holder, so these get no
		// Start, Update or messages. Instantiate copies a child with its own activeSelf, which is
		// true, and with no parent, so each clone is active.
		prefabs.SetActive(false);
		var hit = Make("Bullet_Hit", prefabs.transform);
		hit.AddComponent<ParticleSystem>();
		var explosion = Make("Death_Explosion", prefabs.transform);
		explosion.AddComponent<ParticleSystem>();
		var sparks = Make("Sparks", prefabs.transform);
		sparks.AddComponent<ParticleSystem>();

		var character = Make("Character", null, 0, 0, 0, 85.5f);
		var player = Script<CharControl>(character);
		player.weapon = "Pistol";
		player.bulletSpeed = 30;
		player.bulletPrefabPistol = Bullet(prefabs, "Pistol_Laser", hit);
		player.bulletPrefabRifle = Bullet(prefabs, "Rifle_Laser", hit);
		// The guns point 4.5 degrees off the body.
		player.bulletSpawnPistol = Make("Pistol_Spawn", character.transform, 0, 1.2f, 1, 4.5f).transform;
		player.bulletSpawnRifle = Make("Rifle_Spawn", character.transform, 0, 1.2f, 1.2f, 4.5f).transform;
		player.pistolFlare = Make("Pistol_Flare", character.transform, 0, 1.2f, 1).AddComponent<ParticleSystem>();
		player.rifleFlare = Make("Rifle_Flare", character.transform, 0, 1.2f, 1.2f).AddComponent<ParticleSystem>();
		character.AddComponent<Animator>();
		// The camera rides on the character; its Animator starts disabled.
		Make("Main Camera", character.transform, 0, 2, -3).AddComponent<Animator>().enabled = false;
		Make("Pistol_Mesh", character.transform).AddComponent<MeshRenderer>();
		// Makes Rifle_Mesh1 through Rifle_Mesh27.
		for (int i = 1; i < 28; i++)
		{
			Make("Rifle_Mesh" + i, character.transform).AddComponent<MeshRenderer>();
		}

		// North is +x, east -z; each door's spawn point faces the player.
		var gm = Script<GameManager>(Make("GameManager"));
		gm.enemy1Prefab = Enemy(prefabs, "X_Bot", explosion, sparks);
		gm.enemy2Prefab = Enemy(prefabs, "Z_Bot", explosion, sparks);
		// Each spawn point stands 20 units out, inside its wall at 22, and its yaw points forward
		// at the centre: North_Spawn at x 20 with yaw -90 faces -x.
		gm.northSpawn = Make("North_Spawn", null, 20, 0, 0, -90).transform;
		gm.southSpawn = Make("South_Spawn", null, -20, 0, 0, 90).transform;
		gm.eastSpawn = Make("East_Spawn", null, 0, 0, -20, 0).transform;
		gm.westSpawn = Make("West_Spawn", null, 0, 0, 20, 180).transform;
		// Each wall is 44 long, 6 high and 1 thick, so the four close the square from -22 to 22.
		Door("DoorN", 22, 0, new Vector3(1, 6, 44));
		Door("DoorS", -22, 0, new Vector3(1, 6, 44));
		Door("DoorE", 0, -22, new Vector3(44, 6, 1));
		Door("DoorW", 0, 22, new Vector3(44, 6, 1));
		// Each zone covers 18 by 12 on its side: N_Detect spans x 2 to 20 and z -6 to 6.
		Zone("N_Detect", 11, 0, new Vector3(18, 4, 12));
		Zone("S_Detect", -11, 0, new Vector3(18, 4, 12));
		Zone("E_Detect", 0, -11, new Vector3(12, 4, 18));
		Zone("W_Detect", 0, 11, new Vector3(12, 4, 18));

		var circle = Make("Attack_Circle");
		circle.AddComponent<MeshRenderer>();
		// The height stays at the default 2, so the trigger's bounds are 6 by 2 by 6, with the
		// centre raised by 1.
		var ring = circle.AddComponent<CapsuleCollider>();
		ring.radius = 3;
		ring.center = new Vector3(0, 1, 0);
		ring.isTrigger = true;
		Make("Hit_Light", null, 0, 3, 0).AddComponent<Light>().enabled = false;
		Make("Audio Source").AddComponent<AudioSource>();
		Make("Music Source").AddComponent<AudioSource>();
		Make("Enemies");

		var hud = Screen("Game_GUI", true);
		// These take presses, not clicks, so they stay out of the click table.
		foreach (var name in new[] { "Fire_Button", "N_Button", "S_Button", "E_Button", "W_Button" })
		{
			Script<ButtonHold>(Make(name, hud));
		}
		Label(hud, "Ammo", "10 / 10");
		Label(hud, "Score", "0 S");
		Label(hud, "Health", "H 100");
		Make("Health_Light", hud).AddComponent<Animator>();
		Label(hud, "Health_Plus", "+5 H").gameObject.AddComponent<Animator>();
		Label(hud, "Combo_Score", "Combo x1.0");
		Label(hud, "Combo_Timer", "00:00");
		Label(hud, "Wave", "- Wave 1 Begin -").gameObject.AddComponent<Animator>();
		Label(hud, "Complete", "- Wave 1 Complete -").gameObject.AddComponent<Animator>();
		Label(hud, "Reload", "RELOAD").gameObject.AddComponent<Animator>();
		var bar = Make("Reload_Bar", hud);
		bar.AddComponent<Image>();
		bar.AddComponent<Animator>();
		Label(hud, "Reload_Line", "");
		Button(hud, "Reload_Button", player.Reload);
		Button(hud, "Switch_Button", player.SwitchWeapon);
		Button(hud, "SpawnAll_Button", gm.spawnAllEnemies);
		foreach (var name in new[] { "Left_Alert", "Right_Alert", "Down_Alert" })
		{
			var alert = Make(name, hud);
			// The tag lets FindGameObjectsWithTag find them.
			alert.tag = "Alert";
			alert.AddComponent<Image>();
			alert.AddComponent<Animator>();
		}
		// The pause button stays on screen with the death screen when the HUD goes.
		var over = Screen("Overlay_GUI", true);
		// The GameManager and the pause menu's MainMenu both hold this object; it calls
		// pausePlayGame with 1, while Resume_Button passes 2.
		gm.pauseButton = Button(over, "Pause_Button", () => gm.pausePlayGame(1));
		// Its Animator starts disabled, which keeps the label out of Show.
		Label(over, "Game_Over", "GAME OVER").gameObject.AddComponent<Animator>().enabled = false;
		Label(over, "Stats_Text", "");

		// The pause menu.
		var menu = Script<MainMenu>(Make("MainMenu"));
		menu.pauseButton = gm.pauseButton;
		// The canvas has the main menu screen's name and starts disabled.
		var paused = Screen("MainMenu_GUI", false);
		Label(paused, "Note_Text", "PAUSED");
		Button(paused, "Resume_Button", () => gm.pausePlayGame(2));
		Button(paused, "Options_Button", menu.Options);
		// This button opens the notification, whose confirm, passed to Menus, calls backToMain.
		Button(paused, "MainMenu_Button", gm.showNotification);
		Button(paused, "Restart_Button", gm.restartGame);
		Menus(menu, gm.backToMain, "Leave this run for the main menu?");
	}

	// Instructions, Options and the Notification, in both scenes.
	static void Menus(MainMenu menu, Action confirm, string note)
	{
		var instructions = Screen("Instructions_GUI", false);
		Label(instructions, "Instructions_Text", "Turn with N S E W, fire at the robots, reload when empty.");
		Button(instructions, "Instructions_Back", () => menu.Back(1));
		var options = Screen("Options_GUI", false);
		var audio = Make("Audio_Slider", options).AddComponent<Slider>();
		// Each value is set before its listener is added, so laying the scene does not call
		// sliderChange.
		audio.value = 100;
		audio.onValueChanged.AddListener(v => menu.sliderChange(1));
		Label(options, "Audio_Percent", "100%");
		var turn = Make("Turn_Slider", options).AddComponent<Slider>();
		turn.value = 10;
		turn.onValueChanged.AddListener(v => menu.sliderChange(2));
		Label(options, "Turn_Percent", "10");
		// The toggle starts off, so the first toggle command turns it on; every toggle fires
		// sandBoxChange.
		Make("Sandbox_Toggle", options).AddComponent<Toggle>().onValueChanged.AddListener(v => menu.sandBoxChange());
		Button(options, "Options_Back", () => menu.Back(2));
		var notification = Screen("Notification_GUI", false);
		Label(notification, "Notification_Text", note);
		Button(notification, "Notification_Confirm", confirm);
		Button(notification, "Notification_Back", () => menu.Back(3));
	}

	/// <summary>
	/// Clearing the table stops the unloaded scene's buttons from answering.
	/// </summary>
	static void Laid()
	{
		laid = true;
		clicks.Clear();
	}

	/// <summary>
	/// Parents without keeping world position, then sets the local position and a turn about y
	/// only.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float yaw = 0)
	{
		var obj = new GameObject(name);
		obj.transform.SetParent(parent, false);
		obj.transform.localPosition = new Vector3(x, y, z);
		obj.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		return obj;
	}

	// A script with a blank placeholder for each sound it takes.
	static T Script<T>(GameObject obj) where T : MonoBehaviour, new()
	{
		// Every public AudioClip field gets a clip named after the field, so none of them is null
		// when the script starts.
		var script = obj.AddComponent<T>();
		foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			field.SetValue(script, new AudioClip { name = field.Name });
		}
		return script;
	}

	static Transform Screen(string name, bool on)
	{
		var canvas = Make(name).AddComponent<Canvas>();
		canvas.enabled = on;
		return canvas.transform;
	}

	/// <summary>
	/// Registers the click by name, so a later button with the same name replaces the action. The
	/// object gets no components and is clickable only through the table.
	/// </summary>
	static GameObject Button(Transform canvas, string name, Action click)
	{
		clicks[name] = click;
		return Make(name, canvas);
	}

	static Text Label(Transform canvas, string name, string text)
	{
		var label = Make(name, canvas).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The box is raised 1 so it stands on the floor; the Rigidbody lets physics pair it with
	/// colliders that have none, such as the kill boxes and zones.
	/// </summary>
	static GameObject Robot(GameObject bot, Vector3 size)
	{
		bot.AddComponent<Animator>();
		var box = bot.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1, 0);
		box.size = size;
		bot.AddComponent<Rigidbody>();
		return bot;
	}

	/// <summary>
	/// Tagged Enemy, with a 1.5 by 2 by 1.5 box, wider than the menu bots' 1 by 2 by 1.
	/// </summary>
	static GameObject Enemy(GameObject prefabs, string name, GameObject explosion, GameObject sparks)
	{
		var bot = Make(name, prefabs.transform);
		bot.tag = "Enemy";
		var enemy = Script<EnemyControl>(bot);
		enemy.death_explosion = explosion;
		enemy.sparkPrefab = sparks;
		return Robot(bot, new Vector3(1.5f, 2, 1.5f));
	}

	/// <summary>
	/// A 0.3 cube with a Rigidbody, so its velocity moves it and physics checks it against walls
	/// and robots.
	/// </summary>
	static GameObject Bullet(GameObject prefabs, string name, GameObject hit)
	{
		var bullet = Make(name, prefabs.transform);
		Script<BulletKill>(bullet).bulletHit = hit;
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
		return bullet;
	}

	// Walls with the doors in them, where a missed bullet lands.
	static void Door(string name, float x, float z, Vector3 size)
	{
		var door = Make(name, null, x, 0, z);
		// The box is raised 3, so the wall spans heights 0 to 6.
		door.tag = "Other";
		door.AddComponent<Animation>();
		var wall = door.AddComponent<BoxCollider>();
		wall.center = new Vector3(0, 3, 0);
		wall.size = size;
	}

	// A detection zone over one side of the room.
	static void Zone(string name, float x, float z, Vector3 size)
	{
		var zone = Make(name, null, x, 0, z);
		Script<AlertDetection>(zone);
		var box = zone.AddComponent<BoxCollider>();
		// A trigger gets OnTriggerStay and OnTriggerExit instead of collisions, and the zone has
		// no Rigidbody, so it notices only colliders whose objects have one.
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		box.size = size;
	}
}

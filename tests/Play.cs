using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Plays through the host, as a player would.
static class Play
{
	public static GameManager Level(bool sandbox = false)
	{
		Host.Start(1);
		if (sandbox)
		{
			Host.Click("Options_Button");
			Host.Toggle("Sandbox_Toggle");
			Host.Click("Options_Back");
			Host.Click("Start_Button");
			Host.Click("Notification_Confirm");
		}
		else
		{
			Host.Click("Start_Button");
		}
		return GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	public static CharControl Player => GameObject.Find("Character").GetComponent<CharControl>();

	public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

	public static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();

	public static EnemyControl[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyControl>()).ToArray();

	public static string Sound() => GameObject.Find("Audio Source").GetComponent<AudioSource>().playing.name;

	// A touch held for a time; none is a tap.
	public static void Hold(string button, float seconds = 0)
	{
		Host.Press(button);
		Host.Wait(seconds);
		Host.Release(button);
	}

	public static bool Until(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += Host.Step)
		{
			Host.Wait(Host.Step);
		}
		return done();
	}

	// Robots wear the player down; the stats are typed out after the death.
	public static void Die(GameManager gm)
	{
		Player.health = 3;
		Until(() => Player.charDead, 30);
		Host.Wait(30);
	}
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AdkCustomFeed.Scripts;

// Script for the GameManager framework.
// This script is in charge of setting up all base values and constants, as well as using core
// game functions such as enemy spawning, scoring, and UI elements.
public class GameManager : MonoBehaviour
{
	// Access to character's script.
	private CharControl myChar;

	// Combo score values
	public float comboScore;
	public float comboTime;

	// Score, wave, and ammo variables.
	public int score;
	public int wave;
    public int ammoCurrentPistol;
	public int ammoCapacityPistol;
	public int ammoCurrentRifle;
	public int ammoCapacityRifle;
	public float reloadTimer;
	public float spawnRate;
    public float turnSpeed;

	// Sandbox mode flag
	public bool sandBox;

	// Results variables
	public int enemiesSlain;
	public float highestCombo;
	public int bulletsFired;
	public int damageGiven;
	public int timesReloaded;
	public int turnsMade;

	// Variables for North, South, East and West enemies.
	public string charLookDirection;
	public bool enemyOnN;
	public bool enemyOnS;
	public bool enemyOnE;
	public bool enemyOnW;

	// Location for enemy prefab to spawn. These enemies will be the most normal type.
	public GameObject enemy1Prefab;

	// Location for enemy prefab to spawn. These enemies will be stronger.
	public GameObject enemy2Prefab;

	// Locations to spawn North, South, East, and West enemies.
	public Transform northSpawn;
	public Transform southSpawn;
	public Transform eastSpawn;
	public Transform westSpawn;

	// Timer to use for spawning.
	private float spawnTimer;
	// Timer to use for starting another wave.
	private float nextRoundTimer;
	// Timer for animation.
	private float waveStartTimer;
	// Timer for displaying added health.
	private float healthPlusTimer;
	private bool healthPlusStart;

	// Enemy spawn related variables.
	private int spawnCount;
	private bool roundStart;

	// Variables for text animations.
	private Animator waveAnim;
	private Animator completeAnim;
	private bool playWaveAnim;

	// Variables for tracking alive enemies.
	public int enemiesAlive;
	public GameObject[] enemArray;
	private int enemiesToSpawn;

	// Variables for game pausing.
	public bool gamePaused;
	private GameObject[] alerts;

	// Audio variables
	private AudioSource audSource;
	public AudioClip menuClickSound;
	public AudioClip backGroundMusic;

	public GameObject pauseButton;

	private PlayerPrefs prefs;

	// Upon the gameObject's initialization.
	void Start ()
	{
		CustomFeedController.Instance.gameObject.GetComponentInChildren<AdController>().HideBanner();

		// Get character's script component.
		myChar = GameObject.Find("Character").GetComponent<CharControl>();

		// Disable reload bar at start of game.
		GameObject.Find("Reload_Bar").GetComponent<Image>().enabled = false;
		GameObject.Find("Reload_Line").GetComponent<Text>().text = string.Empty;
		GameObject.Find("Reload").GetComponent<Text>().text = "RELOAD";

		// Disable alerts at start of game.
		alerts = GameObject.FindGameObjectsWithTag("Alert");
		foreach (GameObject alert in alerts)
		{
			alert.GetComponent<Image>().enabled = false;
		}

		// Set character's look direction to the north.
		enemyOnN = false;
		enemyOnS = false;
		enemyOnE = false;
		enemyOnW = false;
		charLookDirection = "N";

		// Set character's default ammo values.
		ammoCapacityPistol = 10;
		ammoCurrentPistol = 10;
		ammoCurrentRifle = 30;
		ammoCapacityRifle = 30;
		enemiesAlive = 0;

		// Set results default values.
		enemiesSlain = 0;
		bulletsFired = 0;
		turnsMade = 0;
		timesReloaded = 0;
		damageGiven = 0;
		highestCombo = 1;

		// Reload timer init
		reloadTimer = 2.5f;

		// Set wave values.
		wave = 1;
		spawnRate = 3;
		roundStart = false;
		playWaveAnim = true;

		// Set pause flag to false
		gamePaused = false;
		healthPlusStart = false;

		// Get text animation
		waveAnim = GameObject.Find("Wave").GetComponent<Animator>();
		completeAnim = GameObject.Find("Complete").GetComponent<Animator>();

		// Get the source for audio
		audSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();

		// Calling Pref function
		getOptionPrefs();

		if (!sandBox)
		{
			GameObject.Find("SpawnAll_Button").SetActive(false);
		}
    }

	// Update frame rate dependent functions.
	void Update()
	{
		// Use during combo score duration for timer on UI.
		if (comboTime >= 0.2)
		{
			// Count down, held while paused.
			if (!gamePaused && comboTime <= 7)
			{
				// Combo time drains faster the more is banked: 1x up to 7 seconds, 2x up to 12 and
				// 3x above, so stacking kills gives diminishing extra time.
				comboTime -= Time.deltaTime;
			}
			else if (!gamePaused && comboTime <= 12)
			{
				comboTime -= Time.deltaTime * 2;
			}
			else if (!gamePaused)
			{
				comboTime -= Time.deltaTime * 3;
			}

			// Display combo timer.
			System.TimeSpan ts = System.TimeSpan.FromSeconds(comboTime);
			// Adding the span to DateTime.MinValue lets the "mm:ss" format be used; 65.4 seconds
			// shows as 01:05.
			var dt = System.DateTime.MinValue.Add(ts);
			GameObject.Find("Combo_Timer").GetComponent<Text>().text = dt.ToString("mm:ss");
		}
		else
		{
			// Reset combo score.
			comboScore = 1;
			// Once the timer drops below 0.2 the multiplier falls back to 1.0, and this runs every
			// frame until a new combo starts.
			GameObject.Find("Combo_Score").GetComponent<Text>().text = "Combo x1.0";
		}

		// Updating the User Interface on HUD.
		GameObject.Find("Score").GetComponent<Text>().text = System.Convert.ToString(score) + " S";

		// Updating ammo based on ammo capacity and current ammo
		if (myChar.weapon.Equals("Pistol") && !sandBox)
		{
			GameObject.Find("Ammo").GetComponent<Text>().text = System.Convert.ToString(ammoCurrentPistol) + " / " + System.Convert.ToString(ammoCapacityPistol);
		}
		else if (myChar.weapon.Equals("Rifle") && !sandBox)
		{
			GameObject.Find("Ammo").GetComponent<Text>().text = System.Convert.ToString(ammoCurrentRifle) + " / " + System.Convert.ToString(ammoCapacityRifle);
		}
		else if (myChar.weapon.Equals("Rifle") || myChar.weapon.Equals("Pistol"))
		{
			// Sandbox ammo infinite
			if (sandBox)
			{
				GameObject.Find("Ammo").GetComponent<Text>().text = "inf / inf";
			}
		}

		// Update amount of enemies that are currently alive.
		enemArray = GameObject.FindGameObjectsWithTag("Enemy");
		// Alive count is taken from the tag each frame, so enemies must carry the "Enemy" tag or
		// waves will end early.
		enemiesAlive = enemArray.Length;

		// Check if wave start is true. Animate UI text.
		if (playWaveAnim)
		{
			waveAnim.SetBool("Play", true);
			waveStartTimer += Time.deltaTime;

			// Check if wave start timer is complete. Start new round and disable wave start display.
			if (waveStartTimer >= 2.75f)
			{
				waveStartTimer = 0.0f;
				roundStart = true;
				playWaveAnim = false;
				waveAnim.gameObject.GetComponent<Text>().text = "- Wave " + System.Convert.ToString(wave) + " -";
			}
		}

		// Check if the round has begun.
		if (roundStart)
		{
			// Determine amount of enemies to spawn each round.
			enemiesToSpawn = (wave * 2) + 5;

			// Use timer to determine when to spawn enemies.
			spawnTimer += Time.deltaTime;
			// Spawning is held while paused, but spawnTimer keeps growing, so an enemy spawns as
			// soon as play resumes.
			if (spawnTimer >= spawnRate && spawnCount < enemiesToSpawn && gamePaused == false)
			{
				// Spawn single enemy.
				spawnEnemies();
				// Reset timer and increment counter.
				spawnTimer = 0.0f;
				spawnCount++;
			}
			else if (spawnCount == enemiesToSpawn && enemiesAlive == 0) 
			{
				// Play wave complete animation.
				completeAnim.SetBool("Play", true);
				waveAnim.SetBool("Play", false);
				nextRoundTimer += Time.deltaTime;

				// After a period, reset certain values and start new round.
				if (nextRoundTimer >= 3.0f)
				{
					// Reset and start a new round.
					nextRoundTimer = 0.0f;
					completeAnim.SetBool("Play", false);
					playWaveAnim = true;
					roundStart = false;
					spawnCount = 0;

					// Check if spawn rate has reached fastest. Then speed up wave by increasing spawn rate.
					if (spawnRate >= 1.5f)
					{
						// Spawn rate drops by 0.1 per wave until it goes below 1.5; from 3 that
						// takes 16 waves, and float steps make the last value near 1.4.
						spawnRate -= 0.1f;
					}

					// Increment wave
					wave++;

					// Increment character's health from short break.
					healthPlusStart = true;
					// Health is added here with no upper limit.
					myChar.health += 5;
					GameObject.Find("Health").GetComponent<Text>().text = "H " + System.Convert.ToString(myChar.health);

					GameObject.Find("Health_Plus").GetComponent<Animator>().SetBool("WaveComplete", true);

					// Update text to next wave.
					completeAnim.gameObject.GetComponent<Text>().text = "- Wave " + System.Convert.ToString(wave) + " Complete -";
					// wave has already been incremented, so the complete text shows the new wave
					// number rather than the one just finished.
					waveAnim.gameObject.GetComponent<Text>().text = "- Wave " + System.Convert.ToString(wave) + " Begin -";
				}
			}
		}
		else if (healthPlusStart)
		{
			// If wave is complete. After a small grace period, play animation to show added health.
			healthPlusTimer += Time.deltaTime;
			// The health-plus flag is held for 0.75 seconds so the animator sees it before it is
			// cleared.
			if (healthPlusTimer >= 0.75f)
			{
				healthPlusTimer = 0.0f;
				GameObject.Find("Health_Plus").GetComponent<Animator>().SetBool("WaveComplete", false);
				healthPlusStart = false;
			}

			// Set risk light color based on character's health.
			if (myChar.health <= 60 && myChar.health > 30)
			{
				// Risk light: 31 to 60 gives state 1, 1 to 30 gives state 2, anything else,
				// including above 60 or 0 and below, gives state 0. It is only refreshed between
				// rounds.
				GameObject.Find("Health_Light").GetComponent<Animator>().SetInteger("State", 1);
			}
			else if (myChar.health <= 30 && myChar.health > 0)
			{
				GameObject.Find("Health_Light").GetComponent<Animator>().SetInteger("State", 2);
			}
			else
			{
				GameObject.Find("Health_Light").GetComponent<Animator>().SetInteger("State", 0);
			}
		}

	}

	/* Function for updating combo score. */
	public void updateCombo()
	{
		// Add combo score.
		comboScore += 0.1f;
		// Added in 0.1 steps, so float drift can show; "F1" rounds the display to one decimal.
		GameObject.Find("Combo_Score").GetComponent<Text>().text = "Combo x" + comboScore.ToString("F1");

		// Check if new highest combo.
		if (comboScore > highestCombo)
		{
			highestCombo = comboScore;
		}

		// Add combo time.
		comboTime += 5;
	}

	/* Function for updating player score. */
	public void updateScore(int type)
	{
		// Add body shot score.
		if (type == 1)
		{
			// The multiplier is applied before truncation; 200 at x1.3 adds 260.
			score = (int)(score + (200.0f * comboScore));
		}
		// Add headshot score.
		else if (type == 2)
		{
			score = (int)(score + (500.0f * comboScore));
		}
	}

	/* Function for updating ammo, to be called when player shoots weapon. */
	public void updateAmmo()
	{
		// Check if not sandbox, update ammo.
		if (!sandBox)
		{
			if (myChar.weapon.Equals("Pistol"))
			{
				ammoCurrentPistol--;
			}
			else if(myChar.weapon.Equals("Rifle"))
			{
				ammoCurrentRifle--;
			}
		}
	}

	// Function to pause or play game.
	public void pausePlayGame(int pausePlay)
	{
		// Value 1 pauses and value 2 resumes; any other value only plays the click.
		audSource.PlayOneShot(menuClickSound, 0.75f);
		// Pausing or Resume and player is still alive.
		if (pausePlay == 1 && !myChar.charDead)
		{
			// Turn off current GUI
			GameObject.Find("Game_GUI").GetComponent<Canvas>().enabled = false;
			GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = true;

			// Pause character and enemy movements
			myChar.GetComponent<Animator>().enabled = false;
			// enemArray is the list from the last Update, so enemies spawned after it are not
			// frozen.
			foreach (GameObject bad in enemArray)
			{
				bad.GetComponent<Animator>().enabled = false;
			}
			gamePaused = true;
		}
		// Pausing or Resume and player is dead.
		else if (pausePlay == 1 && myChar.charDead)
		{
			// Turn off current GUI
			GameObject.Find("Game_GUI").GetComponent<Canvas>().enabled = false;
			GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = true;
			GameObject.Find("Game_Over").GetComponent<Text>().enabled = false;
			GameObject.Find("Stats_Text").GetComponent<Text>().enabled = false;
			// When the player is dead the pause menu becomes a quit prompt instead of a resume
			// screen.
			GameObject.Find("Note_Text").GetComponent<Text>().text = "Quit back to the main menu?";
			gamePaused = true;
		}
		else if (pausePlay == 2 && !myChar.charDead)
		{
			// Resume GUI
			GameObject.Find("Game_GUI").GetComponent<Canvas>().enabled = true;
			GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = false;

			// Resume character and enemy movements
			myChar.GetComponent<Animator>().enabled = true;
			foreach (GameObject bad in enemArray)
			{
				bad.GetComponent<Animator>().enabled = true;
			}
			gamePaused = false;

			pauseButton.SetActive(true);
		}
		else if (pausePlay == 2 && myChar.charDead)
		{
			// Show game over GUI again
			GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = false;
			GameObject.Find("Game_Over").GetComponent<Text>().enabled = true;
			GameObject.Find("Stats_Text").GetComponent<Text>().enabled = true;
			gamePaused = false;
		}

	}

	/* Function for checking for high score */
	public bool checkHighScore(float score)
	{
		// A missing key reads as 0, so the first positive score is always saved.
		if (score > PlayerPrefs.GetFloat("Highscore"))
		{
			PlayerPrefs.SetFloat("Highscore", score);
			return true;
		}

		return false;
	}

	// Function to get saved option prefs
	private void getOptionPrefs()
	{
		// Retrieve Audio volume
		if (PlayerPrefs.HasKey("Audio"))
		{
			// Volume is saved as a whole percent 0 to 100; 75 becomes 0.75.
			audSource.volume = (float)PlayerPrefs.GetInt("Audio") / 100;
		}
		else
		{
			audSource.volume = 1;
		}

		// Retrieve Turn speed
		if (PlayerPrefs.HasKey("Turn"))
		{
			turnSpeed = PlayerPrefs.GetFloat("Turn");
		}
		else
		{
			turnSpeed = 10;
		}

		// Retrieve Sandbox mode flag
		if (PlayerPrefs.HasKey("Sandbox"))
		{
			if (PlayerPrefs.GetInt("Sandbox") == 1)
			{
				// Sandbox multiplies starting health by 10 and divides rifleFireRate by 3, once
				// per scene load.
				myChar.health *= 10;
				GameObject.Find("Health").GetComponent<Text>().text = "H " + System.Convert.ToString(myChar.health);
				myChar.rifleFireRate /= 3.0f;
				sandBox = true;
			}
			else
			{
				sandBox = false;
			}
		}
		else
		{
			sandBox = false;
		}
	}

	// Function to spawn enemies randomly in any direction.
	private void spawnEnemies()
	{
		// Spawn a normal type enemy.
		if (wave % 3 != 0)
		{
			// The upper bound is exclusive, so rando is 1 to 4, one for each door.
			int rando = Random.Range(1, 5);
			if (rando == 1)
			{
				// PlayQueued makes the close clip wait for the open clip, even when a door is
				// reused quickly.
				GameObject.Find("DoorN").GetComponent<Animation>().PlayQueued("DoorOpen");
				GameObject.Find("DoorN").GetComponent<Animation>().PlayQueued("DoorClose");
				Instantiate(enemy1Prefab, northSpawn.position, northSpawn.rotation, GameObject.Find("Enemies").transform);
			}
			else if (rando == 2)
			{
				GameObject.Find("DoorS").GetComponent<Animation>().PlayQueued("DoorOpen");
				GameObject.Find("DoorS").GetComponent<Animation>().PlayQueued("DoorClose");
				Instantiate(enemy1Prefab, southSpawn.position, southSpawn.rotation, GameObject.Find("Enemies").transform);
			}
			else if (rando == 3)
			{
				GameObject.Find("DoorE").GetComponent<Animation>().PlayQueued("DoorOpen");
				GameObject.Find("DoorE").GetComponent<Animation>().PlayQueued("DoorClose");
				Instantiate(enemy1Prefab, eastSpawn.position, eastSpawn.rotation, GameObject.Find("Enemies").transform);
			}
			else
			{
				GameObject.Find("DoorW").GetComponent<Animation>().PlayQueued("DoorOpen");
				GameObject.Find("DoorW").GetComponent<Animation>().PlayQueued("DoorClose");
				Instantiate(enemy1Prefab, westSpawn.position, westSpawn.rotation, GameObject.Find("Enemies").transform);
			}
		}
		// Spawn a stronger enemy and skip round.
		else
		{
			// Every third wave spawns one stronger enemy at the north door with no door animation.
			Instantiate(enemy2Prefab, northSpawn.position, northSpawn.rotation, GameObject.Find("Enemies").transform);
			// Setting spawnCount to one below the total makes the caller's increment end the wave
			// after this single enemy.
			spawnCount = enemiesToSpawn - 1;
		}
	}

	// Function to spawn all enemies at one time. Sandbox Mode Only
	public void spawnAllEnemies()
	{
		// Spawn all enemies with a loop.
		while (spawnCount < enemiesToSpawn)
		{
			// On every third wave the first call ends the wave, so the loop spawns just one enemy.
			spawnEnemies();
			spawnCount++;
		}
	}

	// Function to reset back to the main menu.
	public void backToMain()
	{
		SceneManager.LoadScene("MainMenu");
	}

	// Function to show sandbox notification.
	public void showNotification()
	{
		audSource.PlayOneShot(menuClickSound, 0.75f);
		GameObject.Find("Notification_GUI").GetComponent<Canvas>().enabled = true;
		GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = false;
	}

	// Function to reset game to default
	public void restartGame()
	{

		SceneManager.LoadScene("Level");
	}
}

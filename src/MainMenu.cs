/*
 * Runs the menu screens and their options. Start caches the audio source, the two sliders and the
 * sandbox toggle, then loads saved PlayerPrefs into them. Button handlers play a click sound and
 * swap which Canvas is enabled. The slider and toggle handlers write back to the "Audio", "Turn"
 * and "Sandbox" keys, which GameManager reads at its own start. Checks for the "MainMenu" and
 * "Level" scene names keep the light animation in the menu scene and the music volume in the level
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Script for the main menu.
// This script handles menu navigation, the options screen and the animated menu light.
public class MainMenu : MonoBehaviour
{
	// Timers for point light movement.
	private float turnTimer;
	private float lightDirection;

	// Audio variables
	private AudioSource audSource;
	public AudioClip menuClickSound;
	public AudioClip toggleSound;

	// Prefs and GUI option variables
	private PlayerPrefs prefs;
	private Slider audioSlider;
	private Slider turnSlider;
	private Toggle sandboxToggle;

	public GameObject pauseButton;

	// Upon the gameObject's initialization.
	void Start()
    {
		if (SceneManager.GetActiveScene().name.Equals("MainMenu"))
		{
			turnTimer = 0.0f;
			// This is the light's x step per frame; outside the "MainMenu" scene both values stay
			// 0 and Update leaves the light alone.
			lightDirection = 0.03f;
		}
		sandboxToggle = GameObject.Find("Sandbox_Toggle").GetComponent<Toggle>();

		audSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();
		audioSlider = GameObject.Find("Audio_Slider").GetComponent<Slider>();
		turnSlider = GameObject.Find("Turn_Slider").GetComponent<Slider>();

		// Must run after the lookups above, since it writes straight into these controls.
		getOptionPrefs();
    }

	void Update()
	{
		// Animate the light around the main menu.
		if (SceneManager.GetActiveScene().name.Equals("MainMenu"))
		{
			turnTimer += Time.deltaTime;
			// Every 8 seconds the step flips sign, so the light sways back and forth; the frame
			// that flips does not move it, and distance per cycle depends on frame rate because
			// the step is not scaled by time.
			if (turnTimer >= 8.0f)
			{
				turnTimer = 0.0f;
				lightDirection *= -1;
			}
			else { GameObject.Find("Pointlight").transform.position = new Vector3(GameObject.Find("Pointlight").transform.position.x + lightDirection, GameObject.Find("Pointlight").transform.position.y, GameObject.Find("Pointlight").transform.position.z); }

		}
	}

	// Function for starting a new game.
	public void StartGame(bool continueGame)
	{
		audSource.PlayOneShot(menuClickSound, 0.75f);
		// With sandbox off the level loads at once; with it on, a call with continueGame false
		// only shows the notification canvas, and a call with true loads the level.
		if (!sandboxToggle.isOn)
		{
			SceneManager.LoadScene("Level");
		}
		else if (!continueGame)
		{
			GameObject.Find("Notification_GUI").GetComponent<Canvas>().enabled = true;
			GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = false;
		}
		else
		{
			SceneManager.LoadScene("Level");
		}
	}

	public void Instructions()
	{
		audSource.PlayOneShot(menuClickSound, 0.75f);
		GameObject.Find("Instructions_GUI").GetComponent<Canvas>().enabled = true;
		GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = false;
	}

	public void Options()
	{
		audSource.PlayOneShot(menuClickSound, 0.75f);
		GameObject.Find("Options_GUI").GetComponent<Canvas>().enabled = true;
		GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = false;
		pauseButton.SetActive(false);
	}

	public void showLeaderboards()
	{
		SocialServices.instance.OnShowLeaderBoard();
	}

	public void showAchievements()
	{
		SocialServices.instance.OnShowAchievements();
	}

	public void Back(int canv)
	{
		audSource.PlayOneShot(menuClickSound, 0.75f);
		// 1, 2 and 3 close the Instructions, Options and Notification canvases; any other value
		// only re-enables the main menu canvas.
		if (canv == 1)
		{
			GameObject.Find("Instructions_GUI").GetComponent<Canvas>().enabled = false;
		}
		else if (canv == 2)
		{
			GameObject.Find("Options_GUI").GetComponent<Canvas>().enabled = false;
		}
		else if (canv == 3)
		{
			GameObject.Find("Notification_GUI").GetComponent<Canvas>().enabled = false;
		}

		GameObject.Find("MainMenu_GUI").GetComponent<Canvas>().enabled = true;
	}

	public void sliderChange(int slider)
	{
		// Check if updating volume
		if (slider == 1)
		{
			GameObject.Find("Audio_Percent").GetComponent<Text>().text = audioSlider.value + "%";
			// Saved as a whole percent and divided by 100 for volume, e.g. 75 gives 0.75.
			PlayerPrefs.SetInt("Audio", (int)audioSlider.value);
			audSource.volume = audioSlider.value / 100;
			if (SceneManager.GetActiveScene().name.Equals("Level"))
			{
				GameObject.Find("Music Source").GetComponent<AudioSource>().volume = audioSlider.value / 100;
			}
		}
		// Else updating turn speed
		else if (slider == 2)
		{
			GameObject.Find("Turn_Percent").GetComponent<Text>().text = System.Convert.ToString(turnSlider.value);
			// GameManager copies this into turnSpeed, with 10 when the key is missing, matching
			// the default here.
			PlayerPrefs.SetFloat("Turn", turnSlider.value);
		}
	}

	public void sandBoxChange()
	{
		audSource.PlayOneShot(toggleSound, 1);
		// Check if toggle ON, save flag with prefs
		if (sandboxToggle.isOn)
		{
			// When GameManager starts with this set to 1, it multiplies health by 10 and divides
			// the rifle fire rate by 3.
			PlayerPrefs.SetInt("Sandbox", 1);
		}
		else
		{
			PlayerPrefs.SetInt("Sandbox", 0);
		}
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	// Function to retrieve prefs for options
	private void getOptionPrefs()
	{
		// Retrieve Audio volume
		if (PlayerPrefs.HasKey("Audio"))
		{
			audioSlider.value = PlayerPrefs.GetInt("Audio");
		}
		else
		{
			// With no saved key the slider starts at 100, so volume becomes 1.
			audioSlider.value = 100;
		}
		audSource.volume = audioSlider.value / 100;

		// If game started, update music source
		if (SceneManager.GetActiveScene().name.Equals("Level"))
		{
			GameObject.Find("Music Source").GetComponent<AudioSource>().volume = audioSlider.value / 100;
		}

		// Retrieve Turn speed
		if (PlayerPrefs.HasKey("Turn"))
		{
			turnSlider.value = PlayerPrefs.GetFloat("Turn");

		}
		else
		{
			turnSlider.value = 10;

		}


		// Retrieve Sandbox mode flag
		if (PlayerPrefs.HasKey("Sandbox"))
		{
			if (PlayerPrefs.GetInt("Sandbox") == 1)
			{
				sandboxToggle.isOn = true;
			}
			else
			{
				sandboxToggle.isOn = false;
			}
		}
		else
		{
			sandboxToggle.isOn = false;
		}
	}
}

/*
 * Runs the player character: it fires pistol or rifle bullets, reloads over a countdown, swaps
 * weapons, takes damage and plays the death screen. Ammo counts, the reload duration and the run
 * statistics live on the GameManager, which this component reads and writes. UI objects are looked
 * up by name in the scene, so those objects must exist under exactly these names. Update drives
 * the reload countdown and the reload prompt, and after deadSequence it types out the end-of-run
 * stats one character at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class CharControl : MonoBehaviour {

    /// <summary>
    /// Compared against "Pistol" and "Rifle"; any other value makes firing and mesh switching do
    /// nothing, and Reload plays the error sound.
    /// </summary>
    public string weapon;
    public GameObject bulletPrefabPistol;
    public GameObject bulletPrefabRifle;
    public Transform bulletSpawnPistol;
    public Transform bulletSpawnRifle;
    public ParticleSystem pistolFlare;
    public ParticleSystem rifleFlare;
    public GameObject fireButton;

    public float bulletSpeed;
    public float rifleFireRate;
    public int health;
    public bool charDead;

    public AudioClip pistolShotSound;
    public AudioClip dryFireSound;
    public AudioClip gunSwapSound;
    public AudioClip playerDeathSound;
    public AudioClip errorReloadSound;
    public AudioClip pistolReloadSound;
    public AudioClip rifleReloadSound;

    private Animator anim;

    private float typeTimer;
    private bool typeTimerToggle;

    private AudioSource audSource;

    private GameManager gm;

    /// <summary>
    /// Full reload duration captured when a reload starts, so Update can restore gm.reloadTimer
    /// after counting it down to zero.
    /// </summary>
    private float tmpReloadTimer;

    /// <summary>
    /// Unpaused time since the stats typewriter was started, used to delay typing until the death
    /// animations have played.
    /// </summary>
    private float wait4SecTimer;

    private Animator reloadAnim;

    private string statsStr;
    private Text statsText;
    private bool reloadToggle;

    private bool ableToFire;
    /// <summary>
    /// Number of characters of statsStr currently shown.
    /// </summary>
    private int statCount;

    // Use this for initialization
    void Start () {
        // Every reference used by the other methods is found here, so those methods rely on Start
        // having run first.
        gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
        fireButton = GameObject.Find ("Fire_Button");
        audSource = GameObject.Find ("Audio Source").GetComponent<AudioSource> ();

        anim = GetComponent<Animator> ();

        reloadAnim = GameObject.Find ("Reload_Bar").GetComponent<Animator> ();
        statsText = GameObject.Find ("Stats_Text").GetComponent<Text>();

        reloadToggle = false;
        // Shows the mesh for whichever weapon was set in the inspector; if it is neither name,
        // both meshes keep their scene state.
        HideGunMesh ();

        statCount = 0;

        charDead = false;
        typeTimerToggle = false;

        health = 100;
        rifleFireRate = 0.075f;
    }
	
	// Update is called once per frame
	void Update () {
        // While reloading, gm.reloadTimer is counted down each frame, e.g. a 1.5 s pistol reload
        // at 60 fps ends after about 90 frames.
        if (reloadToggle)
        {
            gm.reloadTimer -= Time.deltaTime;
            GameObject.Find("Reload").GetComponent<Text>().text = "RELOADING...";
            if (weapon.Equals("Pistol"))
            {
                // The integer chooses the reload bar animation: 1 pistol, 2 rifle, 0 idle.
                reloadAnim.SetInteger("Weapon", 1);
            }
            else if (weapon.Equals("Rifle"))
            {
                reloadAnim.SetInteger("Weapon", 2);
            }

            hideShowReloadBar(1);

            if (gm.reloadTimer <= 0)
            {
                reloadAnim.SetInteger("Weapon", 0);
                reloadToggle = false;
                if (weapon.Equals("Pistol"))
                {
                    gm.ammoCurrentPistol = gm.ammoCapacityPistol;
                }
                else if (weapon.Equals("Rifle"))
                {
                    gm.ammoCurrentRifle = gm.ammoCapacityRifle;
                }
                // Restoring the captured duration makes the next reload start from full length.
                gm.reloadTimer = tmpReloadTimer;
                gm.timesReloaded++;
                GameObject.Find("Reload").GetComponent<Text>().text = "RELOAD";
                hideShowReloadBar(0);
            }
        }
        else if (weapon.Equals("Pistol") && gm.ammoCurrentPistol > 0)
        {
            if (GameObject.Find("Reload").GetComponent<Animator>().GetBool("Reload"))
            {
                GameObject.Find("Reload").GetComponent<Animator>().SetBool("Reload", false);
            }
        }
        else if (weapon.Equals("Pistol") && gm.ammoCurrentPistol == 0)
        {
            if (!GameObject.Find("Reload").GetComponent<Animator>().GetBool("Reload"))
            {
                GameObject.Find("Reload").GetComponent<Animator>().SetBool("Reload", true);
            }
        }
        else if (weapon.Equals("Rifle") && gm.ammoCurrentRifle == 0)
        {
            if (!GameObject.Find("Reload").GetComponent<Animator>().GetBool("Reload"))
            {
                GameObject.Find("Reload").GetComponent<Animator>().SetBool("Reload", true);
            }
        }
        else if (weapon.Equals("Rifle") && gm.ammoCurrentRifle > 0)
        {
            if (GameObject.Find("Reload").GetComponent<Animator>().GetBool("Reload"))
            {
                GameObject.Find("Reload").GetComponent<Animator>().SetBool("Reload", false);
            }
        }

        // Typing waits 4.25 s of unpaused time, then reveals one more character every 0.065 s.
        // Because statCount may equal Length, the last step shows the whole string, and the next
        // step stops typing. A 200-character summary takes about 13 s to type.
        if (typeTimerToggle && !gm.gamePaused) {
            wait4SecTimer += Time.deltaTime;
            if (wait4SecTimer >= 4.25f) {
                typeTimer += Time.deltaTime;
                if (typeTimer >= 0.065f) {
                    if (statCount <= statsStr.Length) {
                        statsText.text = statsStr.Substring (0, statCount);
                        statCount++;
                        typeTimer = 0;
                    } else {
                        typeTimerToggle = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a bullet at the weapon's spawn point, moving forward at bulletSpeed, and destroys it
    /// after 3 s. gm.updateAmmo then accounts for the shot. An empty magazine only plays the
    /// dry-fire click.
    /// </summary>
    public void Fire () {
        // Fire pistol prefab
        if (weapon.Equals ("Pistol")) {
            if (gm.ammoCurrentPistol > 0) {
                GameObject bulletPistol = Instantiate (bulletPrefabPistol, bulletSpawnPistol.position, bulletSpawnPistol.rotation);
                bulletPistol.GetComponent<Rigidbody> ().velocity = bulletPistol.transform.forward * bulletSpeed;
                Destroy (bulletPistol, 3.0f);
                pistolFlare.Play ();
                audSource.PlayOneShot (pistolShotSound);
                gm.updateAmmo ();
                gm.bulletsFired += 1;
            } else {
                audSource.PlayOneShot (dryFireSound);
            }
        }

        // Fire rifle prefab
        else if (weapon.Equals ("Rifle")) {
            if (gm.ammoCurrentRifle > 0) {
                GameObject bulletRifle = Instantiate (bulletPrefabRifle, bulletSpawnRifle.position, bulletSpawnRifle.rotation);
                bulletRifle.GetComponent<Rigidbody> ().velocity = bulletRifle.transform.forward * bulletSpeed;
                Destroy (bulletRifle, 3.0f);
                rifleFlare.Play ();
                audSource.PlayOneShot (pistolShotSound);
                gm.updateAmmo ();
                gm.bulletsFired += 1;
            } else {
                audSource.PlayOneShot (dryFireSound);
            }
        }
	}

    /// <summary>
    /// A reload starts only when the current magazine is not full and no reload is running;
    /// otherwise the quieter error sound plays. The current gm.reloadTimer is kept as the duration
    /// to restore later.
    /// </summary>
    public void Reload()
    {
        if ((weapon.Equals("Pistol")) && (gm.ammoCurrentPistol != gm.ammoCapacityPistol) && (!reloadToggle))
        {
            audSource.PlayOneShot(pistolReloadSound, 1.0f);
            reloadToggle = true;
            tmpReloadTimer = gm.reloadTimer;
        }
        else if ((weapon.Equals("Rifle")) && (gm.ammoCurrentRifle != gm.ammoCapacityRifle) && (!reloadToggle))
        {
            audSource.PlayOneShot(rifleReloadSound, 1.0f);
            reloadToggle = true;
            tmpReloadTimer = gm.reloadTimer;
        }
        else
        {
            audSource.PlayOneShot(errorReloadSound, 0.45f);
        }
    }

    /// <summary>
    /// Swapping cancels a running reload without refilling ammo. audSource.Stop silences the reload
    /// sound, along with anything else playing on that shared source.
    /// </summary>
    public void SwitchWeapon()
    {
        if (reloadToggle)
        {
            reloadToggle = false;
            reloadAnim.SetInteger("Weapon", 0);
            GameObject.Find("Reload").GetComponent<Text>().text = "RELOAD";
            hideShowReloadBar(0);
            audSource.Stop();
        }

        // Any WeaponMode other than 1, including an unset 0, switches to the rifle. Each weapon
        // sets its own reload length: 1.5 s for the pistol, 2.5 s for the rifle.
        if (anim.GetInteger("WeaponMode") == 1)
        {
            anim.SetInteger("WeaponMode", 2);
            weapon = "Pistol";
            gm.reloadTimer = 1.5f;
            HideGunMesh();
        }
        else
        {
            anim.SetInteger("WeaponMode", 1);
            weapon = "Rifle";
            gm.reloadTimer = 2.5f;
            HideGunMesh();
        }

        audSource.PlayOneShot(gunSwapSound, 0.75f);
    }

    /// <summary>
    /// The rifle is built from 27 parts named Rifle_Mesh1 to Rifle_Mesh27. Exactly one weapon is
    /// made visible.
    /// </summary>
    void HideGunMesh()
    {
        if (weapon.Equals("Pistol"))
        {
            for (int i = 1; i < 28; i++)
            {
                GameObject.Find("Rifle_Mesh" + Convert.ToString(i)).GetComponent<MeshRenderer>().enabled = false;
            }

            GameObject.Find("Pistol_Mesh").GetComponent<MeshRenderer>().enabled = true;
        }
        else if (weapon.Equals("Rifle"))
        {
            GameObject.Find("Pistol_Mesh").GetComponent<MeshRenderer>().enabled = false;

            for (int i = 1; i < 28; i++)
            {
                GameObject.Find("Rifle_Mesh" + Convert.ToString(i)).GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Health bands drive the warning light: 31 to 60 gives State 1, 1 to 30 gives State 2, and 0
    /// or below runs the death sequence. Above 60 the light is left as it is. For example, 100
    /// minus 45 leaves 55, which gives State 1.
    /// </summary>
    public void attackCharacter(int damage) {
        health -= damage;
        GameObject.Find("Health").GetComponent<Text>().text = "H " + Convert.ToString (health);

        if (health <= 60 && health > 30) {
            GameObject.Find("Health_Light").GetComponent<Animator>().SetInteger("State", 1);
        } else if (health <= 30 && health > 0) {
            GameObject.Find("Health_Light").GetComponent<Animator>().SetInteger("State", 2);
        } else if (health <= 0) {
            deadSequence ();
        }
    }

    /// <summary>
    /// Disables the attack circle and its collider, unparents the camera so its own animator can
    /// move it, and swaps the game GUI for the game-over screen.
    /// </summary>
    void deadSequence() {
        GameObject.Find ("Attack_Circle").GetComponent<MeshRenderer> ().enabled = false;
        GameObject.Find ("Attack_Circle").GetComponent<CapsuleCollider> ().enabled = false;
        GameObject.Find ("Health").GetComponent<Text> ().text = "H 0";
        anim.SetBool ("Dead", true);

        audSource.PlayOneShot (playerDeathSound);

        GameObject.Find ("Main Camera").transform.SetParent (null);
        GameObject.Find ("Main Camera").GetComponent<Animator> ().enabled = true;
        GameObject.Find ("Game_Over").GetComponent<Animator> ().enabled = true;
        charDead = true;
        GameObject.Find ("Game_GUI").GetComponent<Canvas>().enabled = false;

        // Worked example: score 500, 10 slain, combo 1.5 (counted as 150), 40 bullets, 300 damage,
        // 5 reloads, 20 turns and wave 3 (counted as 30) give a final score of 1055.
        float score = gm.score + gm.enemiesSlain + (gm.highestCombo * 100) + gm.bulletsFired + 
            gm.damageGiven + gm.timesReloaded + gm.turnsMade + (gm.wave * 10);
            
        // The Score line shows gm.score and, after the plus sign, the sum of all bonus terms, so
        // together they add up to the final score.
        statsStr = "Enemies Slain: " + Convert.ToString (gm.enemiesSlain) +
            "\nHighest Combo: x" + gm.highestCombo.ToString ("F1") + " x100" +
            "\nBullets Fired: " + Convert.ToString (gm.bulletsFired) +
            "\nDamage Given: " + Convert.ToString (gm.damageGiven) +
            "\nTimes Reloaded: " + Convert.ToString (gm.timesReloaded) +
            "\nTurns Made: " + Convert.ToString (gm.turnsMade) + 
            "\nWave Reached: " + Convert.ToString (gm.wave) + " x10" +
            "\nScore: " + Convert.ToString (gm.score) + " + " + Convert.ToString (gm.enemiesSlain + (gm.highestCombo * 100)
            + gm.bulletsFired + gm.damageGiven + gm.timesReloaded + gm.turnsMade + (gm.wave * 10));

        // Only non-sandbox runs are reported to the leaderboard and achievements.
        if (!gm.sandBox) {
            statsStr += "\n\nFinal Score: " + Convert.ToString (score);
            ReportScoreAndAchievements(score);
        } else {
            statsStr += "\n\nFinal Score: " + Convert.ToString (score) + " (NOT RANKED)";
        }

        // Sandbox is tested first so only ranked runs are checked and saved as the high score.
        if (!gm.sandBox && gm.checkHighScore (score)) {
            statsStr += "\nHigh Score: " + Convert.ToString (score) + " (NEW RECORD)";
        } else if (!gm.sandBox && !gm.checkHighScore (score)) {
            // When the record is not beaten, the stored Highscore preference is shown instead.
            // Sandbox runs get no high score line.
            statsStr += "\nHigh Score: " + Convert.ToString (PlayerPrefs.GetFloat ("Highscore"));
        }

        // Starts the typewriter in Update. The text is built in full before this flag is set.
        typeTimerToggle = true;
    }

    /// <summary>
    /// 0 hides the reload bar and its line; any other value shows them.
    /// </summary>
    void hideShowReloadBar(int onOff)
    {
        if (onOff == 0)
        {
            GameObject.Find("Reload_Bar").GetComponent<Image>().enabled = false;
            GameObject.Find("Reload_Line").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject.Find("Reload_Bar").GetComponent<Image>().enabled = true;
            GameObject.Find("Reload_Line").GetComponent<Text>().text = "__________";
        }
    }

    /// <summary>
    /// Logs the outcome of each asynchronous social-platform callback.
    /// </summary>
    void OnAction(string val, bool success)
    {
        Debug.Log(val + " " + success);
    }

    /// <summary>
    /// Nothing is sent unless the local user is signed in. The score is scaled by 100 and truncated
    /// to an int, e.g. 1055 becomes 105500.
    /// </summary>
    void ReportScoreAndAchievements(float score) {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore ((int)(score*100), GooglePlayManager.LeaderBoardID, success =>
            {
                OnAction("Leaderboard Update:", success);
            });

            foreach (string[] achieve in GooglePlayManager.Achievements)
            {
                // Each achievement entry holds an id and a kill target. Progress is the kill count
                // as a percentage of that target, capped at 100, so 30 kills toward a target of 50
                // reports 60.
                float achieveBar = ((float)gm.enemiesSlain / Int32.Parse(achieve[1])) * 100;
                if (achieveBar > 100)
                {
                    achieveBar = 100;
                }
                Social.ReportProgress(achieve[0], achieveBar, success =>
                {
                    OnAction("Achievement Update:", success);
                });
            }
        }
    }
}

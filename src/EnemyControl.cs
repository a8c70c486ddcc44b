using UnityEngine;

public class EnemyControl : MonoBehaviour {

	private int startHealth;
	public int health;
	public GameObject death_explosion;
	
	private Animator anim;
	private GameManager gm;
	private CharControl myChar;
	
	private float deathTimer;
	private float attackTimer;
	private float stepTimer;
	private float hitTimer;
	
	private bool hitLight;
	private int ranDeath;
	
	private bool bossHalfHealth;
	public GameObject sparkPrefab;
	
	AudioSource audSource;
	public AudioClip robotDieSound1;
	public AudioClip robotDieSound2;
	public AudioClip metalStepSound;

	// Use this for initialization
	void Start () {
	
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		myChar = GameObject.Find("Character").GetComponent<CharControl>();
		
		anim = GetComponent<Animator>();
		
		// Starting at 1.3 makes the first hit land 1.3 seconds after entering the attack circle
		// instead of the full 2.6.
		attackTimer = 1.3f;
		
		bossHalfHealth = true;
		
		//Randomly choose a walk animation for the mob to start with at the start of the game
		int ranWalk = Random.Range(1, 4);
		
		if(ranWalk == 1){
			anim.SetInteger ("Walk_Style", 1);
		} else if(ranWalk == 2){
			anim.SetInteger ("Walk_Style", 2);
		} else if(ranWalk == 3){
			anim.SetInteger ("Walk_Style", 3);
		}

		//Determine Health of Enemies based on if they are a boss or a normal enemy
		if(gameObject.name != "Z_Bot(Clone)"){
			//Normal Enemy
			health = (gm.wave * 3) + 60;
		} else {
			//Boss
			health = (gm.wave * 20) + 560;
			// Only bosses set startHealth; for normal enemies it stays 0, so the half-health spark
			// check below also requires the boss name. Example: wave 2 boss starts at 600, sparks
			// at 300 or below.
			startHealth = health;
		}
		
		audSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {
	
		//When the Enemy has run out of health...
		if(health <= 0){
			
			// The death animation plays for 3.5 seconds before the explosion replaces the robot.
			deathTimer += Time.deltaTime;
			
			if(deathTimer >= 3.5f){
				playDeathExplosion();
			}
			
		} else {
			
			//While alive, make metal step noise while moving
			if(!anim.GetBool("Attack") && anim.GetInteger("Walk_Style") != 0 && !gm.gamePaused){
				stepTimer += Time.deltaTime;
				if(stepTimer >= 2.6f){
					audSource.PlayOneShot(metalStepSound);
					stepTimer = 0;
				}
			}
			
		}
		
		
		//When Enemy is in attack circle, have them hit every 2.6 seconds
		if(GetComponent<Collider>().bounds.Intersects(GameObject.Find("Attack_Circle").GetComponent<Collider>().bounds) && health > 0 && !gm.gamePaused){
			anim.SetBool("Attack", true);
			attackTimer  += Time.deltaTime;
			if(attackTimer >= 2.6f){
				GameObject.Find("Hit_Light").GetComponent<Light>().enabled = true;
				if(gameObject.name != "Z_Bot(Clone)"){
					myChar.attackCharacter(3);
				} else {
					myChar.attackCharacter(10);
				}
				hitLight = true;
				attackTimer = 0;
			}
		}
		//When the player is dead, stop enemies from attacking and having them return back to their idle animation
		if(myChar.charDead){
			anim.SetBool("Attack", false);
			anim.SetInteger("Walk_Style", 0);
		}
		
		//Have light only stay up for 0.15f so it looks like an attack
		if(hitLight){
			hitTimer += Time.deltaTime;
			if(hitTimer >= 0.15f){
				GameObject.Find("Hit_Light").GetComponent<Light>().enabled = false;
				hitTimer = 0;
				hitLight = false;
			}
		}

	}
	
	//Subtract Health function allowing for abilities the player has to take health of a mob/enemies
	public void subtractHealth(int healthLoss){
		health = health - healthLoss;
		
		//Each time player hits this enemy, add to the amount of damage given in gamemanager (for score calculation)
		gm.damageGiven += healthLoss;
		
		//Only spawns when boss is half dead, health is half, and bossHalfHealth is enabled
		if(health <= startHealth / 2 && bossHalfHealth && gameObject.name == "Z_Bot(Clone)")  {
			bossHalfHealth = false;
			GameObject sp = Instantiate(sparkPrefab, transform.position, transform.rotation, GameObject.Find("Enemies").transform);
			// Reparenting to the robot makes the sparks follow it and be destroyed with it.
			sp.transform.parent = gameObject.transform;
			sp.transform.localPosition = new Vector3(0f, 1.25f, 0f);
			sp.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		}
		
		//When the enemy has died, play death animation, add tonext combo, add to scor, and play death sound for one shot.
		//According to which robot I am killing depends on how much to add to score.
		if(health <= 0){
			ranDeath = Random.Range(1, 3);
			// Raising the collider centre to 10 moves it away from the robot while the 3.5 second
			// death timer runs, so the Attack_Circle intersection test below no longer sees it.
			gameObject.GetComponent<BoxCollider>().center = new Vector3(gameObject.GetComponent<BoxCollider>().center.x, 10F, gameObject.GetComponent<BoxCollider>().center.z);
			anim.SetInteger("Death", ranDeath);
			gm.updateCombo();
			gm.enemiesAlive -= 1;
			gm.enemiesSlain += 1;
			if(gameObject.name != "Z_Bot(Clone)"){
				gm.updateScore(1);
			}
			else{
				gm.updateScore(2);
			}
			
			//Play Robot Die Sound 1
			audSource.PlayOneShot(robotDieSound1);

		}
	}
	
	//call this function to play the death effect explosion ontop of the robot
	//Then have the robot disappear.
	private void playDeathExplosion(){
		GameObject gobj = Instantiate(death_explosion);
		// Y is set to 0 so the explosion sits on the ground, not at the robot's pivot height.
		gobj.transform.position = new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z);
		// The explosion object removes itself after 3 seconds; the robot goes immediately.
		Destroy(gobj, 3);
		Destroy(gameObject);
	}
	
}

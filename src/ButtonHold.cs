/*
 * Turns presses and releases on each on-screen button, told apart by object name, into firing and
 * turning. A press sets a held flag, and a direction button also writes gm.charLookDirection,
 * which the alert zones read. Update acts on the held flags every frame. A release clears the
 * flag, and a direction button also adds one to gm.turnsMade.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonHold : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    private CharControl myChar;
    /// <summary>
    /// Seconds gathered toward the next rifle shot. It is not reset on release, so time left over
    /// carries into the next hold.
    /// </summary>
    private float timer;
    private bool startFire;

    // Char Turning
    private bool turnN;
    private bool turnS;
    private bool turnE;
    private bool turnW;

    private GameManager gm;

    // Use this for initialization
    void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        myChar = GameObject.Find("Character").GetComponent<CharControl>();
        startFire = false;
        turnN = false;
        turnS = false;
        turnE = false;
        turnW = false;
        timer = 0f;
    }
	
	// Update is called once per frame
	void Update () {
        // The rifle fires again and again while held. With rifleFireRate 0.1 and 0.016 s frames,
        // the timer reaches 0.112 on the seventh frame, fires and restarts at 0.
        if (startFire && myChar.weapon.Equals("Rifle")) {

            timer += Time.deltaTime;

            if (timer >= myChar.rifleFireRate) {
                myChar.Fire();
                timer = 0f;
            }
        }
        
        // Enables slow character rotation
        if (turnN) {
            // N and S slerp toward fixed yaws of 85.5 and -94.5 degrees, covering a fraction
            // deltaTime*turnSpeed of the remaining angle each frame. E and W aim 10 degrees past
            // the current yaw every frame, so the character keeps turning while the button is
            // held.
            GameObject.Find("Character").transform.rotation = Quaternion.Slerp(GameObject.Find("Character").transform.rotation, Quaternion.Euler(0, 85.5f, 0), Time.deltaTime * gm.turnSpeed);
        }
        if (turnS) {
            GameObject.Find("Character").transform.rotation = Quaternion.Slerp(GameObject.Find("Character").transform.rotation, Quaternion.Euler(0, -94.5f, 0), Time.deltaTime * gm.turnSpeed);
        }
        if (turnE) {
            GameObject.Find("Character").transform.rotation = Quaternion.Slerp(GameObject.Find("Character").transform.rotation, Quaternion.Euler(0, GameObject.Find("Character").transform.eulerAngles.y + 10f, 0), Time.deltaTime * gm.turnSpeed);
        }
        if (turnW) {
            GameObject.Find("Character").transform.rotation = Quaternion.Slerp(GameObject.Find("Character").transform.rotation, Quaternion.Euler(0, GameObject.Find("Character").transform.eulerAngles.y - 10f, 0), Time.deltaTime * gm.turnSpeed);
        }

    }
    
    public void OnPointerDown(PointerEventData e) {
        if (gameObject.name.Equals("Fire_Button")) {
            startFire = true;
            // The pistol fires once per press, and the rifle fires from Update instead.
            if (myChar.weapon.Equals("Pistol")) {
                myChar.Fire();
            }
        } else if (gameObject.name.Equals("N_Button")) {
            turnN = true;
            gm.charLookDirection = "N";
        } else if (gameObject.name.Equals("S_Button")) {
            turnS = true;
            gm.charLookDirection = "S";
        } else if (gameObject.name.Equals("E_Button")) {
            turnE = true;
            gm.charLookDirection = "E";
        } else if (gameObject.name.Equals("W_Button")) {
            turnW = true;
            gm.charLookDirection = "W";
        }
    }

    public void OnPointerUp(PointerEventData e) {
        if (gameObject.name.Equals("Fire_Button")) {
            startFire = false;
        } else if (gameObject.name.Equals("N_Button")) {
            turnN = false;
            gm.turnsMade += 1;
        } else if (gameObject.name.Equals("S_Button")) {
            turnS = false;
            gm.turnsMade += 1;
        } else if (gameObject.name.Equals("E_Button")) {
            turnE = false;
            gm.turnsMade += 1;
        } else if (gameObject.name.Equals("W_Button")) {
            turnW = false;
            gm.turnsMade += 1;
        }
    }
}

/*
 * Drives three on-screen markers that warn of enemies to the player's sides or behind. Each of
 * four trigger zones carries a copy, told apart by object name. While an enemy stays in a zone,
 * the copy sets that zone's flag on the shared GameManager and lights the marker for that compass
 * side, taken relative to gm.charLookDirection, with a ping. Each stay call then switches off
 * markers whose zone flag is clear, and OnTriggerExit clears a zone's flag once no enemy overlaps
 * it.
 */
using UnityEngine;
using System;

public class AlertDetection : MonoBehaviour {

    private GameManager gm;

    /// <summary>
    /// Each marker is driven through its bool parameter "On", and the code reads that parameter
    /// back as the record of whether the marker is lit.
    /// </summary>
    private Animator leftAlert;
    private Animator rightAlert;
    private Animator downAlert;
    private AudioSource audSource;

    public AudioClip pingSound;

    // Use this for initialization
    void Start () {
        // Every object is found by name, so all of these must exist in the scene, and the trigger
        // callbacks use these fields without null checks.
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        leftAlert = GameObject.Find("Left_Alert").GetComponent<Animator>();
        rightAlert = GameObject.Find("Right_Alert").GetComponent<Animator>();
        downAlert = GameObject.Find("Down_Alert").GetComponent<Animator>();

        audSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();
    }

    private float pingWaitTime;

    /// <summary>
    /// Runs for any collider inside the zone, not only enemies, so the clearing steps below also
    /// run when a non-enemy stays here.
    /// </summary>
    void OnTriggerStay(Collider col) {
        // A marker is lit only while it is off, so the ping plays once, when the marker turns on,
        // not on every physics step. For the N zone, facing W puts north on the right, facing S
        // puts it behind (down), and facing E puts it on the left. Facing N lights nothing. The
        // zone flag is set only in the call that lights a marker.
        if (gameObject.name.Equals("N_Detect")) {
            if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("W") && !rightAlert.GetBool("On")) {
                rightAlert.SetBool("On", true);
                gm.enemyOnN = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("S") && !downAlert.GetBool("On")) {
                downAlert.SetBool("On", true);
                gm.enemyOnN = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("E") && !leftAlert.GetBool("On")) {
                leftAlert.SetBool("On", true);
                gm.enemyOnN = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            }
        } else if (gameObject.name.Equals("S_Detect")) {
            if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("E") && !rightAlert.GetBool("On")) {
                rightAlert.SetBool("On", true);
                gm.enemyOnS = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("N") && !downAlert.GetBool("On")) {
                downAlert.SetBool("On", true);
                gm.enemyOnS = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("W") && !leftAlert.GetBool("On")) {
                leftAlert.SetBool("On", true);
                gm.enemyOnS = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            }
        } else if (gameObject.name.Equals("E_Detect")) {
            if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("N") && !rightAlert.GetBool("On")) {
                rightAlert.SetBool("On", true);
                gm.enemyOnE = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("W") && !downAlert.GetBool("On")) {
                downAlert.SetBool("On", true);
                gm.enemyOnE = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("S") && !leftAlert.GetBool("On")) {
                leftAlert.SetBool("On", true);
                gm.enemyOnE = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            }
        } else if (gameObject.name.Equals("W_Detect")) {
            if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("S") && !rightAlert.GetBool("On")) {
                rightAlert.SetBool("On", true);
                gm.enemyOnW = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("E") && !downAlert.GetBool("On")) {
                downAlert.SetBool("On", true);
                gm.enemyOnW = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            } else if (col.tag.Equals("Enemy") && gm.charLookDirection.Equals("N") && !leftAlert.GetBool("On")) {
                leftAlert.SetBool("On", true);
                gm.enemyOnW = true;
                audSource.PlayOneShot(pingSound, 0.5f);
            }
        }

        // These twelve checks pair a facing with the zone each marker maps to, the inverse of the
        // lighting table above. Each one switches a marker off when its zone flag is clear.
        // Example: facing N, right maps to E, left to W and down to S, so with only enemyOnW set,
        // only the left marker stays lit.
        if (gm.charLookDirection.Equals("N") && !gm.enemyOnE) {
            rightAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("N") && !gm.enemyOnW) {
            leftAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("N") && !gm.enemyOnS) {
            downAlert.SetBool("On", false);
        }

        if (gm.charLookDirection.Equals("S") && !gm.enemyOnW) {
            rightAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("S") && !gm.enemyOnE) {
            leftAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("S") && !gm.enemyOnN) {
            downAlert.SetBool("On", false);
        }

        if (gm.charLookDirection.Equals("E") && !gm.enemyOnS) {
            rightAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("E") && !gm.enemyOnN) {
            leftAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("E") && !gm.enemyOnW) {
            downAlert.SetBool("On", false);
        }

        if (gm.charLookDirection.Equals("W") && !gm.enemyOnN) {
            rightAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("W") && !gm.enemyOnS) {
            leftAlert.SetBool("On", false);
        }
        if (gm.charLookDirection.Equals("W") && !gm.enemyOnE) {
            downAlert.SetBool("On", false);
        }

        // When the zone the player faces holds an enemy, at most one marker is switched off per
        // call: the first of right, left and down that is lit and whose mapped zone is clear.
        if (gm.charLookDirection.Equals("N") && gm.enemyOnN) {
            if (rightAlert.GetBool("On") && !gm.enemyOnE) {
                rightAlert.SetBool("On", false);
            } else if (leftAlert.GetBool("On") && !gm.enemyOnW) {
                leftAlert.SetBool("On", false);
            } else if (downAlert.GetBool("On") && !gm.enemyOnS) {
                downAlert.SetBool("On", false);
            }
        } else if (gm.charLookDirection.Equals("S") && gm.enemyOnS) {
            if (rightAlert.GetBool("On") && !gm.enemyOnW) {
                rightAlert.SetBool("On", false);
            } else if (leftAlert.GetBool("On") && !gm.enemyOnE) {
                leftAlert.SetBool("On", false);
            } else if (downAlert.GetBool("On") && !gm.enemyOnN) {
                downAlert.SetBool("On", false);
            }
        } else if (gm.charLookDirection.Equals("E") && gm.enemyOnE) {
            if (rightAlert.GetBool("On") && !gm.enemyOnS) {
                rightAlert.SetBool("On", false);
            } else if (leftAlert.GetBool("On") && !gm.enemyOnN) {
                leftAlert.SetBool("On", false);
            } else if (downAlert.GetBool("On") && !gm.enemyOnW) {
                downAlert.SetBool("On", false);
            }
        } else if (gm.charLookDirection.Equals("W") && gm.enemyOnW) {
            if (rightAlert.GetBool("On") && !gm.enemyOnN) {
                rightAlert.SetBool("On", false);
            } else if (leftAlert.GetBool("On") && !gm.enemyOnS) {
                leftAlert.SetBool("On", false);
            } else if (downAlert.GetBool("On") && !gm.enemyOnE) {
                downAlert.SetBool("On", false);
            }
        }
    }

    /// <summary>
    /// Clears the zone flag once no enemy is left in the zone; markers go dark in OnTriggerStay,
    /// or here when no zone has an enemy in it.
    /// </summary>
    void OnTriggerExit(Collider col) {
        // Scans every enemy in the scene and keeps the flag set while any enemy's collider bounds
        // still overlap this zone's bounds. Bounds are axis-aligned boxes, so a rotated collider
        // can count as overlapping a little beyond its real edge.
        if (col.gameObject.tag.Equals("Enemy")) {
            foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
                if (enemy.GetComponent<Collider>().bounds.Intersects(GetComponent<Collider>().bounds)) {
                    return;
                }
            }
            if (gameObject.name.Equals("N_Detect")) {
                gm.enemyOnN = false;
            } else if (gameObject.name.Equals("S_Detect")) {
                gm.enemyOnS = false;
            } else if (gameObject.name.Equals("E_Detect")) {
                gm.enemyOnE = false;
            } else if (gameObject.name.Equals("W_Detect")) {
                gm.enemyOnW = false;
            }
            // Markers are switched off here only when all four flags are clear. Otherwise the
            // clearing steps in OnTriggerStay handle them.
            if (!gm.enemyOnN && !gm.enemyOnS && !gm.enemyOnE && !gm.enemyOnW) {
                leftAlert.SetBool("On", false);
                rightAlert.SetBool("On", false);
                downAlert.SetBool("On", false);
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }
}

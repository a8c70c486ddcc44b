/*
 * Handles a laser bolt's collisions. On an enemy, the bolt plays one of three hit sounds, spawns
 * hit effects, deals damage by bolt type and is removed. On an "Other" surface, it spawns the
 * effects and is removed. Anything else only schedules the bolt's removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletKill : MonoBehaviour {

    public GameObject bulletHit;
    private AudioSource audSource;

    public AudioClip hit1;
    public AudioClip hit2;
    public AudioClip hit3;

    // Use this for initialization
    void Start () {
        audSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {

    }

    void OnCollisionEnter(Collision col) {
        if (col.collider.tag.Equals("Enemy")) {
            // Random.Range with int arguments excludes the upper bound, so ran is 1, 2 or 3.
            int ran = Random.Range(1, 4);
            if (ran == 1) {
                audSource.PlayOneShot(hit1);
            } else if (ran == 2) {
                audSource.PlayOneShot(hit2);
            } else if (ran == 3) {
                audSource.PlayOneShot(hit3);
            }

            // Spawns one effect per contact point, and each effect is destroyed after one second.
            foreach (ContactPoint point in col.contacts) {
                GameObject myHit = Instantiate(bulletHit);
                myHit.transform.position = point.point;
                Destroy(myHit, 1f);
            }

            // Damage is chosen by the name Unity gives a prefab clone: 25 for the pistol bolt and
            // 15 for the rifle bolt. No damage is dealt once health is 0 or less.
            if (gameObject.name.Equals("Pistol_Laser(Clone)") && col.gameObject.GetComponent<EnemyControl>().health > 0) {
                col.gameObject.GetComponent<EnemyControl>().subtractHealth(25);
            } else if (gameObject.name.Equals("Rifle_Laser(Clone)") && col.gameObject.GetComponent<EnemyControl>().health > 0) {
                col.gameObject.GetComponent<EnemyControl>().subtractHealth(15);
            }

            Destroy(gameObject);
        } else if (col.collider.tag.Equals("Other")) {
            foreach (ContactPoint point in col.contacts) {
                GameObject myHit = Instantiate(bulletHit);
                myHit.transform.position = point.point;
                Destroy(myHit, 1f);
            }

            Destroy(gameObject);
        } else {
            // Here the bolt lasts 2.5 more seconds.
            Destroy(gameObject, 2.5f);
        }
        
    }
}

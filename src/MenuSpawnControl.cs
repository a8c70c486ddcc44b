using System;
using UnityEngine;

// Controls all robot game objects in the main menu.
// Spawns a new robot game object at a random spawn location.
public class MenuSpawnControl : MonoBehaviour
{
	// Robot prefab.
	private GameObject robotPrefab;

	// Use this for initialization
	void Start()
    {
		// New robots are cloned from this scene object, so it must stay named "Menu_X_Bot" and
		// must not be destroyed first.
		robotPrefab = GameObject.Find("Menu_X_Bot");

        // Get range to determine random walking animation.
		int randomWalking = UnityEngine.Random.Range(1, 4);
		gameObject.GetComponent<Animator>().SetInteger("Walk", randomWalking);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // Spawn a new robot upon collision of left or right kill box.
    void OnCollisionEnter(Collision col)
    {
        // Get a random number for location to spawn.
		int rando = UnityEngine.Random.Range(0, 9);

		// A new robot will spawn on the opposite side of this collision.
        // Spawn a new robot and attach a new MenuSpawnControl component to it.
		if (col.gameObject.name.Equals("Kill_Left"))
        {
			Transform spawnLocation = GameObject.Find("LSpawn_1 (" + System.Convert.ToString(rando) + ")").GetComponent<Transform>();
			GameObject newRobot = Instantiate(robotPrefab, spawnLocation.position, spawnLocation.rotation, GameObject.Find("Bots").transform);
			// Clones need their own copy of this component so they spawn a replacement in turn,
			// keeping the robot count steady.
			newRobot.AddComponent<MenuSpawnControl>();
        }
        else
        {
			// Any collision that is not Kill_Left, including with another robot, lands here and
			// respawns on the right.
			Transform spawnLocation = GameObject.Find("RSpawn_1 (" + System.Convert.ToString(rando) + ")").GetComponent<Transform>();
			GameObject newRobot = Instantiate(robotPrefab, spawnLocation.position, spawnLocation.rotation, GameObject.Find("Bots").transform);
			newRobot.AddComponent<MenuSpawnControl>();
        }

		// Destroy this robot upon collision.
		Destroy (gameObject);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the ad banner when this scene object starts; needs the feed controller instance to exist
/// first.
/// </summary>
public class BannerHiderMain : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Show Banner
        AdkCustomFeed.Scripts.CustomFeedController.Instance.gameObject.GetComponentInChildren<AdkCustomFeed.Scripts.AdController>().ShowBanner();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

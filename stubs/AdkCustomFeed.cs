// Stand-in for the ad SDK's custom feed (AdkCustomFeed): one controller object kept across scene
// loads, whose AdController records and prints whether the banner is shown. It shows no ads.
using UnityEngine;

namespace AdkCustomFeed.Scripts
{
	public class CustomFeedController : MonoBehaviour
	{
		private static CustomFeedController instance;

		public static CustomFeedController Instance
		{
			get
			{
				if (instance == null)
				{
					var feed = new GameObject("CustomFeed");
					DontDestroyOnLoad(feed);
					instance = feed.AddComponent<CustomFeedController>();
					var banner = new GameObject("Banner");
					banner.transform.SetParent(feed.transform);
					banner.AddComponent<AdController>();
				}
				return instance;
			}
		}
	}

	public class AdController : MonoBehaviour
	{
		public bool bannerShown;

		public void ShowBanner()
		{
			bannerShown = true;
			Debug.Log("Banner shown");
		}

		public void HideBanner()
		{
			bannerShown = false;
			Debug.Log("Banner hidden");
		}
	}
}

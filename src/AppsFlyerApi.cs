using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AppID is only stored here; nothing in this class reads it.
/// </summary>
public class AppsFlyerApi : MonoBehaviour {

    public string AppID;

    // Use this for initialization
    void Start() {
    }
}

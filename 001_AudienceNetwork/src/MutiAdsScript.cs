using UnityEngine;

/// <summary>
/// _ShowAds does nothing, so callers get no effect from it.
/// </summary>
public class MutiAdsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void _ShowAds(){
	}
}

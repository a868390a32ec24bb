using UnityEngine;
using MadLevelManager;

public class ApplovinAds : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	
	{
		// Initializes the SDK and shows an interstitial as soon as this object starts.
		AppLovin.SetSdkKey ("YOUR_APPLOVIN_SDK_KEY");
		AppLovin.InitializeSdk ();
		AppLovin.ShowInterstitial ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Initializes the SDK again before each interstitial request.
	/// </summary>
	public void PopularGames ()
	{

		AppLovin.InitializeSdk ();	
		AppLovin.ShowInterstitial ();
	}
}

// AppLovin ad SDK stand-in: no network and no ads; an interstitial is only printed.
using UnityEngine;

public static class AppLovin
{
	public static void SetSdkKey(string key) { }

	public static void InitializeSdk() { }

	public static void ShowInterstitial()
	{
		Debug.Log("AppLovin interstitial shows");
	}
}

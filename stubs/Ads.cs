// Stand-in for the ad service (AdManager) and PelleTec's cross-promotion (PelleTecMoreAppController):
// nothing is shown or loaded; each request is printed with Debug.Log.
using UnityEngine;

public static class AdManager
{
	public static void ShowBanner()
	{
		Debug.Log("AdManager: show banner");
	}

	public static void HideBanner()
	{
		Debug.Log("AdManager: hide banner");
	}

	public static void ShowInterstitial()
	{
		Debug.Log("AdManager: show interstitial");
	}

	public static void LogScreen(string screenName)
	{
		Debug.Log("AdManager: log screen " + screenName);
	}

	public static void Rate()
	{
		Debug.Log("AdManager: rate");
	}
}

public class PelleTecMoreAppController
{
	public static readonly PelleTecMoreAppController instance = new PelleTecMoreAppController();

	/// <summary>Loaded only when the host's `ads loaded` sets it; until then the more-app view is never offered.</summary>
	public bool isLoaded;

	public void ShowSmartMoreApp()
	{
		Debug.Log("PelleTecMoreAppController: show smart more app");
	}
}

// Stand-in for the ad service: it shows no ad and only logs the calls.
using UnityEngine;

public enum AD_MODE
{
	CROSS
}

public enum AD_POS
{
	BOTTOM
}

public class Facade
{
	static Facade instance = new Facade();

	public static Facade Instance
	{
		get { return instance; }
	}

	public void CloseBanner()
	{
		Debug.Log("Ads: CloseBanner");
	}

	public void ShowAd(AD_MODE mode, AD_POS position)
	{
		Debug.Log("Ads: ShowAd " + mode + " " + position);
	}
}

// Stand-in for the game's ads (Unity Ads and the interstitial script on "publicidad"): no ad is fetched or shown,
// each call prints what it would show.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		/// <summary>What the next video answers: Finished unless a test sets another.</summary>
		public static ShowResult resultado = ShowResult.Finished;
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("ad: " + placementId + " " + resultado);
			showOptions.resultCallback(resultado);
		}
	}
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	bool listo;
	public void PreparaCompleto() => listo = true;
	public void ShowInterstitial()
	{
		Console.WriteLine(listo ? "interstitial shown" : "interstitial not ready");
		listo = false;
	}
}

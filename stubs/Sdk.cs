// Stand-ins for the phone's SDKs: Adunion4Unity (the ad SDK: shows nothing, logs each call), PaymentSDK (the billing
// SDK: every charge answers unpaid and credits nothing, there is no gift) and JiFei (the billing wrapper: music on,
// share and rate only logged, ExitGame quits the application).
using UnityEngine;

/// <summary>
/// The ad SDK: no ad is shown; each call is logged.
/// </summary>
public class Adunion4Unity
{
	private static Adunion4Unity m_instance;

	public static Adunion4Unity Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new Adunion4Unity();
			}
			return m_instance;
		}
	}

	public void showInterstitialAd(string place)
	{
		Debug.Log("Adunion4Unity.showInterstitialAd(" + place + ")");
	}

	public void showBannerAd(int position)
	{
		Debug.Log("Adunion4Unity.showBannerAd(" + position + ")");
	}

	public void closeBannerAd()
	{
		Debug.Log("Adunion4Unity.closeBannerAd()");
	}
}

/// <summary>
/// The billing SDK: nothing is ever paid, so nothing is credited and no gift is waiting.
/// </summary>
public class PaymentSDK
{
	private static PaymentSDK m_instance;

	public static PaymentSDK getInstance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new PaymentSDK();
			}
			return m_instance;
		}
	}

	public void doCharge(int id)
	{
		Debug.Log("PaymentSDK.doCharge(" + id + "): unpaid, nothing credited");
	}

	public bool haveGift()
	{
		return false;
	}

	public void startExchangeGift(int id)
	{
		Debug.Log("PaymentSDK.startExchangeGift(" + id + ")");
	}

	public void startGetFreeKey(int id)
	{
		Debug.Log("PaymentSDK.startGetFreeKey(" + id + ")");
	}
}

/// <summary>
/// The billing wrapper: the music setting is on (the menu keeps the player's volume), share and rate are logged,
/// and ExitGame leaves the game.
/// </summary>
public class JiFei
{
	private static JiFei m_instance;

	public static JiFei instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new JiFei();
			}
			return m_instance;
		}
	}

	public bool isMusic = true;

	public void Share()
	{
		Debug.Log("JiFei.Share()");
	}

	public void Rate()
	{
		Debug.Log("JiFei.Rate()");
	}

	public void ExitGame()
	{
		Debug.Log("JiFei.ExitGame()");
		Application.Quit();
	}
}

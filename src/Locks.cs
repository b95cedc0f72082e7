using Billing;
using UnityEngine;

public enum Device { iPhone, iPad, AndroidPhone, AndroidTablet }
public enum OS { Android }
public enum Store { iOS, GooglePlay, Amazon }
public enum Quality { High }
public enum Level { Baby, Toddler }

/// <summary>
/// The device, store and level state the scenes share, and the purchases, which the app store
/// answers; the answer goes to notificationListener under Prefs' callback names, and a restore's
/// success also as the main menu's RestoreFinished. Each screen takes the answers it has.
/// </summary>
[System.Serializable]
public class Locks : MonoBehaviour {
	public static Device device ;
	
	public static OS os ;
	
	public static Level level ;
	
	public static Store store ;
	
	public static Quality quality ;
	
	public static string vehicleName ;
	
	public static GameObject notificationListener ;
	
	public static bool enUS ;
	
	public static bool launchingOptionsFromPlaneSelect ;
	
	public static void PurchaseFullGame ()  {
		var error = AppStore.Purchase("FullGame");
		if (error == null) Unlock();
		Answer(error);
	}
	
	public static void PurchaseSpecial ()  {
		Answer(AppStore.Purchase("Special"));
	}
	
	public static void PurchaseStarsOne ()  {
		Answer(AppStore.Purchase("StarsOne"));
	}
	
	public static void PurchaseStarsTwo ()  {
		Answer(AppStore.Purchase("StarsTwo"));
	}
	
	public static void PurchaseStarsThree ()  {
		Answer(AppStore.Purchase("StarsThree"));
	}
	
	public static void RestorePurchase ()  {
		if (AppStore.Restore("FullGame")) {
			Unlock();
			Notify("RestoreSuccessful", null);
			Notify("RestoreFinished", null);
		}
		else Notify("RestoreFailed", null);
	}
	
	// A paid full game is kept as "bought", which the store screen reads.
	private static void Unlock ()  {
		PlayerPrefs.SetInt("bought", 1);
	}
	
	private static void Answer ( string error )  {
		if (error == null) Notify("PurchaseSuccessful", null); else Notify("PurchaseFailed", error);
	}
	
	private static void Notify ( string message , string error )  {
		if (notificationListener) notificationListener.SendMessage(message, error, SendMessageOptions.DontRequireReceiver);
	}
	
}

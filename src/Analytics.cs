/*
 * Front end for analytics events: a singleton found in the scene forwards each event to the game
 * server, can also mirror it to Google Analytics, and records store purchases there as an item
 * plus a transaction.
 */
using UnityEngine;

public class Analytics : MonoBehaviour {
	public GoogleAnalyticsV4 googleAnalytics;

	private static Analytics Inst = null;

	/// <summary>
	/// Searches the scene for the Analytics component on first access and again whenever the cached
	/// one has been destroyed, since a destroyed object tests false.
	/// </summary>
	public static Analytics Instance {
		get {
			if (!Inst)
				Inst = FindObjectOfType(typeof(Analytics)) as Analytics  ;
			return Inst;
		}
	}

	void Awake() {


	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void GenericSendEvent(string category, string action, string label, int value = 0, bool sendToGoogle = false) {

		// While the simulator runs, nothing is sent to the server or to Google.
		if (Simulator.IsRunning) {
			return;
		}
			
		ServerCommunication.Instance.SendAnalyticsEvent(category, action, label, value);

		if (sendToGoogle) {
			GenericSendGoogleEvent(category, action, label, value);
		}

	}

	public void GenericSendGoogleEvent(string category, string action, string label, int value) {
		googleAnalytics.LogEvent(category, action, label, value);
	}

	public void GenericSendGoogleTransaction(string transactionId, string name, string sku, string category, double price, int value) {
		googleAnalytics.LogItem(transactionId, name, sku, category, price, value);
		// Logged after the item under the same transaction id, with price as revenue and zero tax
		// and shipping.
		googleAnalytics.LogTransaction(transactionId, "In-Game Store", price, 0, 0);
	}
}

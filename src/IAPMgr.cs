using UnityEngine;
using System.Collections;

/// <summary>
/// In-app purchases of karma: the app store's billing service is asked, and only a paid answer adds
/// the product's karma.
/// </summary>
public class IAPMgr : MonoBehaviour
{
	public static IAPMgr instance;

	// products by index (the buy buttons' elemInt)
	public string[] productIds = { "karma_1000", "karma_2500", "karma_6000" };
	public int[] productKarma = { 1000, 2500, 6000 };

	void Awake()
	{
		instance = this;
	}

	public void initiatePurchase(int productIndex)
	{
		if (productIndex < 0 || productIndex >= productIds.Length || productIndex >= productKarma.Length) {
			MyGameMgr.getInstance().showMessage("This product is not available.");
			return;
		}

		Billing.PurchaseResult result = Billing.AppStoreBilling.RequestPurchase(productIds[productIndex]);
		if (result != Billing.PurchaseResult.Paid) {
			Debug.Log("Purchase not paid: " + productIds[productIndex]);
			MyGameMgr.getInstance().showMessage("The purchase was not completed.");
			return;
		}
		GuiInventoryTradeSpecial.modifyKarma(productKarma[productIndex]);
		StartCoroutine(showPurchase(productKarma[productIndex]));
	}

	/// <summary>
	/// The shop is shown again; the message follows a frame later, after the screens have switched.
	/// </summary>
	protected IEnumerator showPurchase(int karmaPurchased)
	{
		SimpleGUI.instance.showOnlyElementsWithTags("GuiMenuTabs", MyGameMgr.TAG_GUI_TRADE_SPECIAL);
		yield return null;

		MyGameMgr.getInstance().showMessage("You purchased " + karmaPurchased + " Karma");
	}
}

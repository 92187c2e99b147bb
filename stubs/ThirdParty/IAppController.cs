// Stand-in for the in-app billing wrapper: a purchase is answered unpaid unless a test sets AnswerPaid; restoring restores nothing.
using UnityEngine;
using UnityEngine.Purchasing;

public class IAppController
{
	/// <summary>
	/// Tests only: when true a purchase is answered paid.
	/// </summary>
	public static bool AnswerPaid = false;

	public void Initialize()
	{
		Debug.Log("Billing: initialized");
	}

	public void PurchaseItem(string id)
	{
		if (AnswerPaid)
		{
			Debug.Log("Billing: purchase paid " + id);
			ThirdPartyEventManager.DoFirePurchaseSuccessfullEvent(id);
		}
		else
		{
			Debug.Log("Billing: purchase failed " + id);
			ThirdPartyEventManager.DoFirePurchaseFailEvent(id, PurchaseFailureReason.PaymentDeclined);
		}
	}

	public void RestorePurchases()
	{
		Debug.Log("Billing: restore purchases, nothing to restore");
	}
}

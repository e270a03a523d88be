using UnityEngine;
using OnePF;

/// <summary>
/// Billing: a purchase the store reports is given to the player.
/// </summary>
public class OpenIABSlots : MonoBehaviour
{
	void OnEnable()
	{
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
	}

	void OnDisable()
	{
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
	}

	void OnPurchaseSucceeded(Purchase purchase)
	{
		World.player.buy(purchase.Sku);
	}
}

using UnityEngine;
using InAppPurchase;

/// <summary>
/// Asks the device's store for the game's products and reports every answer through
/// EventsManager, where the shops listen. Product numbers 1 to 5 are the three diamond packs,
/// the removal of ads and the New York chapter, in that order.
/// </summary>
public class InAppManager : SingletonMonoBehaviour<InAppManager>
{
	private string[] productIDs = { "diamonds_10", "diamonds_30", "diamonds_50", "remove_ads", "chapter_newyork" };
	private bool isQuerying = false;

	/// <summary>
	/// True while a product query waits for the store's answer, so a shop opened meanwhile does
	/// not ask again; each later opening asks anew and shows the prices.
	/// </summary>
	public bool GetQueryStatus()
	{
		return isQuerying;
	}

	public void TryQueryInventory()
	{
		isQuerying = true;
		Store.QueryInventory(productIDs, OnQueryFinished);
	}

	/// <summary>
	/// productEnum counts from 1, as the shops number their products.
	/// </summary>
	public void TryPurchase(int productEnum)
	{
		Store.Purchase(productIDs[productEnum - 1], OnPurchased, EventsManager.IAPFail);
	}

	/// <summary>
	/// Each restored product is reported as a purchase, so the shops grant it again.
	/// </summary>
	public void TryRestorePurchase()
	{
		Store.RestorePurchases(OnRestored);
	}

	private void OnQueryFinished(IAPProduct[] products)
	{
		isQuerying = false;
		foreach (IAPProduct product in products)
		{
			product.productEnum = System.Array.IndexOf(productIDs, product.productId) + 1;
		}
		EventsManager.QueryInventory(products);
	}

	private void OnPurchased(string productID)
	{
		EventsManager.IAPSuccessful(productID, System.Array.IndexOf(productIDs, productID) + 1);
	}

	private void OnRestored(string[] restoredIDs)
	{
		foreach (string productID in restoredIDs)
		{
			OnPurchased(productID);
		}
		EventsManager.RestoreFinished(restoredIDs.Length + " purchases restored");
	}
}

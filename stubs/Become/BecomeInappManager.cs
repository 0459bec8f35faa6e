// Stand-in for the "Become" in-app billing plugin (BecomeInappManager). It answers unpaid: a purchase
// fails (printed "Purchase failed: <id>"; the game has no failure event) and nothing is restored.
// Only a test's own call to PayNextPurchaseForTest() makes the next purchase succeed, once, raising
// PurchaseSucceedEvent with that product on a later frame; RestoreForTest() reports a restore.
using System;

public class BecomeInappManager : Singleton<BecomeInappManager>
{
	public class Product
	{
		public string product_id;
	}

	public static event Action<Product> PurchaseSucceedEvent;
	public static event Action<Product> RestoreSucceedEvent;

	private static bool payNext;

	/// <summary>For tests only: the next InappPurchase succeeds.</summary>
	public static void PayNextPurchaseForTest()
	{
		payNext = true;
	}

	/// <summary>For tests only: the store reports a restored purchase of that product (on a later frame).</summary>
	public static void RestoreForTest(string productId)
	{
		Product product = new Product { product_id = productId };
		NextFrame.Run(() => RestoreSucceedEvent?.Invoke(product));
	}

	public void Init()
	{
	}

	public void InappPurchase(string productId)
	{
		if (!payNext)
		{
			Console.WriteLine("Purchase failed: " + productId);
			return;
		}
		payNext = false;
		Product product = new Product { product_id = productId };
		NextFrame.Run(() => PurchaseSucceedEvent?.Invoke(product));
	}
}

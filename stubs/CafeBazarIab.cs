// Stand-in for the CafeBazaar in-app billing plug-in (a billing service, not rebuilt here). It
// answers every purchase unpaid with OnPurchaseFailed, on the frame after the request; only a
// test's own call to PayNextPurchase makes the next one pay (ProcessPurchase, then for an inapp
// item OnConsumeFinished).
using System.Collections;
using UnityEngine;

namespace CafeBazarIab
{
	public enum StoreErrorCodes { UNKNOWN, PURCHASE_FAILED, USER_CANCELLED, SETUP_FAILED }

	public class ShopItem
	{
		public string sku;
		public ShopItemType type;
	}

	public interface IStoreEventHandler
	{
		void ProcessPurchase(string itemSku);
		void OnConsumeFinished(string skuItem);
		void OnGetPurchasesFinished(string sku);
		void OnSetupSuccessful();
		void OnProblemSettingUpIAB(string message, StoreErrorCodes errorCode);
		void OnFailedToQueryInventory(string message, StoreErrorCodes errorCode);
		void OnMissingToken(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnSubscriptionNotAvilable(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnFailedToConsumePurchase(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnConsumeFinishedListenerError(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnPurchaseFailed(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnPurchasePayloadVerificationFailed(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnUserCancelled(string message, StoreErrorCodes errorCode, ShopItem item = null);
		void OnUnknownError(StoreErrorCodes errorCode, string message = "", ShopItem item = null);
	}

	public class StoreHandler
	{
		public static int G3Ammo1Count = 300, RPGAmmo1Count = 20;
		public static int G3Ammo2Count = 600, RPGAmmo2Count = 40;
		public static int G3Ammo3Count = 150, RPGAmmo3Count = 10;
		public static readonly StoreHandler Instance = new StoreHandler();

		IStoreEventHandler handler;
		bool payNext, cancelNext;

		public void StartStore(IStoreEventHandler handler, string publicKey, string payload)
		{
			this.handler = handler;
			handler.OnSetupSuccessful();
		}

		/// <summary>For tests only: the next purchase is paid.</summary>
		public void PayNextPurchase() { payNext = true; }

		/// <summary>The player backs out of the next payment sheet.</summary>
		public void CancelNextPurchase() { cancelNext = true; }

		public void Purchase(ShopItem item)
		{
			bool paid = payNext, cancelled = cancelNext;
			payNext = cancelNext = false;
			((MonoBehaviour)handler).StartCoroutine(Answer(item, paid, cancelled));
		}

		IEnumerator Answer(ShopItem item, bool paid, bool cancelled)
		{
			yield return null;
			if (cancelled) handler.OnUserCancelled("cancelled", StoreErrorCodes.USER_CANCELLED, item);
			else if (!paid) handler.OnPurchaseFailed("not paid", StoreErrorCodes.PURCHASE_FAILED, item);
			else
			{
				handler.ProcessPurchase(item.sku);
				if (item.type == ShopItemType.inapp) handler.OnConsumeFinished(item.sku);
			}
		}
	}
}

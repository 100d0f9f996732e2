/*
 * Relays in-app store callbacks to the MainMenu component on the same GameObject. Purchase
 * success, consume completion, purchase queries, purchase failure and user cancellation each call
 * a matching MainMenu method. Setup success and the two consume errors are only logged, and the
 * remaining callbacks do nothing.
 */
using CafeBazarIab;
using UnityEngine;


public class StoreEventHandler : MonoBehaviour, IStoreEventHandler
{
	private MainMenu mainMenu;
    private StoreHandler storeHandler;

	// Use this for initialization
	void Start () {
	    // Both references are set only here, so a callback arriving before Start would find
	    // mainMenu unset and fail.
	    mainMenu = gameObject.GetComponent<MainMenu>();
        storeHandler = StoreHandler.Instance;
	}

    public void ProcessPurchase(string itemSku)
    {
        
        mainMenu.PurchaseSucceededEvent(itemSku);

    }

    public void OnConsumeFinished(string skuItem)
    {
        Debug.Log("UNITY: consume item : "+ skuItem);
        mainMenu.ConsumeSkuFinishedEventSuccessed(skuItem);
    }

    public void OnGetPurchasesFinished(string sku)
    {
        mainMenu.GetPurchasesFinishedEvent(sku);
    }

    public void OnSetupSuccessful()
    {
        Debug.Log("UNITY: setup success");
    }

    public void OnProblemSettingUpIAB(string message, StoreErrorCodes errorCode)
    {
    }

    public void OnFailedToQueryInventory(string message, StoreErrorCodes errorCode)
    {
    }

    public void OnMissingToken(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
    }

    public void OnSubscriptionNotAvilable(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
    }

    public void OnFailedToConsumePurchase(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
        Debug.Log("Unity Debug OnFailedToConsumePurchase: "+message);
    }

    public void OnConsumeFinishedListenerError(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
        Debug.Log("Unity Debug OnConsumeFinishedListenerError: " + message);
    }

    /// <summary>
    /// The message, error code and item are dropped; MainMenu is told only that the purchase
    /// failed.
    /// </summary>
    public void OnPurchaseFailed(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
       mainMenu.PurchaseFailedEvent();
    }

    public void OnPurchasePayloadVerificationFailed(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
    }

    /// <summary>
    /// A user cancellation goes to its own MainMenu event rather than the failure event above.
    /// </summary>
    public void OnUserCancelled(string message, StoreErrorCodes errorCode, ShopItem item = null)
    {
        mainMenu.PurchaseCancelledEvent();
    }

    public void OnUnknownError(StoreErrorCodes errorCode, string message = "", ShopItem item = null)
    {
    }
}

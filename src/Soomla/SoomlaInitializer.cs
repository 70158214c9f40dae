/*
 * Sets up the SOOMLA store and turns owned purchases into game unlocks. Start initializes the
 * store only when the player state is not already PAUSE, then sets it to PAUSE, so a later Start
 * in that state skips initialization. When the store reports ready, CheckIAP_PurchaseStatus
 * compares each item's balance with InGameShop's static flags and unlocks and logs any owned item
 * not yet unlocked. The buy methods start a purchase and then a poller that repeats that check
 * until the game is back in PLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla
{
public class SoomlaInitializer : MonoBehaviour
{  
    /// <summary>
    /// Scene shop that performs the unlocks and holds RedeemObjects; entry 4 is shown while a
    /// restore runs.
    /// </summary>
    public InGameShop inGameShop;
    
    
    /// <summary>
    /// Keeps restores from overlapping during the five-second restore window.
    /// </summary>
    private bool restoringPurchases = false;  
    private bool checkerWorking = false; 
    private bool stopChecking = false;  
    private static Dictionary<string, int> nu; 
   
    private void Start()
    {       
        if(Player.state != Player.STATE.PAUSE)
        {
            Initialize();
        }
        
        Player.state = Player.STATE.PAUSE;           
    }

     /**
     * Initialize the SOOMLA SDK variables
     */
    private void Initialize()
    {           
      // Subscribing before Initialize means the handler is in place whenever the ready event
      // fires.
      Soomla.Store.StoreEvents.OnSoomlaStoreInitialized += this.onSoomlaStoreIntitialized;  
      SoomlaStore.Initialize(new NStoreAssets());  
    }
    
    /// <summary>
    /// Called by the store when initialization completes; it gives the first check of owned items.
    /// </summary>
    public void onSoomlaStoreIntitialized()
    {
        CheckIAP_PurchaseStatus();
    }
    
    #region SHOP_BUTTONS_LOGIC   
    
    // Running purchases
    private void ButtonADS()
    {
        try {
        // BuyItem starts the store purchase, and PurchaseAutoChecker picks up the balance change
        // later; the poller starts even when BuyItem throws.
        StoreInventory.BuyItem(NStoreAssets.NO_ADS_LTVG.ItemId);
        } catch (System.Exception e) {

            Debug.Log ("SOOMLA/UNITY/" + e.Message);
        }
        StartCoroutine("PurchaseAutoChecker");
    }

    private void ButtonUnlock()
    {
        try {
        StoreInventory.BuyItem (NStoreAssets.UNLOCK_LEVELS_LTVG.ItemId);
        } catch (System.Exception e) {

            Debug.Log ("SOOMLA/UNITY/" + e.Message);
        }

        StartCoroutine("PurchaseAutoChecker");
    }

    private void ButtonGoldenShip()
    {  
        try {
        StoreInventory.BuyItem (NStoreAssets.GOLDEN_SHIP_LTVG.ItemId);
        } catch (System.Exception e) {

            Debug.Log ("SOOMLA/UNITY/" + e.Message);
        }
           StartCoroutine("PurchaseAutoChecker");
    }
    
    private void ButtonGoldenKey()
    {
        
        try {
        StoreInventory.BuyItem (NStoreAssets.GOLDEN_KEY_LTVG.ItemId);
        } catch (System.Exception e) {

            Debug.Log ("SOOMLA/UNITY/" + e.Message);
        }
          StartCoroutine("PurchaseAutoChecker");
    }
    

    private void ButtonGoldenShield()
    {
        try {
            StoreInventory.BuyItem (NStoreAssets.GOLDEN_SHIELD_LTVG.ItemId);
        } catch (System.Exception e) {
            Debug.Log ("SOOMLA/UNITY/" + e.Message);
        }
        StartCoroutine("PurchaseAutoChecker");
    }
    
    private void ButtonAllIn()
    {
        try {
        StoreInventory.BuyItem (NStoreAssets.ALL_IN_LTVG.ItemId);

            } catch (System.Exception e) {

                Debug.Log ("SOOMLA/UNITY/" + e.Message);
            }
           StartCoroutine("PurchaseAutoChecker");
    }
    
    /// <summary>
    /// Goes through a coroutine so the indicator can be hidden after a wait.
    /// </summary>
    private void RestorePurchases()
    {
        StartCoroutine(ButtonRestorePurchase());
    }
    
    /// <summary>
    /// Shows RedeemObjects[4] for five seconds around the restore. If RestoreTransactions throws,
    /// the show in the try is skipped, but the hide still runs after the wait.
    /// </summary>
    IEnumerator ButtonRestorePurchase()
    {  
        if (restoringPurchases) {
           yield break;
        }
        
        restoringPurchases = true;       
         try {
          SoomlaStore.RestoreTransactions();
          inGameShop.RedeemObjects [4].gameObject.SetActive(true);
         } catch (System.Exception e) {
            Debug.Log ("SOOMLA/UNITY/" + e.Message);
         }          
        yield return new WaitForSeconds(5f);
        inGameShop.RedeemObjects [4].gameObject.SetActive(false);
        restoringPurchases = false;
    }
    
    private void CheckIAP_PurchaseStatus() // Soomla: checking purchases
    {                
         // A balance of at least 1 means owned. Each item is unlocked only while its InGameShop
         // flag is still false, so once that flag is set, repeated polls do not repeat the unlock.
         if(StoreInventory.GetItemBalance(NStoreAssets.ALL_IN_LTVG.ItemId) >= 1 
            && !InGameShop.ALL_IN)
         {
             inGameShop.LetsUnlockAllIn();
             NUnityAnalitycs("ALL_IN");
         } 
         
         if(StoreInventory.GetItemBalance(NStoreAssets.NO_ADS_LTVG.ItemId) >= 1 
            && !InGameShop.UNLOCK_ADS)
         {
             inGameShop.LetsUnlockADS();
             NUnityAnalitycs("NO_ADS");
         }
         
         if(StoreInventory.GetItemBalance(NStoreAssets.GOLDEN_SHIP_LTVG.ItemId) >= 1 
            && !InGameShop.GOLDEN_SHIP)
         {
             inGameShop.LetsUnlockGoldenShip();
             NUnityAnalitycs("GOLD_SHIP");             
         }
         
         if(StoreInventory.GetItemBalance(NStoreAssets.GOLDEN_KEY_LTVG.ItemId) >= 1 
            && !InGameShop.GOLDEN_KEY)
         {
             inGameShop.LetsUnlockGoldenKey();
             NUnityAnalitycs("GOLD_KEY");            
         }
         
         if(StoreInventory.GetItemBalance(NStoreAssets.GOLDEN_SHIELD_LTVG.ItemId) >= 1 
            && !InGameShop.GOLDEN_SHIELD)
         {
             inGameShop.LetsUnlockGoldenShield();
             NUnityAnalitycs("GOLD_SHIELD");             
         }
         
		 if(StoreInventory.GetItemBalance(NStoreAssets.UNLOCK_LEVELS_LTVG.ItemId) >= 1 
            && !InGameShop.UNLOCK_LEVELS)
         {
             inGameShop.LetsUnlockAllLevels();
             NUnityAnalitycs("UNLOCK_LEVELS");             
         }                
    }   
    #endregion
    
    #region Giftiz
    /// <summary>
    /// Skips GiftizBinding.inAppPurchase when the ALL_IN item is owned; otherwise it reports the
    /// fixed amount to it.
    /// </summary>
    private void GiftizIAPChecker() // Giftiz : checking purchases
    {            
        //Soomla flow 
        if (StoreInventory.GetItemBalance (NStoreAssets.ALL_IN_LTVG.ItemId) >= 1) {
            return;
        }
        
        // Giftiz flow
        GiftizBinding.inAppPurchase(5.376923f);            
    }
    #endregion
    
     /// <summary>
     /// Only one poller runs; it checks every half second until the player state becomes PLAY.
     /// Once it ends, both flags are cleared, so a later purchase starts a new poller.
     /// </summary>
     private IEnumerator PurchaseAutoChecker()
    {
        if (checkerWorking) {
           yield break;
        }
        checkerWorking = true;       
       
        while(!stopChecking)
        {
            CheckIAP_PurchaseStatus();
            
            if(LevelLogic.DEBUG)
            {
                
            Debug.Log("All Rechecked.");
            }
            
            // PLAY ends the loop after this pass, which has already run the check; one more
            // half-second wait passes before the flags reset.
            if(Player.state == Player.STATE.PLAY)
            {
                stopChecking = true;
            }           
            
            yield return new WaitForSeconds(.5f);
        }
        checkerWorking = false;
        stopChecking = false;
    }

    private void NUnityAnalitycs (string _ulockName)
    {
        // Events are sent only when NGooglePlayServices.InternetLive reports a connection; an
        // unknown name matches no case and sends nothing.
        if(NGooglePlayServices.InternetLive())
        {
            switch (_ulockName)
            {
               case "ALL_IN":
                    NParseEvent.OnShop (_ulockName, "6.99$");
                   
               break;
               
               case "NO_ADS":
                   NParseEvent.OnShop (_ulockName, "0.99$");
                   
               break;
               
               case "GOLD_SHIP":
                   NParseEvent.OnShop (_ulockName, "0.99$");
                    
               break;
               
               case "GOLD_KEY":
                    NParseEvent.OnShop (_ulockName, "1.99$");
                    
               break;
               
               case "GOLD_SHIELD":
                    NParseEvent.OnShop (_ulockName, "2.99$");
                    
               break;
               
               case "UNLOCK_LEVELS":
                    NParseEvent.OnShop (_ulockName, "2.99$");
                    
               break;
               
            }
        }   
    }
}
}

/*
 * Applies the effect of each completed purchase and each costume selection by reacting to store
 * and shop events. OnEnable hooks static events on IAPManager and ShopManager, and OnDisable
 * removes them, so the handlers run only while the component is active. A successful purchase
 * first marks non-consumable and subscription items as purchased in the shop. A switch on the
 * product id then writes player data or raises the "unlocked" count through DBManager, reports
 * achievement progress when the local user is signed in, and shows a message through the shop.
 * Selecting a costume stores its index in both player data and funds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using SimpleJSON;



namespace SIS
{
	public class IAPListener : MonoBehaviour
	{	
		/// <summary>
		/// When true, the purchase, select and deselect handlers log the item id to the console.
		/// </summary>
		public bool debug;
		
		
		private globalValues GlobalValues;
		
		void OnEnable() 
		{
			// Each subscription here has a matching removal in OnDisable, which keeps the static
			// events from calling a disabled or destroyed listener.
			IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;

			IAPManager.purchaseSucceededEvent 		+= HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent 			+= HandleFailedPurchase;
			ShopManager.itemSelectedEvent 			+= HandleSelectedItem;
			ShopManager.itemDeselectedEvent 		+= HandleDeselectedItem;

		}

		void OnDisable() 
		{
			IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;

			IAPManager.purchaseSucceededEvent 		-= HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent 			-= HandleFailedPurchase;
			ShopManager.itemSelectedEvent 			-= HandleSelectedItem;
			ShopManager.itemDeselectedEvent 		-= HandleDeselectedItem;
		}
		
		/// <summary>
		/// Gets the references of needed scripts.
		/// </summary>
		public void getReferences()
		{
			// Searches for the object tagged "global" only while the cached reference is null, so
			// once a search succeeds, later calls skip it. If no such object exists, the field
			// stays null.
			if (GlobalValues == null)
			{
				GameObject GlobalsGameObject = GameObject.FindWithTag("global");
				
				if(GlobalsGameObject != null)
				{
					GlobalValues = GlobalsGameObject.GetComponent<globalValues>();
				}
			}
		}

		/// <summary>
		/// The id is the product identifier. The item lookup is skipped when no ShopManager
		/// instance exists, so the Purchased flag is set only when a shop is present, while the
		/// switch below runs either way.
		/// </summary>
		public void HandleSuccessfulPurchase(string id)
		{
			if (debug) {Debug.Log("HandleSuccessfulPurchase: " + id);} //Debug
			IAPItem item = null;
			if (ShopManager.GetInstance ()) 
			{
				item = ShopManager.GetIAPItem (id);
			}
			if (item != null) 
			{
				// Consumable types are left out so they can be bought again, while the listed
				// types stay marked as owned.
				if (item.type == IAPType.nonConsumable || item.type == IAPType.nonConsumableVirtual || 
					item.type == IAPType.subscription) 
				{
					item.Purchased (true);
				}
			}
			
			switch (id){
				
				//Not In-Game Purchase (IGC).
				case "perm_extra_life":
					if (Social.localUser.authenticated)
					{
						Social.ReportProgress("ACHIEVEMENT_ID_1", 100.0, (bool success) => {} );	
					}
					// Hides the buy button of the one-time counterpart once the permanent version
					// is owned. The null check avoids a failure when that item is not in the shop.
					if (ShopManager.GetInstance () && ShopManager.GetIAPItem("ot_extralife") != null)
						ShopManager.GetIAPItem("ot_extralife").buyButton.SetActive(false);
					ShowMessage("Permanent Second Wind activated.");
				break;
				
				case "x4_multi":
					if (Social.localUser.authenticated)
					{
						Social.ReportProgress("ACHIEVEMENT_ID_1", 100.0, (bool success) => {} );
					}
					if (ShopManager.GetInstance () && ShopManager.GetIAPItem("ot_multiplierigc") != null)
						ShopManager.GetIAPItem("ot_multiplierigc").buyButton.SetActive(false);
					ShowMessage("x4 multiplier activated.");
				break;
				

				//In-Game Purchases (IGC).
				
				case "ot_multiplierigc":
					// One-time boosts store flag 1 in player data and hide their own buy button
					// after purchase.
					DBManager.SetPlayerData("ot_multi", new JSONData(1));
					if (ShopManager.GetInstance () && ShopManager.GetIAPItem("ot_multiplierigc") != null)
						ShopManager.GetIAPItem("ot_multiplierigc").buyButton.SetActive(false);
					ShowMessage("One-time 4x multiplier activated");
				break;
				
				case "ot_extralife":
					DBManager.SetPlayerData("extralife", new JSONData(1));
					if (ShopManager.GetInstance () && ShopManager.GetIAPItem("ot_extralife") != null)
						ShopManager.GetIAPItem("ot_extralife").buyButton.SetActive(false);
					ShowMessage("Second Wind activated");
				break;
				
				case "feather_1":
					if (Social.localUser.authenticated)
					{
						Social.ReportProgress("ACHIEVEMENT_ID_2", 100.0, (bool success) => {} );
					}
				
					// Feather levels overwrite the stored value rather than adding to it, so
					// buying feather_2 sets the level to 2 whatever it was before.
					DBManager.SetPlayerData("featherLevel", new JSONData(1));
					ShowMessage("Feather gauge upgraded to level 1.");
				break;
				
				case "feather_2":
					if (Social.localUser.authenticated)
					{
						Social.ReportProgress("ACHIEVEMENT_ID_3", 100.0, (bool success) => {} );
					}
				
					DBManager.SetPlayerData("featherLevel", new JSONData(2));
					ShowMessage("Feather gauge upgraded to level 2.");
				break;
				
				case "feather_3":
					if (Social.localUser.authenticated)
					{
						Social.ReportProgress("ACHIEVEMENT_ID_4", 100.0, (bool success) => {} );
					}
				
					DBManager.SetPlayerData("featherLevel", new JSONData(3));
					ShowMessage("Feather gauge upgraded to level 3.");
				break;
				
				/// Begin second game IAPs.
				case "normal_kasasagi":
				// Nothing is granted here beyond the Purchased flag set above.
				break;
				
				case "spring_kasasagi":
					// Each costume purchase adds 1 to the "unlocked" count. The increase must come
					// first, because checkUnlocked then reads the new total to decide on
					// achievements.
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Spring Kasasagi unlocked.");
				break;
				
				case "summer_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Summer Kasasagi unlocked.");
				break;
				
				case "fall_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Fall Kasasagi unlocked.");
				break;
				
				case "winter_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Winter Kasasagi unlocked.");
				break;
				
				case "jigen":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("JiGen unlocked! Pew pew!");
				break;
				
				case "tux_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Tux Kasasagi unlocked.");
				break;

				case "nad_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Kasasagi Nadeshiko unlocked.");
				break;
				
				case "prince_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Prince Kasasagi unlocked.");
				break;
				
				case "musashi_kasasagi":
					DBManager.IncreaseFunds("unlocked", 1);
					checkUnlocked();
					ShowMessage("Musashi Kasasagi unlocked.");
				break;
				
				case "remove_ads":
					if (Social.localUser.authenticated)
					{
						Social.ReportProgress("ACHIEVEMENT_ID_1", 100.0, (bool success) => {} );
					}
				
					DBManager.SetPlayerData("adsEnabled", new JSONData(1));
					ShowMessage("Advertisements disabled. Thank you for supporting Sagasu!");
				break;
			}

		}
		
		/// Displays a message
		/// 
		/// <param name="text"> the string to display
		/// </param>
		private void ShowMessage(string text)
		{
			// The message is dropped without notice when no ShopManager instance exists.
			if (ShopManager.GetInstance ()) 
			{
				ShopManager.ShowMessage(text);
			}
		}
	
		/// <summary>
		/// Inventory and purchase failures pass their error text straight to the shop's message
		/// display.
		/// </summary>
		private void HandleFailedInventory(string error)
		{
			if (ShopManager.GetInstance ()) 
			{
				ShopManager.ShowMessage (error);
			}
		}
		
		private void HandleFailedPurchase(string error)
		{
			if (ShopManager.GetInstance ()) 
			{
				ShopManager.ShowMessage (error);
			}
		}
		
		
		// Store the selected costume
		private void HandleSelectedItem(string id)
		{
			if (debug) {Debug.Log("Selected: " + id);} //Debug
			// Maps each costume id to an index from 0 to 10 in case order; for example,
			// "winter_kasasagi" stores 4. Player data "costume" and funds "costume" receive the
			// same number.
			switch (id) {
				case "normal_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(0));
					DBManager.SetFunds("costume", 0);
				break;
				case "spring_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(1));
					DBManager.SetFunds("costume", 1);
				break;
				case "summer_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(2));
					DBManager.SetFunds("costume", 2);
				break;
				case "fall_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(3));
					DBManager.SetFunds("costume", 3);
				break;
				case "winter_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(4));
					DBManager.SetFunds("costume", 4);
				break;
				case "jigen":
					DBManager.SetPlayerData("costume", new JSONData(5));
					DBManager.SetFunds("costume", 5);
				break;
				case "emerald_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(6));
					DBManager.SetFunds("costume", 6);
				break;
				case "tux_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(7));
					DBManager.SetFunds("costume", 7);
				break;
				case "nad_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(8));
					DBManager.SetFunds("costume", 8);
				break;
				case "prince_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(9));
					DBManager.SetFunds("costume", 9);
				break;
				case "musashi_kasasagi":
					DBManager.SetPlayerData("costume", new JSONData(10));
					DBManager.SetFunds("costume", 10);
				break;
				default:
					// An unknown id sets player data "costume" to 0 but leaves the funds "costume"
					// value as it was.
					DBManager.SetPlayerData("costume", new JSONData(0));
				break;
			}
		}
		
		public void checkUnlocked()
		{
			// Reports one achievement once any costume is unlocked and another at five or more.
			// For example, a total of 3 reports only the first. Nothing is sent when the user is
			// not authenticated, and because progress is always sent at 100, each call repeats the
			// reports already earned.
			int unlocked = DBManager.GetFunds("unlocked");
			if (unlocked > 0 && Social.localUser.authenticated)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_5", 100.0, (bool success) => {} );
			}
			
			if (unlocked >= 5 && Social.localUser.authenticated)
			{
				Social.ReportProgress("ACHIEVEMENT_ID_6", 100.0, (bool success) => {} );
			}
		}
		
		private void HandleDeselectedItem(string id) 
		{	
			// Only logs when debug is on, and deselection changes no stored data.
			if (debug) {Debug.Log("Deselected: " + id);} //Debug
		}
		
		void updateAchievementSucceeded(string achievementId)
		{
			
		}
		
		void updateAchievementFailed(string achievementId, string error)
		{
			
		}
		
	}

	/// IAPGroup class.
	[System.Serializable]
	public class IAPGroup
	{
		public string id;
		public string name;
		/// <summary>
		/// The list is initialized here so a newly constructed group starts with an empty list
		/// rather than null.
		/// </summary>
		public List<IAPObject> items = new List<IAPObject>();
	}
}

// Stand-in for the shop and data add-on: player data, funds and owned items kept for the run, the
// shop's items and its selection, and a plain stand-in of the billing service, which takes no
// money: every purchase request answers unpaid.
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace SIS
{
	public static class DBManager
	{
		static readonly Dictionary<string, JSONNode> playerData = new Dictionary<string, JSONNode>();
		static readonly Dictionary<string, int> funds = new Dictionary<string, int>();
		internal static readonly HashSet<string> purchased = new HashSet<string>();

		public static JSONNode GetPlayerData(string key)
		{
			return playerData.TryGetValue(key, out var node) ? node : new JSONNode();
		}

		public static void SetPlayerData(string key, JSONNode value) { playerData[key] = value; }

		public static void IncrementPlayerData(string key, int value)
		{
			SetPlayerData(key, new JSONData(GetPlayerData(key).AsInt + value));
		}

		public static int GetFunds(string currency)
		{
			return funds.TryGetValue(currency, out var amount) ? amount : 0;
		}

		public static void SetFunds(string currency, int amount) { funds[currency] = amount; }

		public static void IncreaseFunds(string currency, int amount) { SetFunds(currency, GetFunds(currency) + amount); }

		public static bool isPurchased(string id) { return purchased.Contains(id); }

		public static void ClearAll()
		{
			playerData.Clear();
			funds.Clear();
			purchased.Clear();
		}
	}

	public enum IAPType { consumableVirtual, nonConsumable, nonConsumableVirtual, subscription }

	/// <summary>A catalogue entry; nothing reads it here.</summary>
	[Serializable]
	public class IAPObject { }

	public class IAPItem : MonoBehaviour
	{
		public string id;
		public IAPType type;
		public GameObject buyButton;

		/// <summary>An owned item is stored as purchased and loses its buy button.</summary>
		public void Purchased(bool state)
		{
			if (state) DBManager.purchased.Add(id); else DBManager.purchased.Remove(id);
			buyButton.SetActive(!state);
		}
	}

	public class ShopManager : MonoBehaviour
	{
		public static event Action<string> itemSelectedEvent;
		public static event Action<string> itemDeselectedEvent;

		public List<IAPItem> items = new List<IAPItem>();
		static ShopManager instance;
		static string selected;

		void Awake()
		{
			instance = this;
			selected = null;
		}

		public static ShopManager GetInstance() { return instance ? instance : null; }

		public static IAPItem GetIAPItem(string id) { return instance.items.Find(i => i.id == id); }

		public static void ShowMessage(string text) { Console.WriteLine("Shop: " + text); }

		/// <summary>Only an owned item can be selected.</summary>
		public static void Select(string id)
		{
			if (!DBManager.isPurchased(id))
			{
				ShowMessage(id + " is not owned.");
				return;
			}
			if (selected != null) itemDeselectedEvent?.Invoke(selected);
			selected = id;
			itemSelectedEvent?.Invoke(id);
		}
	}

	public static class IAPManager
	{
		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> inventoryRequestFailedEvent;

		/// <summary>The billing stand-in takes no money, so a purchase never completes.</summary>
		public static void Buy(string id)
		{
			purchaseFailedEvent?.Invoke("Purchase of " + id + " failed: not paid.");
		}
	}
}

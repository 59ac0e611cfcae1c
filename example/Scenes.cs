// The game's scenes and prefabs, built in code where the engine would read its scene files.
// Plain objects stand in for art.
using SIS;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Each array gives its ids one IAPType in gameloop: nonConsumable, consumableVirtual and
	/// nonConsumableVirtual, in that order.
	/// </summary>
	static readonly string[] bought = { "perm_extra_life", "x4_multi", "remove_ads" };
	static readonly string[] boughtAgain = { "ot_extralife", "ot_multiplierigc" };
	static readonly string[] unlocked = { "feather_1", "feather_2", "feather_3", "normal_kasasagi", "spring_kasasagi", "summer_kasasagi",
		"fall_kasasagi", "winter_kasasagi", "jigen", "emerald_kasasagi", "tux_kasasagi", "nad_kasasagi", "prince_kasasagi", "musashi_kasasagi" };

	public static void register()
	{
		Engine.AddScene("boot", () => new GameObject("boot").AddComponent<spriteManager>());
		Engine.AddScene("gameloop", gameloop);
		// stage0 to stage3 come from one builder, so all four stages are built alike.
		for (int i = 0; i < 4; i++) Engine.AddPrefab("Prefabs/stage" + i, stage);
		Engine.AddPrefab("Prefabs/Player", player);
		Engine.AddPrefab("Prefabs/clouds", () => { var c = new GameObject("clouds"); c.AddComponent<layerMovement>().sun = true; return c; });
		Engine.AddPrefab("Prefabs/newGem", () => pickup("smallGem"));
		Engine.AddPrefab("Prefabs/feather", () => pickup("feather"));
		Engine.AddPrefab("Prefabs/blackFeather", () => pickup("blackFeather"));
	}

	static void gameloop()
	{
		var global = new GameObject("global") { tag = "global" };
		var g = global.AddComponent<globalValues>();
		var m = global.AddComponent<newMenuManager>();
		global.AddComponent<AudioSource>();
		// A run starts at x -3. The play test expects x 3 after 1.5 s at 4 a second.
		g.spawnLocation = at("spawnLocation", -3f, 0f);
		g.black = new GameObject("black");
		g.bar1 = new GameObject("bar1");
		g.bar2 = new GameObject("bar2");
		g.bar3 = new GameObject("bar3");
		g.bottomGate = new GameObject("bottomGate");
		// Tests rely on these: a small gem scores 1 times the multipliers, and a feather lifts the
		// gauge by 20, from 50 to 70.
		g.smallGemValue = 1;
		g.largeGemValue = 5;
		g.featherValue = 20;
		// These are units a second along x, and negative goes left, so one second moves the stage
		// by -2.
		g.bgSpeed = g.castleSpeed = -2f;
		g.sunSpeed = g.miscSpeed = -0.5f;
		g.mountainSpeed = g.hillSpeed = -1f;

		// the menu: an object with an Animator for each field, the white overlay on at launch
		m.GlobalValues = g;
		m.splash = m.galvato = panel("splash");
		m.white = panel("white");
		m.white.SetActive(true);
		// This runs after splash, galvato and white are set, so the null check keeps them. Every
		// other GameObject field gets a hidden panel, and every array field is replaced by a
		// one-panel array.
		foreach (var f in typeof(newMenuManager).GetFields())
		{
			if (f.FieldType == typeof(GameObject) && f.GetValue(m) == null) f.SetValue(m, panel(f.Name));
			if (f.FieldType == typeof(GameObject[])) f.SetValue(m, new[] { panel(f.Name) });
		}
		// mmLeft, mmRight, adBlocker and rewardWindow exist only once the loop above has filled
		// them.
		m.globalButtons = new[] { m.mmLeft[0].AddComponent<Button>(), m.mmRight[0].AddComponent<Button>() };
		m.cost = new GameObject("costumeTab").AddComponent<Button>();
		m.bonu = new GameObject("bonusTab").AddComponent<Button>();
		m.upgr = new GameObject("upgradesTab").AddComponent<Button>();
		m.availableIn = m.adBlocker.AddComponent<Text>();
		m.rewardText = m.rewardWindow.AddComponent<Text>();

		at("endPoint", 20f, 0f).tag = "endPoint";
		at("cloudPoint", 0f, 3f).tag = "cloudPoint";
		// The spawn points stand at x 10, with y from 3 down to -3 in steps of 1.5. Gems are
		// expected at x 10.
		var spawner = at("patternSpawner", 10f, 0f);
		spawner.tag = "patternSpawner";
		var p = spawner.AddComponent<patternSpawner>();
		p.st = at("st", 10f, 3f);
		p.smt = at("smt", 10f, 1.5f);
		p.sc = at("sc", 10f, 0f);
		p.smb = at("smb", 10f, -1.5f);
		p.sb = at("sb", 10f, -3f);

		new GameObject("social").AddComponent<socialScript>().GlobalValues = g;
		new GameObject("iapListener").AddComponent<IAPListener>();
		var shop = new GameObject("shop").AddComponent<ShopManager>();
		foreach (var id in bought) shop.items.Add(item(id, IAPType.nonConsumable));
		foreach (var id in boughtAgain) shop.items.Add(item(id, IAPType.consumableVirtual));
		foreach (var id in unlocked) shop.items.Add(item(id, IAPType.nonConsumableVirtual));

		label("score").showScore = true;
		label("highScore").showHighScore = true;
		label("crystals").showCurrency = true;
		label("day").showDaysTravelled = true;
		label("multiplier").multi = true;
		label("youCollected").youCollected = true;
		label("youTravelled").youTravelled = true;
	}

	static GameObject at(string name, float x, float y)
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0f);
		return o;
	}

	static GameObject panel(string name)
	{
		var o = new GameObject(name);
		o.AddComponent<Animator>();
		o.SetActive(false);
		return o;
	}

	static IAPItem item(string id, IAPType type)
	{
		var i = new GameObject(id).AddComponent<IAPItem>();
		i.id = id;
		i.type = type;
		i.buyButton = new GameObject(id + " buy");
		return i;
	}

	static uiTexts label(string name)
	{
		var o = new GameObject(name);
		o.AddComponent<Text>();
		return o.AddComponent<uiTexts>();
	}

	static GameObject stage()
	{
		var s = new GameObject("stage");
		s.AddComponent<layerMovement>().bg = true;
		s.AddComponent<stageReset>();
		return s;
	}

	static GameObject player()
	{
		var p = new GameObject("Player");
		p.AddComponent<newFlight>().animator = p.AddComponent<tk2dSpriteAnimator>();
		p.AddComponent<AudioSource>();
		p.AddComponent<levelScript>();
		p.AddComponent<Collider2D>();
		return p;
	}

	static GameObject pickup(string tag)
	{
		var o = new GameObject(tag) { tag = tag };
		o.AddComponent<Collider2D>();
		return o;
	}
}

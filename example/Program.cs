// The console host: it builds the game's scenes, loads the first one and passes a player's typed
// input on, as the engine would. It adds no game rule: what happens is computed by src/'s scripts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	const string help = "commands: wait S | click TYPE.METHOD | hold | release | touch TAG | background | foreground | buy ID | select ID | show";

	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		bool quit = false;
		Application.quitting += () => quit = true;
		Scenes.register();
		Engine.Load("boot");
		Engine.Run(1f / 60); // the boot scene loads "gameloop" at the end of its first frame
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			try { command(line); }
			catch (Exception e)
			{
				if (e is TargetInvocationException) e = e.InnerException;
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	/// <summary>One typed line: what a player or the engine does.</summary>
	public static void command(string line)
	{
		var c = line.Trim().Split(' ', 2);
		string arg = c.Length > 1 ? c[1].Trim() : "";
		switch (c[0])
		{
		case "wait": Engine.Run(float.Parse(arg)); break;
		case "click": click(arg.Split('.')); break;
		case "hold": Input.SetButton("Fire1", true); break;
		case "release": Input.SetButton("Fire1", false); break;
		case "touch": touch(arg); break;
		case "background":
		case "foreground":
			foreach (var o in Object.FindObjectsOfType<GameObject>()) o.SendMessage("OnApplicationPause", c[0] == "background");
			break;
		case "buy": IAPManager.Buy(arg); break;
		case "select": ShopManager.Select(arg); break;
		case "show": show(); break;
		default: Console.WriteLine(help); break;
		}
	}

	/// <summary>What a UI button wired to TYPE.METHOD does.</summary>
	static void click(string[] target)
	{
		var script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == target[0]);
		if (script == null) { Console.WriteLine("no active " + target[0]); return; }
		script.GetType().GetMethod(target[target.Length - 1]).Invoke(script, null);
	}

	/// <summary>The player meets an active object with that tag, else a new marker with it.</summary>
	static void touch(string tag)
	{
		var player = Object.FindObjectsOfType<globalValues>()[0].activePlayer;
		if (!player.activeSelf) { Console.WriteLine("the player is not in play"); return; }
		var target = GameObject.FindWithTag(tag) ?? new GameObject("marker") { tag = tag };
		player.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>() ?? target.AddComponent<Collider2D>());
		if (target.name == "marker") Object.Destroy(target);
	}

	static void show()
	{
		foreach (var o in Object.FindObjectsOfType<GameObject>())
		{
			var a = o.GetComponent<Animator>();
			var t = o.GetComponent<Text>();
			if (a == null && t == null) continue;
			string line = o.name;
			if (a != null) line += " state=" + a.state;
			if (t != null) line += " text=\"" + t.text + "\"";
			if (FadeExtension.alphas.TryGetValue(o, out float alpha)) line += " alpha=" + alpha;
			Console.WriteLine(line);
		}
		var g = Object.FindObjectsOfType<globalValues>()[0];
		var p = g.activePlayer;
		if (p != null) Console.WriteLine("player y=" + p.transform.position.y.ToString("0.##") + " clip=" + p.GetComponent<tk2dSpriteAnimator>().clip + " score=" + g.score
			+ " gauge=" + g.featherGauge + "/" + g.maxFeatherLimit + " lives=" + g.extraLife + " day=" + g.daysTravelled + " tod=" + g.tod);
	}
}

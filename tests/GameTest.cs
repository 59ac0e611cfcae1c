using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SIS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on cleared data and a freshly loaded "gameloop" scene from the host's scenes,
/// past the menu intro. The engine stand-in is static, so tests run one at a time.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter output = new StringWriter();
	protected globalValues g;
	protected newMenuManager m;

	protected GameTest()
	{
		DBManager.ClearAll();
		Console.SetOut(output);
		launch();
		run(2f);
	}

	protected void launch()
	{
		Scenes.register();
		Engine.Load("gameloop");
		g = Object.FindObjectsOfType<globalValues>()[0];
		m = g.GetComponent<newMenuManager>();
	}

	protected static void run(float seconds) { Engine.Run(seconds); }

	protected static void frame() { Engine.Run(1f / 60); }

	protected static void command(string line) { Program.command(line); }

	/// <summary>Play, then the slide and the walk-in, until the player obeys Fire1.</summary>
	protected void play()
	{
		m.playButton();
		run(2.5f);
	}

	protected void gameOver()
	{
		command("touch fallStop");
		run(1f);
	}

	protected void retry()
	{
		m.retryFromGO();
		run(3f);
	}

	/// <summary>What the store does when a purchase completes: only a test's own call.</summary>
	protected static void buy(string id) { Object.FindObjectsOfType<IAPListener>()[0].HandleSuccessfulPurchase(id); }

	protected GameObject player { get { return g.activePlayer; } }
	protected newFlight flight { get { return player.GetComponent<newFlight>(); } }
	protected string clip { get { return player.GetComponent<tk2dSpriteAnimator>().clip; } }
	protected patternSpawner spawner { get { return g.PatternSpawner; } }
	protected GameObject stage { get { return Object.FindObjectsOfType<stageReset>().Single().gameObject; } }

	protected static string anim(GameObject o) { return o.GetComponent<Animator>().state; }

	protected static string text(string name) { return Object.FindObjectsOfType<Text>().Single(t => t.gameObject.name == name).text; }

	protected static int active(string tag) { return Object.FindObjectsOfType<GameObject>().Count(o => o.tag == tag); }

	protected static int data(string key) { return DBManager.GetPlayerData(key).AsInt; }

	protected static T field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}
}

// Plain stand-in for the sign-in service behind the engine's Social API: signing in always works,
// what is reported is printed, and the panels only say that they open.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; internal set; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("ReportScore " + board + " " + score);
			callback(localUser.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("ReportProgress " + achievementID + " " + progress);
			callback(localUser.authenticated);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("Achievements panel opens"); }

		public static void ShowLeaderboardUI() { Console.WriteLine("Leaderboard panel opens"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public class LocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Console.WriteLine("Signed in");
			callback(true);
		}
	}
}

// Stand-in for the sign-in and leaderboard service behind Unity's Social API and Google Play Games
// (a sign-in service that is not rebuilt here): it keeps in memory what it is told, and prints it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class LocalUser
	{
		public void Authenticate(Action<bool> callback) { callback(Social.activated); }
	}

	public static class Social
	{
		internal static bool activated;

		public static readonly LocalUser localUser = new LocalUser();
		public static readonly List<(string board, long score)> Scores = new List<(string, long)>();
		public static readonly List<string> Achievements = new List<string>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Scores.Add((board, score));
			Debug.Log("ReportScore: " + board + " " + score);
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Achievements.Add(achievementID);
			Debug.Log("ReportProgress: " + achievementID + " " + progress);
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards:" + string.Concat(Scores.Select(s => "\n  " + s.board + ": " + s.score)));
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		/// <summary>Makes Social use the in-memory stand-in.</summary>
		public static void Activate() { UnityEngine.Social.activated = true; }
	}
}

// Stand-in for the Unity engine's Social API, as its own local platform: the local user signs in,
// scores are kept per board (the best one), and there are no achievements.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { }
	public interface ILocalUser { void Authenticate(Action<bool> callback); }
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(true); }
		}

		static Dictionary<string, long> boards = new Dictionary<string, long>();
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!boards.TryGetValue(board, out long best) || score > best) boards[board] = score;
			callback(true);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }

		public static void ShowLeaderboardUI()
		{
			foreach (var board in boards) Debug.Log("Leaderboard " + board.Key + ": " + board.Value);
		}
	}
}

// Stand-in for the Unity engine's Social API over a stand-in game services sign-in: the local user signs
// in, scores and achievements are kept for this run, and the services' screens are printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("Game services: signed in");
            callback(true);
        }
    }

    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static Dictionary<string, long> scores = new Dictionary<string, long>();
        public static List<string> achievements = new List<string>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated && (!scores.ContainsKey(board) || scores[board] < score)) scores[board] = score;
            callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated && progress >= 100) achievements.Add(achievementID);
            callback(localUser.authenticated);
        }

        public static void ShowAchievementsUI() => Console.WriteLine("Game services: achievements unlocked: " + string.Join(", ", achievements));
        public static void ShowLeaderboardUI() => Console.WriteLine("Game services: leaderboards: " + string.Join(", ", scores));
    }
}

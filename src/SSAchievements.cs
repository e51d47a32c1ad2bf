/*
 * Keeps one shared, ordered list of achievement goals and treats the earliest one not yet
 * completed as the current goal. Each goal is therefore taken up in list order, and later goals
 * wait until the earlier ones are done.
 */
using System.Collections.Generic;

/// <summary>
/// The achievements in the order they are played for; the first one not completed is the current one.
/// </summary>
public class SSAchievements {
    public static SSAchievements Instance = new SSAchievements ();

    /// <summary>
    /// Each entry sets a single target: games, springs, score, diamonds or scoreMultiplier.
    /// </summary>
    public List<SSAchievement> achievements = new List<SSAchievement> {
        new SSAchievement { globalid = "achievement_first_game", title = "Play your first game", games = 1 },
        new SSAchievement { globalid = "achievement_springs_2", title = "Jump on 2 springs in a game", springs = 2 },
        new SSAchievement { globalid = "achievement_score_25", title = "Score 25 in a game", score = 25 },
        new SSAchievement { globalid = "achievement_diamonds_3", title = "Collect 3 diamonds in a game", diamonds = 3 },
        new SSAchievement { globalid = "achievement_boosters_2", title = "Step on 2 score boosters in a game", scoreMultiplier = 2 },
        new SSAchievement { globalid = "achievement_games_10", title = "Play 10 games", games = 10 },
        new SSAchievement { globalid = "achievement_score_100", title = "Score 100 in a game", score = 100 },
    };

    /// <summary>
    /// List.Find returns null once every achievement is completed.
    /// </summary>
    public SSAchievement GetCurrentAchievement () {
        return achievements.Find (achievement => !achievement.IsCompleted ());
    }
}

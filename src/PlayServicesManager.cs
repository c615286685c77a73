using UnityEngine;

public class PlayServicesManager {

    public const string LEADERBOARD_ID_MISSIONS = "LEADERBOARD_ID_MISSIONS_PLACEHOLDER";
    public const string LEADERBOARD_ID_XP = "LEADERBOARD_ID_XP_PLACEHOLDER";
    public const string LEADERBOARD_ID_HEADSHOTS = "LEADERBOARD_ID_HEADSHOTS_PLACEHOLDER";

    //Mission 1.1: First Kill
    public const string ACHIEVEMENT_FIRST_KILL = "ACHIEVEMENT_FIRST_KILL_PLACEHOLDER";

    //Mission 1.2: 5 Kills
    public const string ACHIEVEMENT_FIVE_KILL = "ACHIEVEMENT_FIVE_KILL_PLACEHOLDER";

    //Mission 1.3: 10 Kills
    public const string ACHIEVEMENT_TEN_KILL = "ACHIEVEMENT_TEN_KILL_PLACEHOLDER";

    //Mission 1.4: 50 Kills
    public const string ACHIEVEMENT_FIFTY_KILL = "ACHIEVEMENT_FIFTY_KILL_PLACEHOLDER";

    //Mission 2.1: 1 Head shot
    public const string A_HEAD_SHOT1 = "A_HEAD_SHOT1_PLACEHOLDER";

    //Mission 2.2: 5 Head shot
    public const string A_HEAD_SHOT5 = "A_HEAD_SHOT5_PLACEHOLDER";

    //Mission 2.3: 10 Head shot
    public const string A_HEAD_SHOT10 = "A_HEAD_SHOT10_PLACEHOLDER";

    //Mission 2.4: 50 Head shot
    public const string A_HEAD_SHOT50 = "A_HEAD_SHOT50_PLACEHOLDER";

    //Mission 3.1: First Upgrade
    public const string ACHIEVEMENT_FIRST_UPGRADE = "ACHIEVEMENT_FIRST_UPGRADE_PLACEHOLDER";

    //Mission 3.2: Get All Guns
    public const string ACHIEVEMENT_BOUGHT_ALL_GUNS = "ACHIEVEMENT_BOUGHT_ALL_GUNS_PLACEHOLDER";

    //Mission 3.3: Destroy 1 Tank
    public const string ACHIEVEMENT_FIRST_TANK = "ACHIEVEMENT_FIRST_TANK_PLACEHOLDER";

    //Mission 3.4: Destroy 5 Tanks
    public const string ACHIEVEMENT_FIVE_TANK = "ACHIEVEMENT_FIVE_TANK_PLACEHOLDER";

    //Mission 3.5: Destroy 10 Tanks
    public const string ACHIEVEMENT_TEN_TANK = "ACHIEVEMENT_TEN_TANK_PLACEHOLDER";

    //Mission 3.6: Destroy 50 Tanks
    public const string ACHIEVEMENT_FIFTY_TANK = "ACHIEVEMENT_FIFTY_TANK_PLACEHOLDER";

    //Mission 3.7: Destroy 1 Bosses
    public const string ACHIEVEMENT_FIRST_BOSSES = "ACHIEVEMENT_FIRST_BOSSES_PLACEHOLDER";

    //Mission 3.8: Destroy 2 Bosses
    public const string ACHIEVEMENT_TWO_BOSSES = "ACHIEVEMENT_TWO_BOSSES_PLACEHOLDER";

    //Mission 3.9: Destroy 5 Bosses
    public const string ACHIEVEMENT_FIVE_BOSSES = "ACHIEVEMENT_FIVE_BOSSES_PLACEHOLDER";

    //Mission 3.10: Destroy 10 Bosses
    public const string ACHIEVEMENT_TEN_BOSSES = "ACHIEVEMENT_TEN_BOSSES_PLACEHOLDER";

    //Mission 3.11: Destroy 20 Bosses
    public const string ACHIEVEMENT_TWENTY_BOSSES = "ACHIEVEMENT_TWENTY_BOSSES_PLACEHOLDER";

    /// <summary>
    /// Submits the score.
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="leaderboardId">Leaderboard identifier.</param>
    public static void SubmitScore(int score, string leaderboardId) {

        // Not signed in means the score is dropped without a callback; nothing retries it.
        if (!Social.localUser.authenticated) {
            return;
        }

        // The result reaches OnSubmitScore asynchronously and is only logged.
        Social.ReportScore(score, leaderboardId, OnSubmitScore);
    }

    private static void OnSubmitScore(bool result) {
        Debug.Log("GPGUI: OnSubmitScore: " + result);
    }

    /// <summary>
    /// Shows the leaderboard.
    /// </summary>
    public static void ShowLeaderboard() { 
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Submits the achievement.
    /// </summary>
    /// <param name="achievementId">Achievement identifier.</param>
    public static void UnlockAchievement(string achievementId) {

        // Not signed in means the unlock is dropped without a callback.
        if (!Social.localUser.authenticated) {
            return;
        }

        // Progress 100 unlocks the achievement in full; incremental progress is not reported here.
        Social.ReportProgress(achievementId, 100, OnUnlockAC);
    }


    public static void OnUnlockAC(bool result) {
        Debug.Log("OnUnlockAC " + result);
    }

    /// <summary>
    /// Shows the achievement.
    /// </summary>
    public static void ShowAchievement() {
        Social.ShowAchievementsUI();
    }

}

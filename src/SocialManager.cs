/*
 * Wraps Unity's Social API for leaderboards and achievements, activating the Google Play Games
 * implementation and signing the user in at start. Each of the two games reports score and taps to
 * its own pair of leaderboards. UpdateAchievements keeps a running tap total in the save data and
 * unlocks tap milestones as they are crossed.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    private void Awake ()
    {
        DontDestroyOnLoad(this);
    }
    private void Start ()
    {
        // Activate the Google Play Games platform
        GooglePlayGames.PlayGamesPlatform.Activate();

        // Sign-in runs once from Start, and its result is neither stored nor acted on.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success) {
        //  Now we are logged in to the google play account
            } else {
                //  Now we are not logged
            }
            }
        );
    }
    /// <summary>
    /// pauseStatus is false when the app resumes, and only then are notifications reset.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            Game.ResetNotifications();
        }
    }
    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI ();
    }
    public void UpdateScoreLeaderboard(int score)
    {
        Social.ReportScore(score, "YOUR_SCORE_LEADERBOARD_ID", (bool success) => {});
    }
    public void UpdateTapsLeaderboard(int score)
    {
        Social.ReportScore(score, "YOUR_TAPS_LEADERBOARD_ID", (bool success) => {});
    }
    public void UpdateScoreLeaderboard2(int score)
    {
        Social.ReportScore(score, "YOUR_SCORE_LEADERBOARD_2_ID", (bool success) => {});
    }
    public void UpdateTapsLeaderboard2(int score)
    {
        Social.ReportScore(score, "YOUR_TAPS_LEADERBOARD_2_ID", (bool success) => {});
    }
    /// <summary>
    /// Adds taps to the saved total, clamped to 0 through 1000, and reports a milestone at 100
    /// percent only on the call where the total crosses it. Going from 150 to 650 reports 200, 400
    /// and 600 together, and a total already at 1000 reports nothing more.
    /// </summary>
    public void UpdateAchievements(int taps)
    {
        int prevTaps=Game._saveManager._totalTaps;
        Game._saveManager._totalTaps=Mathf.Clamp(Game._saveManager._totalTaps+taps,0,1000);
        if (prevTaps<200f && Game._saveManager._totalTaps>=200f)
        {
            Social.ReportProgress("YOUR_200_TAPS_ACHIEVEMENT_ID", 100.0f, (bool success) => {});
        }
        if (prevTaps<400f && Game._saveManager._totalTaps>=400f)
        {
            Social.ReportProgress("YOUR_400_TAPS_ACHIEVEMENT_ID", 100.0f, (bool success) => {});
        }
        if (prevTaps<600f && Game._saveManager._totalTaps>=600f)
        {
            Social.ReportProgress("YOUR_600_TAPS_ACHIEVEMENT_ID", 100.0f, (bool success) => {});
        }
        if (prevTaps<800f && Game._saveManager._totalTaps>=800f)
        {
            Social.ReportProgress("YOUR_800_TAPS_ACHIEVEMENT_ID", 100.0f, (bool success) => {});
        }
        if (prevTaps<1000f && Game._saveManager._totalTaps>=1000f)
        {
            Social.ReportProgress("YOUR_1000_TAPS_ACHIEVEMENT_ID", 100.0f, (bool success) => {});
        }
    }
}

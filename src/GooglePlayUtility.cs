/*
 * Wraps Google Play Games through Unity's Social API: Start activates the platform and signs in,
 * PushScore reports a leaderboard score, and LoadScores fetches the top five public all-time
 * scores. LoadScores copies them into a Scores object and, when any exist, LoadUsers fills in user
 * names before the callback runs. The callback receives null and true for an invalid result,
 * otherwise the scores and false.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames;

public class GooglePlayUtility : MonoBehaviour
{
    public bool isLoggedIn;

    public delegate void VoidFunction();
    public delegate void LoadEndFunction(Scores scores, bool connectionError);

    void Start()
    {
        PlayGamesPlatform.Activate();
        Login(null);
    }


    /// <summary>
    /// isLoggedIn follows the latest result, and successFunction runs after either outcome, not
    /// only on success.
    /// </summary>
    public void Login(VoidFunction successFunction = null)
    {
        LogManager.Log("[GooglePlayUtility] Login()");
        Social.localUser.Authenticate((bool success) =>
        {
            LogManager.Log("Login:" + success);
            this.isLoggedIn = success;
            if (successFunction != null) {
            	successFunction();
            }
        });
    }

    public void PushScore(long score, string leaderboardId)
    {
        Social.ReportScore(score, leaderboardId, (bool success) =>
        {
            LogManager.Log("PushScore:" + success);
        });
    }

    public void ShowLeaderboard(string leaderboardId)
    {

        LogManager.Log("ShowLeaderboard");
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
    }


    public void LoadScores(string leaderboardId, LoadEndFunction loadEndFunction)
    {
        LogManager.Log("LoadScores");
        int listSize = 5; //give me the top 5 spots.
        PlayGamesPlatform.Instance.LoadScores(                                                                                          
        leaderboardId,
        LeaderboardStart.TopScores,
        listSize,
        LeaderboardCollection.Public,
        LeaderboardTimeSpan.AllTime, (
        (LeaderboardScoreData data) =>
        {
            LogManager.Log("LoadScores:" + data.Valid);
            if (!data.Valid)
            {
                // Invalid data is reported as a connection error with no scores.
                loadEndFunction(null, true);
                return;
            }

            Scores scores = new Scores();
            scores.list = new List<UserScore>();

            // Reading the player's own score is guarded; if it throws, player stays null.
            try
            {
                scores.player = new UserScore
                {
                    rank = data.PlayerScore.rank,
                    value = data.PlayerScore.value,
                };
            }
            catch
            {
                // no player score
            }


            //loop through the scores and assign to LB object
            for (int i = 0; i < data.Scores.Length; i++)
            {
                scores.list.Add(new UserScore
                {
                    rank = data.Scores[i].rank,
                    userId = data.Scores[i].userID,
                    value = data.Scores[i].value
                });
            }

            // With no entries the name lookup is skipped and the empty list is returned.
            if (scores.list.Count > 0)
            {
                LoadUsers(scores, loadEndFunction);
            }
            else
            {
                loadEndFunction(scores, false);
            }
        })
        );
    }

    /// <summary>
    /// Resolves all user ids in one lookup and matches each score to a profile by id; the callback
    /// runs only once the lookup returns.
    /// </summary>
    public void LoadUsers(Scores scores, LoadEndFunction loadEndFunction)
    {
        string[] userIdList = (from x in scores.list select x.userId).ToArray();

        LogManager.Log(userIdList);

        //load the usernames link to the id's in the scores and assign to LB object
        Social.LoadUsers(userIdList, (IUserProfile[] users) =>
        {
            //loop through the scores and assign to LB object
            LogManager.Log("USERS:" + users.Length);
            for (int i = 0; i < scores.list.Count; i++)
            {
                //find the username that links to the id and assign it to leaderboard object; a user
                //the lookup did not return keeps no name
                scores.list[i].username = users.Where(x => x.id == scores.list[i].userId).Select(x => x.userName).FirstOrDefault();
            }

            loadEndFunction(scores, false);
        });
    }
}

/// <summary>
/// One leaderboard entry; username is set only by LoadUsers.
/// </summary>
public class UserScore
{
    public int rank { get; set; }
    public string userId { get; set; }
    public string username { get; set; }
    public long value { get; set; }
}

public class Scores
{
    public List<UserScore> list { get; set; }
    public UserScore player { get; set; }
}

/*
 * Shows a rewarded video ad and picks how to handle its result from a mode stored earlier through
 * setState. In mode 1 a finished view loads the stored next level, and in mode 2 it asks the
 * LevelManager for the 4X reward. Callers set the mode, and for mode 1 the level name, before
 * ShowRewardedVideo. Skipped or failed views are only logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

    public LevelManager lm;

    string nextLevelName;

    /// <summary>
    /// Selects the result handler: 1 advances to the next level and 2 grants the 4X reward. Any
    /// other value leaves resultCallback unset, so no handler here runs.
    /// </summary>
    int state;


    public void ShowRewardedVideo()
    {

        ShowOptions options = new ShowOptions();

        if (state == 1)
            options.resultCallback = HandleShowResult;
        else if (state == 2)
            options.resultCallback = HandleShowResult4X;
        
        Advertisement.Show("rewardedVideo", options);
    }



    private void HandleShowResult(ShowResult result)

    {

        if (result == ShowResult.Finished)
        {
            print("Finished");
            goToNextLevel();

        }

        else if (result == ShowResult.Skipped)
        {

            print("Skipped");

        }

        else if (result == ShowResult.Failed)
        {

            print("Failed");

        }

    }


    private void HandleShowResult4X(ShowResult result)

    {

        if (result == ShowResult.Finished)
        {
            print("Finished 4X Coins");
            lm.set4XReward();

        }

        else if (result == ShowResult.Skipped)
        {

            print("Skipped");

        }

        else if (result == ShowResult.Failed)
        {

            print("Failed");

        }

    }


    public void goToNextLevel(){
        // Resets the "RestartCounter" preference to 0 before leaving, so the loaded level starts
        // with no recorded restarts.
        PlayerPrefs.SetInt("RestartCounter", 0);
        SceneManager.LoadScene(nextLevelName);

    }

    public void setState(int s)
    {
        state = s;
    }

    public void setNextLevelName(string name)
    {
        nextLevelName = name;
    }


}

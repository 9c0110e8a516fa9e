/*
 * Runs one level scene. On start it hides the menu, victory and suggestion canvases, places the
 * player and applies the body and wheel sprites named in PlayerPrefs. It also derives a group name
 * and a level number from the scene and level names, and these build the PlayerPrefs keys it reads
 * and writes. On a level's first play, Update pans a separate camera through cameraMovePositions
 * with drawing stopped, then switches to the main camera and records that the tour was shown. A
 * victory stores stars and coins, unlocks the next level or world and lays out the victory window.
 * Drawing is paused and resumed through dm as windows open and close, and rewarded videos go
 * through am with a state number.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    public PlayerMovement pm;

    public Camera showItemsCamera;
    public Camera mainCamera;
    public GameObject[] cameraMovePositions;


    /// <summary>
    /// Stays true until victory() first runs, so a second victory call in the same scene load does
    /// nothing; checkVictory exposes it.
    /// </summary>
    private bool victoryOnce = true;
    /// <summary>
    /// Stays true while the camera tour is pending or running; Update clears it once the tour ends,
    /// or on the first frame if the tour was already seen.
    /// </summary>
    private bool cameraOnce = true;

    public Canvas menuCanvas;
    public Canvas victoryCanvas;
    public Canvas suggestionCanvas;
    public Canvas gameUI;

    public GameObject playerStartPosition;
    public GameObject Window;
    public GameObject continueBtn;
    public GameObject coinsHolder;
    public GameObject title;
    public GameObject soundOnGO;
    public GameObject soundOffGO;

    public AdsManager am;
    public SimpleDraw dm;
    public SoundPlayer sp;
    public PlayerMovement playerController;
    public GameObject playerGO;
    public GameObject suggestionIcon;
    public Image starsHolder;


    public string levelName;
    public string nextLevelName;

    /// <summary>
    /// A victory's coins come from comparing the integer in drawPercentage with ThresholdForHigh,
    /// then ThresholdForMedium; anything below both pays LowReward.
    /// </summary>
    public int HighReward;
    public int MediumReward;
    public int LowReward;
    public int ThresholdForHigh;
    public int ThresholdForMedium;
    public int ThresholdForLow;

    public Text coins;
    public Text coinsShadow;
    public Text completedText;
    public Text drawPercentage;
    public GameObject watchVideoButton;

    private string groupLevelName;
    private int starsCollected = 0;
    private float delay = 2f;
    /// <summary>
    /// Compared with a random float from 0 to 10, so a value of 2 offers the 4x video button on
    /// roughly one victory in five.
    /// </summary>
    public float chanceTo4XCoins = 2f;
    private int thisLevelNumber;
    /// <summary>
    /// Index of the cameraMovePositions waypoint the tour camera is currently heading to.
    /// </summary>
    private int counter = 0;
    private int[] starsArray;
    private bool showSuggestion = false;
    private float shortTimer;
    /// <summary>
    /// Timer adds up Time.deltaTime in Update, and shortTimer is set from Time.time when the
    /// suggestion is triggered; the icon animates while shortTimer + delay exceeds Timer.
    /// </summary>
    private float Timer;
    // Use this for initialization


    private void Start()
    {
        menuCanvas.gameObject.SetActive(false);
        victoryCanvas.gameObject.SetActive(false);
        suggestionCanvas.gameObject.SetActive(false);

        createPlayer(playerStartPosition.transform.position);
        suggestMovingToNextLevelWithVideo();
        watchVideoButton.SetActive(false);
        PlayerPrefs.SetString("LastLevelPlayed", levelName);

        // Strips digits and hyphens from the scene name, so "Forest-12" gives "Forest". Strips
        // letters from levelName, so "Forest12" gives 12; int.Parse throws if anything else is
        // left. Both values must be set before setItemsCamera, which builds its key from them.
        groupLevelName = System.Text.RegularExpressions.Regex.Replace(SceneManager.GetActiveScene().name, @"[0-9\-]", string.Empty);
        thisLevelNumber = int.Parse(System.Text.RegularExpressions.Regex.Replace(levelName, @"[a-zA-Z]", string.Empty));
        setItemsCamera();
        setSoundIcon();
        
        // On a first play the ShowItems flag is still false, so drawing stays stopped until Update
        // finishes the camera tour.
        if (!PlayerPrefsX.GetBool(groupLevelName + string.Empty + thisLevelNumber + "ShowItems"))
        {
            dm.stopDrawing(true);
        }
    }

    private void Update()
    {
        Timer += Time.deltaTime;

        if (showSuggestion)
        {
            // For delay seconds the icon moves a tenth of its remaining distance toward y = 970
            // each frame, so it slows as it arrives.
            if (shortTimer + delay > Timer)
            {
                suggestionIcon.transform.position = Vector3.Lerp(suggestionIcon.transform.position, new Vector3(suggestionIcon.transform.position.x, 970f, 0f), 0.1f);
 
            }
            else
            {
                showSuggestion = false;
            }
        }

        // The second if is the body of the first, so Escape (the Android back button) opens the
        // pause menu only on Android.
        if(Application.platform == RuntimePlatform.Android)
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            showMenu();
        }

        if (cameraOnce)
        {
            
            if (!PlayerPrefsX.GetBool(groupLevelName + string.Empty + (thisLevelNumber) + "ShowItems"))
            {


                if (counter < cameraMovePositions.Length)
                {

                    float posIn = cameraMovePositions[counter].transform.position.x;
                    float pos = showItemsCamera.transform.position.x;

                    // A waypoint counts as reached within 1 unit on x alone; y is not checked.
                    if (inRange(posIn, pos, 1f))
                    {

                        counter++;
                    }
                    else
                    {

                        // Keeps the main camera's z so the tour camera stays at the same depth as
                        // the gameplay view.
                        Vector3 newPos = new Vector3(cameraMovePositions[counter].transform.position.x, cameraMovePositions[counter].transform.position.y, mainCamera.transform.position.z);

                        // Lerp by 2 * deltaTime covers a share of the remaining distance each
                        // frame and never lands exactly, so the 1-unit tolerance above is what
                        // lets counter advance.
                        showItemsCamera.transform.position = Vector3.Lerp(showItemsCamera.transform.position, newPos, 2 * Time.deltaTime);


                    }
                }
                else
                {

                    // After the last waypoint, drawing resumes, the cameras swap, the game UI
                    // returns and the flag is stored so later loads skip the tour. An empty
                    // cameraMovePositions reaches this on the first frame.
                    dm.stopDrawing(false);
                    cameraOnce = false;
                    showItemsCamera.enabled = false;
                    mainCamera.enabled = true;
                    gameUI.gameObject.SetActive(true);
                    PlayerPrefsX.SetBool(groupLevelName + string.Empty + (thisLevelNumber) + "ShowItems", true);
                }
            }
            else
            {
                cameraOnce = false;
            }
        }



    }

    /// <summary>
    /// Returns a new array one longer than positions with toAdd at the end; 3 elements in gives 4
    /// out, with toAdd at index 3.
    /// </summary>
    GameObject[] addPosition(GameObject[] positions, GameObject toAdd)
    {
        GameObject[] newGOArray = new GameObject[positions.Length + 1];

        for (int i = 0; i < newGOArray.Length; i++)
        {
            if (i == positions.Length)
            {
                newGOArray[i] = toAdd;
            }
            else
            {
                newGOArray[i] = positions[i];
            }
        }

        return newGOArray;
    }

    void setItemsCamera()
    {

        // Seeds the flag as false the first time a level is opened, so the tour runs on that first
        // play.
        if (!PlayerPrefs.HasKey(groupLevelName + string.Empty + thisLevelNumber + "ShowItems"))
        {
            PlayerPrefsX.SetBool(groupLevelName + string.Empty + thisLevelNumber + "ShowItems", false);
        }

        if (!PlayerPrefsX.GetBool(groupLevelName + string.Empty + thisLevelNumber + "ShowItems"))
        {
            showItemsCamera.enabled = true;
            gameUI.gameObject.SetActive(false);
            mainCamera.enabled = false;


        }
        else
        {
            showItemsCamera.enabled = false;
            mainCamera.enabled = true;
        }
    }

    /// <summary>
    /// Inclusive check that posInRange lies in [pos - range, pos + range]; with pos 5 and range 1,
    /// values from 4 to 6 pass.
    /// </summary>
    bool inRange(float posInRange, float pos, float range)
    {
        return (pos + range >= posInRange && pos - range <= posInRange);
    }

    void suggestMovingToNextLevelWithVideo()
    {
        // From the third restart on, the suggestion icon slides in. The counter is cleared by
        // going to the next level or main menu, or by watching either video.
        if (PlayerPrefs.GetInt("RestartCounter") > 2)
        {
            showSuggestion = true;
            shortTimer = Time.time;

        }
    }

    /// <summary>
    /// Also true during the first frame of a level whose tour was already seen, until Update clears
    /// cameraOnce.
    /// </summary>
    public bool isCameraActive()
    {
        return cameraOnce;
    }

    public void showMenu()
    {
        menuCanvas.gameObject.SetActive(true);
        dm.stopDrawing(true);
    }

    public void hideMenu()
    {
        menuCanvas.gameObject.SetActive(false);
        dm.stopDrawing(false);
    }

    public void mainMenu()
    {
        SceneManager.LoadScene("Main");
    }


    void createPlayer(Vector3 playerStartPos)
    {
        playerGO.transform.position = playerStartPos;
        // Sprite names are resource paths stored under these keys; Resources.Load gives null when
        // no sprite matches.
        Sprite chosenBodyLeft = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerBodyLeft"));
        Sprite chosenBodyRight = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerBodyRight"));
        Sprite chosenWheels = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerWheels"));

        playerController.setBodySprite(chosenBodyLeft, chosenBodyRight);
        playerController.setWheelsSprite(chosenWheels);

    }


    /// <summary>
    /// Runs once per scene load. It plays the victory sound, raises the unlock frontier, records
    /// the best star count, pays only newly earned coins, and may offer the 4x video. On the
    /// group's last level it also opens the next world.
    /// </summary>
    public void victory()
    {
        if (victoryOnce)
        {
            victoryCanvas.gameObject.SetActive(true);
            dm.stopDrawing(true);
            victoryOnce = false;

            sp.victorySound();
            title.GetComponent<Image>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString(groupLevelName + "SpriteName"));
            // Raised by one only when this level is at or past the frontier: with OpenUntil 3,
            // winning level 3 makes it 4, while replaying level 1 leaves it.
            int formerOpenUntil = PlayerPrefs.GetInt(groupLevelName + "OpenUntil");
            if (formerOpenUntil <= thisLevelNumber)
            {
                PlayerPrefs.SetInt(groupLevelName + "OpenUntil", formerOpenUntil + 1);
            }

            string starSpriteName = string.Empty;
            // Any count of three or more uses the three-star sprite.
            if (starsCollected == 0)
            {
                starSpriteName = "NoStarsVictory";
            }
            else if (starsCollected == 1)
            {
                starSpriteName = "1starVictory";
            }
            else if (starsCollected == 2)
            {
                starSpriteName = "2starsVictory";
            }
            else if (starsCollected >= 3)
            {
                starSpriteName = "3starsVictory";
            }

            starsHolder.sprite = Resources.Load<Sprite>(starSpriteName);

            //stars counting
            if (!PlayerPrefs.HasKey(levelName + "Stars"))
            {
                PlayerPrefs.SetInt(levelName + "Stars", starsCollected);
            }
            else
            {
  
                // Keeps the best result; a replay with fewer stars does not overwrite it.
                // LevelsUIManager reads group name + number + "Stars", so levelName must equal
                // that concatenation for the menu to show these stars.
                if (PlayerPrefs.GetInt(levelName + "Stars") < starsCollected)
                {
                    PlayerPrefs.SetInt(levelName + "Stars", starsCollected);
                }
            }

            // Two-digit level numbers make the text wider, so it shifts 20 units left to stay
            // centred.
            if ((thisLevelNumber + string.Empty).Length == 2)
            {
                completedText.transform.position = completedText.transform.position - new Vector3(20, 0, 0);
            }
            completedText.text = "Level " + thisLevelNumber + " Completed!";

            // The label must hold an integer with an optional percent sign, so "85%" gives 85; any
            // other text makes int.Parse throw.
            int drawPercentInt = int.Parse(drawPercentage.text.Replace("%", string.Empty));
            int coinsEarned;

            // With thresholds 80 and 50, a draw of 85 pays HighReward, 60 pays MediumReward and 30
            // pays LowReward.
            if (drawPercentInt >= ThresholdForHigh)
            {
                coins.text = "+" + HighReward.ToString();
                coinsEarned = HighReward;


            }
            else if (drawPercentInt < ThresholdForHigh && drawPercentInt >= ThresholdForMedium)
            {
                coins.text = "+" + MediumReward.ToString();
                coinsEarned = MediumReward;
            }
            else
            {
                coins.text = "+" + LowReward.ToString();
                coinsEarned = LowReward;
            }



            // Becomes false when this win earns nothing new, which also keeps the 4x video button
            // hidden below.
            bool victoryTxtNormal = true;

            // The first win stores and pays the full reward. A later win pays only the gain over
            // the stored best: a stored 10 and a new 30 pays 20 and stores 30, while a stored 30
            // and a new 10 pays nothing and hides the coins.
            if (!PlayerPrefs.HasKey(levelName + "CoinsEarned"))
            {

                PlayerPrefs.SetInt(levelName + "CoinsEarned", coinsEarned);
                PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + coinsEarned);
                print("First Victory Earned: " + coinsEarned);

                starsHolder.transform.position = starsHolder.transform.position + new Vector3(0, -35, 0);
                completedText.transform.position = completedText.transform.position + new Vector3(0, -75, 0);
            }
            else
            {
                int difference = coinsEarned - PlayerPrefs.GetInt(levelName + "CoinsEarned");
                print("Other Victories Earned: " + difference);
                if (difference > 0)
                {
                    coins.text = "+" + difference;

                    PlayerPrefs.SetInt(levelName + "CoinsEarned", coinsEarned);
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + difference);
                    starsHolder.transform.position = starsHolder.transform.position + new Vector3(0, -35, 0);
                    completedText.transform.position = completedText.transform.position + new Vector3(0, -75, 0);
                }
                else
                {
                    starsHolder.transform.position = starsHolder.transform.position - new Vector3(0, 40, 0);
                    completedText.transform.position = completedText.transform.position - new Vector3(0, 70, 0);
                    coinsHolder.SetActive(false);
                    victoryTxtNormal = false;
                }
            }





            // The text always starts with "+", so length 2 is a one-digit amount like "+5" and
            // length 4 is like "+100"; each width gets its own horizontal offset.
            if (coins.text.Length == 1)
            {
                coins.transform.position = coins.transform.position + new Vector3(30, 0, 0);
            }
            else if (coins.text.Length == 2)
            {
                coins.transform.position = coins.transform.position + new Vector3(20, 0, 0);
            }
            else if (coins.text.Length == 4)
            {
                coins.transform.position = coins.transform.position + new Vector3(-20, 0, 0);
            }

            // The video button shows only when the roll is under chanceTo4XCoins and coins were
            // earned; otherwise the window shrinks to its small layout.
            float chanceRandom = UnityEngine.Random.Range(0f, 10f);

            if (chanceRandom < chanceTo4XCoins)
            {

                if (victoryTxtNormal)
                {
                    watchVideoButton.SetActive(true);
                    starsHolder.transform.position = starsHolder.transform.position + new Vector3(0, 50, 0);
                    completedText.transform.position = completedText.transform.position + new Vector3(0, 80, 0);
                }
                else
                {
                    fitWindowToSmallSize();
                }
            }
            else
            {
                fitWindowToSmallSize();
            }


            // On the group's last level, the next group in LevelGroupsNames gets AllClosed cleared
            // and the continue button shows the nextWorld sprite; nothing changes for the final
            // group.
            if (PlayerPrefs.GetInt(groupLevelName + "NumberOfLevels") == (thisLevelNumber))
            {
                string[] groupNames = PlayerPrefsX.GetStringArray("LevelGroupsNames");

                for (int i = 0; i < groupNames.Length; i++)
                {
                    if (groupNames[i] == groupLevelName)
                    {
                        if (i != groupNames.Length - 1)
                        {
                            PlayerPrefsX.SetBool(groupNames[i + 1] + "AllClosed", false);
                            
                            continueBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("nextWorld");
                        }
                        break;
                    }
                }
            }





        }
    }

    public bool checkVictory()
    {
        return victoryOnce;
    }

    /// <summary>
    /// The base reward was already credited in victory(), so this adds three times the shown amount
    /// and displays four times it: "+25" becomes "+100" and adds 75. A total of exactly 1000 shifts
    /// the label 50 units left for the extra digit.
    /// </summary>
    public void set4XReward()
    {
        int intCoins = int.Parse(coins.text.Replace("+", string.Empty).Replace(" ", string.Empty)) * 4;
        int intCoinsToAdd = int.Parse(coins.text.Replace("+", string.Empty).Replace(" ", string.Empty)) * 3;

        if (intCoins == 1000)
        {
            coins.transform.position = coins.transform.position + new Vector3(-50, 0, 0);
        }

        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + intCoinsToAdd);
        coins.text = "+" + intCoins;
        watchVideoButton.SetActive(false);
    }

    /// <summary>
    /// Compact victory layout used whenever the video button is not shown; it resizes the window,
    /// swaps its sprite and nudges the elements to fit.
    /// </summary>
    void fitWindowToSmallSize()
    {
        Window.GetComponent<RectTransform>().sizeDelta = new Vector2(924f, 790f);
        Window.GetComponent<Image>().sprite = Resources.Load<Sprite>("victory");
        starsHolder.transform.position = starsHolder.transform.position + new Vector3(0, -15, 0);
        completedText.transform.position = completedText.transform.position + new Vector3(0, -5, 0);
        coinsHolder.transform.position = coinsHolder.transform.position + new Vector3(0, -67, 0);
        continueBtn.transform.position = continueBtn.transform.position + new Vector3(0, 60, 0);
    }

    /// <summary>
    /// Switches sound off: it shows the off icon, hides the on icon, stores Sound as false and
    /// mutes sp. soundOff does the reverse, so each button hands over to the other.
    /// </summary>
    public void soundOn()
    {
        soundOffGO.SetActive(true);
        soundOnGO.SetActive(false);
        PlayerPrefsX.SetBool("Sound", false);
        sp.soundOff();
        print("Change to Off");
    }

    public void soundOff()
    {
        soundOnGO.SetActive(true);
        soundOffGO.SetActive(false);
        PlayerPrefsX.SetBool("Sound", true);
        sp.soundOn();
        print("Change to on");
    }

    void setSoundIcon()
    {
        // Hides only the icon for the inactive state; the other keeps whatever active state the
        // scene gave it.
        if (PlayerPrefsX.GetBool("Sound"))
        {
            soundOffGO.SetActive(false);
            sp.soundOn();
        }
        else
        {
            soundOnGO.SetActive(false);
            sp.soundOff();
        }
    }

    public void goToNextLevel()
    {

        // Leaving the level clears the restart count, so the skip suggestion starts fresh on the
        // next level.
        PlayerPrefs.SetInt("RestartCounter", 0);

        SceneManager.LoadScene(nextLevelName);
    }

    public void goToMainMenu()
    {
        PlayerPrefs.SetInt("RestartCounter", 0);
        SceneManager.LoadScene("Main");
    }

    public void restartGame()
    {
        // The count is raised before reloading by build index, so the reloaded scene's Start sees
        // it when deciding on the suggestion.
        incerementRestartCounter();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void collectStar(GameObject star)
    {

        Destroy(star);
        // Each call destroys the star, but the count stops at 4.
        if (starsCollected < 4)
        {
            starsCollected++;
        }
    }

    public void incerementRestartCounter()
    {
        PlayerPrefs.SetInt("RestartCounter", PlayerPrefs.GetInt("RestartCounter") + 1);
    }

    /// <summary>
    /// Both video handlers clear the restart count and set am's state and next level name before
    /// ShowRewardedVideo: state 1 here, for the skip-level suggestion, and state 2 in watchVideo4X.
    /// </summary>
    public void watchVideoSuggestion()
    {
        print("WATCHING SUGGESTION");
        PlayerPrefs.SetInt("RestartCounter", 0);
        am.setNextLevelName(nextLevelName);
        am.setState(1);
        am.ShowRewardedVideo();
    }

    public void watchVideo4X()
    {
        print("WATCHING 4X");
        PlayerPrefs.SetInt("RestartCounter", 0);
        am.setState(2);
        am.setNextLevelName(nextLevelName);
        am.ShowRewardedVideo();
    }

    /// <summary>
    /// Closing and opening the suggestion window resume and pause drawing, the same pairing as
    /// hideMenu and showMenu.
    /// </summary>
    public void hideSuggestionWindow()
    {
        suggestionCanvas.gameObject.SetActive(false);
        dm.stopDrawing(false);

    }
    public void showSuggestionWindow()
    {
        suggestionCanvas.gameObject.SetActive(true);
        dm.stopDrawing(true);

    }

}

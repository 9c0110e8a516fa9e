/*
 * Seeds PlayerPrefs with defaults on a first launch and loads some of them back into the menu UI
 * when the scene wakes. Awake runs a fixed chain of setup methods. Each of them writes a key only
 * when it is absent, so later runs keep saved progress, except the restart counter, which is
 * zeroed. The public methods are UI and input handlers that toggle the sound icons, add coins,
 * wipe all saved data, and show, hide or act on the quit window.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject coins;

    public GameObject soundOffGO;
    public GameObject soundOnGO;
    public StoreManager store;

    public Canvas exitCanvas;

    /// <summary>
    /// setBoughtItems reads item arrays from store, so that reference must be set before this runs.
    /// setGeneralSettings runs before the ShowItems write below, so LastLevelPlayed exists even on
    /// a first launch.
    /// </summary>
    void Awake()
    {
        setCoins();
        setEquipment();
        setBoughtItems();
        setPlayerEquipItems();
        setRestartCounter();
        setLevels("Tutorials", 1, "tutorialsTitle", false);
        setLevels("GOH", 20, "gohTitle", false);
        setGeneralSettings();
        setSoundIcon();

        // Keeps the device screen from dimming while this scene runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // On a first launch LastLevelPlayed has just been seeded as Tutorials1, so this clears
        // Tutorials1ShowItems; later it clears the flag for whichever level was stored last.
        PlayerPrefsX.SetBool(PlayerPrefs.GetString("LastLevelPlayed") + "ShowItems", false);
    }

    private void Update()
    {
        // On Android the hardware back button arrives as KeyCode.Escape, so pressing it opens the
        // quit window.
        if(Application.platform == RuntimePlatform.Android)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                showQuitWindow();
            }
        }
    }

    private void setGeneralSettings()
    {
        if (!PlayerPrefs.HasKey("LastLevelPlayed"))
        {
            PlayerPrefs.SetString("LastLevelPlayed", "Tutorials1");
        }

        if(!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefsX.SetBool("Sound", true);
        }
    }

    /// <summary>
    /// Switches to the muted state: it shows soundOffGO, hides soundOnGO and stores Sound as false;
    /// soundOff mirrors this.
    /// </summary>
    public void soundOn()
    {
        soundOffGO.SetActive(true);
        soundOnGO.SetActive(false);
        PlayerPrefsX.SetBool("Sound", false);
    }

    public void soundOff()
    {
        soundOnGO.SetActive(true);
        soundOffGO.SetActive(false);
        PlayerPrefsX.SetBool("Sound", true);
    }

    /// <summary>
    /// Hides only the icon that does not match the stored Sound value and relies on both starting
    /// active; with Sound true, soundOffGO is hidden and soundOnGO stays visible.
    /// </summary>
    private void setSoundIcon()
    {
        if (PlayerPrefsX.GetBool("Sound"))
        {
            soundOffGO.SetActive(false);
        }
        else
        {
            soundOnGO.SetActive(false);
        }
    }

#region SetLevelsAndGroupsOfthem
    /// <summary>
    /// Registers a group of levels and its default progress keys, each prefixed with
    /// levelsGroupName. Every key is written only when absent, so repeating this on each Awake
    /// changes nothing once the keys exist.
    /// </summary>
    private void setLevels(string levelsGroupName, int numberOfLevels, string titleSpriteName, bool allClosed)
    {
        // AllClosed is stored further down, so the group name is appended to LevelGroupsNames only
        // on the run before that key exists, which keeps names from repeating.
        if(!PlayerPrefs.HasKey(levelsGroupName + "AllClosed"))
        {
            if (!PlayerPrefs.HasKey("LevelGroupsNames"))
            {
                PlayerPrefsX.SetStringArray("LevelGroupsNames", new string[] {levelsGroupName});
            }
            else
            {
                string[] curNames = PlayerPrefsX.GetStringArray("LevelGroupsNames");
                string[] newNames = new string[curNames.Length + 1];

                // Copies every existing name and puts the new one in the extra last slot; with
                // [Tutorials] stored, adding GOH gives [Tutorials, GOH].
                for(int i = 0; i < newNames.Length; i++)
                {
                    if (i != newNames.Length - 1)
                    {
                        newNames[i] = curNames[i];
                    }
                    else
                    {
                        newNames[i] = levelsGroupName;
                    }
                }

                PlayerPrefsX.SetStringArray("LevelGroupsNames", newNames);
            }
        }

        if(!PlayerPrefs.HasKey(levelsGroupName + "SpriteName"))
        {
            PlayerPrefs.SetString(levelsGroupName + "SpriteName", titleSpriteName);
        }

        if (!PlayerPrefs.HasKey(levelsGroupName + "NumberOfLevels"))
        {
            PlayerPrefs.SetInt(levelsGroupName + "NumberOfLevels", numberOfLevels);
        }

        if(!PlayerPrefs.HasKey(levelsGroupName + "AllClosed"))
        {
            PlayerPrefsX.SetBool(levelsGroupName + "AllClosed", allClosed);
        }

        if(!PlayerPrefs.HasKey(levelsGroupName + "OpenUntil"))
        {
            // A new group starts with only its first level open.
            PlayerPrefs.SetInt(levelsGroupName + "OpenUntil", 1);
        }

        if(!PlayerPrefs.HasKey(levelsGroupName + "Stars"))
        {
            // One zero star entry per level, so GOH gets 20 zeros.
            int[] ints = new int[numberOfLevels];
            for (int i = 0; i < numberOfLevels; i++)
            {
                ints[i] = 0;
            }

            PlayerPrefsX.SetIntArray(levelsGroupName + "Stars", ints);
        }
    }
    #endregion

    /// <summary>
    /// Leaves the counter at 0 after every Awake: a missing key is created as 0 and a positive
    /// value is reset, so only a negative stored value would survive.
    /// </summary>
    private void setRestartCounter()
    {
        if(!PlayerPrefs.HasKey("RestartCounter"))
        {
            PlayerPrefs.SetInt("RestartCounter", 0);
        }
        else if(PlayerPrefs.GetInt("RestartCounter") > 0)
        {
            PlayerPrefs.SetInt("RestartCounter", 0);
        }
    }

    private void setPlayerEquipItems()
    {
        // Both body halves are rewritten together if either is missing, so a lone surviving half
        // is replaced along with the missing one.
        if(!PlayerPrefs.HasKey("PlayerBodyRight") || !PlayerPrefs.HasKey("PlayerBodyLeft"))
        {
            PlayerPrefs.SetString("PlayerBodyRight", "StartSportsBodyRight");
            PlayerPrefs.SetString("PlayerBodyLeft", "StartSportsBodyLeft");
        }

        if(!PlayerPrefs.HasKey("PlayerWheels"))
        {
            PlayerPrefs.SetString("PlayerWheels", "WheelX");
        }
    }

    private void setCoins()
    {
        // The coins label is filled only from a stored value; on a first launch the key is created
        // as 0 and the label keeps its scene text.
        if(PlayerPrefs.HasKey("Coins"))
        {
            coins.GetComponent<Text>().text = PlayerPrefs.GetInt("Coins").ToString();
        }
        else
        {
            PlayerPrefs.SetInt("Coins", 0);
        }
    }

    /// <summary>
    /// Creates an empty equipment list for each of the four categories that has none yet.
    /// </summary>
    private void setEquipment()
    {
        if(!PlayerPrefs.HasKey("HarleyEquipment"))
        {
            PlayerPrefsX.SetStringArray("HarleyEquipment", new string[0]);
        }

        if(!PlayerPrefs.HasKey("DirtbikeEquipment"))
        {
            PlayerPrefsX.SetStringArray("DirtbikeEquipment", new string[0]);
        }

        if(!PlayerPrefs.HasKey("SportsEquipment"))
        {
            PlayerPrefsX.SetStringArray("SportsEquipment", new string[0]);
        }

        if(!PlayerPrefs.HasKey("WheelsEquipment"))
        {
            PlayerPrefsX.SetStringArray("WheelsEquipment", new string[0]);
        }
    }

    private void setBoughtItems()
    {
        // Each bought array is sized from the store's current item count and filled with 0. Once
        // stored it is not resized here, so items added to the store later have no entry in an
        // existing save.
        int wheelsCount = store.getWheelsItemsArray().Length;
        int harleyCount = store.getHarleyBodyItemsArray().Length;
        int dirtbikeCount = store.getDirtbikeBodyItemsArray().Length;
        int sportsCount = store.getSportsBodyItemsArray().Length;
        int[] bought;

        if(!PlayerPrefs.HasKey("BoughtWheels"))
        {
            bought = new int[wheelsCount];
            for (int i = 0; i < wheelsCount; i++)
            {
                bought[i] = 0;
            }

            PlayerPrefsX.SetIntArray("BoughtWheels", bought);
        }

        if(!PlayerPrefs.HasKey("BoughtBodyHarley"))
        {
            bought = new int[harleyCount];
            for (int i = 0; i < harleyCount; i++)
            {
                bought[i] = 0;
            }

            PlayerPrefsX.SetIntArray("BoughtBodyHarley", bought);
        }

        if(!PlayerPrefs.HasKey("BoughtBodyDirtbike"))
        {
            bought = new int[dirtbikeCount];
            for (int i = 0; i < dirtbikeCount; i++)
            {
                bought[i] = 0;
            }

            PlayerPrefsX.SetIntArray("BoughtBodyDirtbike", bought);
        }

        if(!PlayerPrefs.HasKey("BoughtBodySports"))
        {
            bought = new int[sportsCount];
            for (int i = 0; i < sportsCount; i++)
            {
                bought[i] = 0;
            }

            PlayerPrefsX.SetIntArray("BoughtBodySports", bought);
        }
    }

    public void addCoins()
    {
        // Adds a fixed 500 to the saved total and reloads it into the label, e.g. 1200 becomes
        // 1700.
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + 500);
        coins.GetComponent<Text>().text = PlayerPrefs.GetInt("Coins") + "";
    }

    public void DeleteAll()
    {
        // Erases every PlayerPrefs key; the defaults come back only when the next Awake seeds
        // them.
        PlayerPrefs.DeleteAll();
    }

    public void showQuitWindow()
    {
        exitCanvas.gameObject.SetActive(true);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void hideQuitWindow()
    {
        exitCanvas.gameObject.SetActive(false);
    }
}

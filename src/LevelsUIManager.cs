/*
 * Builds the level-select list at start. For each name in LevelGroupsNames it adds a title showing
 * the group's sprite, then rows of up to four level buttons numbered from 1. A button is playable
 * or locked according to the group's OpenUntil and AllClosed keys, which LevelManager updates on
 * victory. Each button shows the level's best star count, and a playable button loads the scene
 * named after the group plus the level number.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelsUIManager : MonoBehaviour
{

	public Canvas levelsCanvas;
    public GameObject LevelButtonPrefab;
    public GameObject Levels4Prefab;
    public GameObject Levels3Prefab;
    public GameObject Levels2Prefab;
    public GameObject Levels1Prefab;
    public GameObject TitlePrefab;
    public GameObject LevelHolder;
    private GameObject LockedButtonPrefab;
    


    // Use this for initialization
    void Start()
    {
        generateLevelsButtonsAndTitles();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void generateLevelsButtonsAndTitles()
    {
        string[] levelGroupsNames = PlayerPrefsX.GetStringArray("LevelGroupsNames");
        foreach (string groupName in levelGroupsNames)
        {

            GameObject titleObj = Instantiate(TitlePrefab, LevelHolder.transform);
            titleObj.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString(groupName + "SpriteName"));

            int levelNumbers = PlayerPrefs.GetInt(groupName + "NumberOfLevels");

            // Splits the group's level count into row sizes; 10 levels give [4, 4, 2].
            int[] prefabOrder = levelsPrefabOrder(levelNumbers, 4);

            // Level numbers run from 1 across all of a group's rows and restart at 1 for each
            // group.
            int totalLevelsFilled = 1;
            for (int i = 0; i < prefabOrder.Length; i++)
            {

                if (prefabOrder[i] == 4)
                {
                    GameObject levelsRowObj = Instantiate(Levels4Prefab, LevelHolder.transform);
                    for (int rowFiller = 0; rowFiller < 4; rowFiller++)
                    {


                        createLevelButton(groupName, levelsRowObj.transform, totalLevelsFilled);
                        totalLevelsFilled++;
                    }
                }
                else if (prefabOrder[i] == 3)
                {
                    GameObject levelsRowObj = Instantiate(Levels3Prefab, LevelHolder.transform);
                    for (int rowFiller = 0; rowFiller < 3; rowFiller++)
                    {


                        createLevelButton(groupName, levelsRowObj.transform, totalLevelsFilled);
                        totalLevelsFilled++;
                    }
                }
                else if (prefabOrder[i] == 2)
                {
                    GameObject levelsRowObj = Instantiate(Levels2Prefab, LevelHolder.transform);
                    for (int rowFiller = 0; rowFiller < 2; rowFiller++)
                    {


                        createLevelButton(groupName, levelsRowObj.transform, totalLevelsFilled);
                        totalLevelsFilled++;
                    }
                }
                else
                {
                    // levelsPrefabOrder only yields sizes 1 to 4, so this branch builds a row
                    // holding one button.
                    GameObject levelsRowObj = Instantiate(Levels1Prefab, LevelHolder.transform);


                    createLevelButton(groupName, levelsRowObj.transform, totalLevelsFilled);

                    totalLevelsFilled++;
                }

            }
        }
    }

    /// <summary>
    /// A level is playable when its number is at most OpenUntil and the group's AllClosed is false;
    /// with OpenUntil 3, levels 1 to 3 open and 4 onward lock. Locked buttons get the
    /// lockedLevelButton sprite and no click handler.
    /// </summary>
    void createLevelButton(string groupName, Transform parent, int levelsNumber)
    {
        GameObject levelObj;
        bool locked = false;
        if (levelsNumber <= PlayerPrefs.GetInt(groupName + "OpenUntil"))
        {
            if (!PlayerPrefsX.GetBool(groupName + "AllClosed"))
            {
                levelObj = Instantiate(LevelButtonPrefab, parent.transform);
            }
            else
            {
                locked = true;
                levelObj = Instantiate(LevelButtonPrefab, parent.transform);
                levelObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("lockedLevelButton");
            }

        }
        else
        {
            locked = true;
            levelObj = Instantiate(LevelButtonPrefab, parent.transform);
            levelObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("lockedLevelButton");

        }


        // Both text children show the number and child 2 holds the star image, so the button
        // prefab needs at least three children in that order.
        levelObj.transform.GetChild(0).GetComponent<Text>().text = levelsNumber + string.Empty;
        levelObj.transform.GetChild(1).GetComponent<Text>().text = levelsNumber + string.Empty;
        setLevelTextPosition(levelsNumber + string.Empty, levelObj);

        if (!PlayerPrefs.HasKey(groupName + string.Empty + (levelsNumber) + "Stars"))
        {

            levelObj.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("NoStars");
        }
        else
        {
            int levelStars = PlayerPrefs.GetInt(groupName + string.Empty + (levelsNumber) + "Stars");
            print("lvl " + levelsNumber + " stars: " + PlayerPrefs.GetInt(groupName + string.Empty + (levelsNumber) + "Stars"));
            // Star counts above 3 leave the prefab's own sprite in place.
            if (levelStars == 0)
            {
                levelObj.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("NoStars");
            }
            else if (levelStars == 1)
            {

                levelObj.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("1star");
            }
            else if (levelStars == 2)
            {

                levelObj.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("2stars");
            }
            else if (levelStars == 3)
            {

                levelObj.transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("3stars");
            }
        }
        if (!locked)
        {
            EventTrigger trigger = levelObj.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerClick;
            // groupName and levelsNumber are parameters, so each lambda captures its own values;
            // clicking level 3 of "Forest" loads the scene "Forest3".
            entry.callback.AddListener((eventData) => { loadLevel(groupName + string.Empty + levelsNumber); });
            levelObj.GetComponent<EventTrigger>().triggers.Add(entry);
        }

    }

    /// <summary>
    /// Two-digit labels shift 30 units left to stay centred; one-digit labels get a zero offset,
    /// and longer ones are left as they are.
    /// </summary>
    void setLevelTextPosition(string levelNumber, GameObject objectToPosition)
    {
        int numberOfDigits = levelNumber.Length;

        if (numberOfDigits == 1)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(0, 0, 0);
            objectToPosition.transform.GetChild(1).transform.position += new Vector3(0, 0, 0);
        }
        else if (numberOfDigits == 2)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(-30, 0, 0);
            objectToPosition.transform.GetChild(1).transform.position += new Vector3(-30, 0, 0);
        }
    }

    void loadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    int[] levelsPrefabOrder(int num, int perRow)
    {

        // Makes ceil(num / perRow) entries: full rows first, then the remainder. 10 with 4 per row
        // gives [4, 4, 2], 8 gives [4, 4], and 0 gives an empty array, so that group shows only
        // its title.
        int[] prefabOrder = new int[(int)Mathf.Ceil((float)num / perRow)];

        for (int i = 0; i < prefabOrder.Length; i++)
        {
            if (num > perRow)
            {
                prefabOrder[i] = perRow;
                num -= perRow;
            }
            else
            {
                prefabOrder[i] = num;

            }

        }

        return prefabOrder;
    }
}

/*
 * Builds and runs an in-game shop on a canvas. Catalogue arrays of sprite names and prices are
 * laid out as a three-column grid of item prefabs, and each item's bought state is read from
 * PlayerPrefs int arrays. setType and setShowItem pick the current tab (vehicle type plus wheels
 * or body) and raise a flag that makes Update clear and rebuild the grid. Tapping an unbought tile
 * opens a confirm dialog that fades in. yes deducts coins, records the purchase and equipment, and
 * restyles the tile, while no only fades the dialog out. Update drives every fade from one shared
 * start time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
    [SerializeField] public Canvas canvas;
    [SerializeField] public GameObject itemPrefab , itemsHolder , textCoins , highlightTop, highlightRight;
    [SerializeField] public Image panel, yesImg, noImg , buyTitle, noCoinsImg;    
    private StoreItem selectedItem;
    [SerializeField] public Sprite boughtItem;
    [SerializeField] public EventSystem eventSystem;
    private GraphicRaycaster grc;
    private PointerEventData m_PointerEventData;
    private Color zeroOpacity, fullOpacity;
    /// <summary>
    /// Timer holds Time.time for the current frame. shortTimer is the start of the current dialog
    /// fade or no-coins message, and delay is how long each dialog fade runs.
    /// </summary>
    private float Timer, shortTimer, delay = 0.2f;
    /// <summary>
    /// once requests a grid rebuild on the next Update; the other flags mark which fade or message
    /// Update is currently animating.
    /// </summary>
    private bool once = true, fadeBuyWindow, fadeWindowOut, showNoCoins;
    /// <summary>
    /// Each row is {sprite name, price as a decimal string}. A row's index is also its slot in the
    /// matching bought array in PlayerPrefs, so reordering rows changes which items count as
    /// bought.
    /// </summary>
    private string[][] HarleyBody = {
                                        new string[] {"HarleyGreenBodyRight", "2000" },
                                        new string[] {"HarleySkyblueBodyRight", "2000"},
                                        new string[] {"HarleyPurpleBodyRight", "2000" },
                                        new string[] {"HarleyTypeTwoRedBodyRight", "3000" },
                                        new string[] {"HarleyTypeTwoSkyBlueBodyRight", "3000" },
                                        new string[] {"HarleyTypeTwoOrangeStarBodyRight", "3000" },
                                        new string[] {"HarleyLongBeigeBodyRight", "3000" },
                                        new string[] {"HarleyYellowBodyRight", "8000" },
                                        new string[] {"HarleyHighRedBodyRight", "10000" }
                                    },
                                    DirtbikeBody = {
                                        new string[] {"DirtbikeBlueTypeTwoBodyRight", "750" },
                                        new string[] {"DirtbikeRedTypeTwoBodyRight", "750"},
                                        new string[] {"DirtbikeYellowTypeTwoBodyRight", "750" },
                                        new string[] {"DirtbikeOrangeBodyRight", "1500" },
                                        new string[] {"DirtbikePurpleBodyRight", "1500" },
                                        new string[] {"DirtbikeYellowBodyRight", "1500" },
                                        new string[] {"DirtbikeMixRedBlueBodyRight", "3000" },
                                        new string[] {"DirtbikeMixYellowPurpleBodyRight", "3000" },
                                    },
                                    SportsBody = {
                                        new string[] {"SportsTypeTwoYellowBodyRight", "1200" },
                                        new string[] {"SportsTypeTwoPurpleBodyRight", "1200"},
                                        new string[] {"SportsTypeTwoOrangeBodyRight", "1200" },
                                        new string[] {"SportsGreenBodyRight", "2000" },
                                        new string[] {"SportsSkyblueBodyRight", "2000" },
                                        new string[] {"SportsLightGreenBodyRight", "2000" },
                                        new string[] {"SportsPinkBodyRight", "2500" },
                                        new string[] {"SportsRedBodyRight", "2500" }
                                    },
                                    WheelsItems = {
                                        new string[] {"WheelBasic", "500" },
                                        new string[] {"WheelX", "500"},
                                        new string[] {"WheelSport", "750" },
                                        new string[] {"WheelDirtOrange", "750" },
                                        new string[] {"WheelDirtYellow", "750" },
                                        new string[] {"WheelPurpleStar", "2000" },
                                        new string[] {"WheelWeed", "2000" },
                                        new string[] {"WheelRedStar", "2000" }
                                    };
    /// <summary>
    /// showType (H, D or S) and showItem (W or B) are joined into a two-letter code that picks the
    /// catalogue in getItems.
    /// </summary>
    private string showType = "H", showItem = "W";

	// Use this for initialization
	void Start ()
    {
        // buyItem uses this raycaster to find the tapped tile.
        grc = canvas.GetComponent<GraphicRaycaster>();
        zeroOpacity = new Color(255f, 255f, 255f, 0f);
        fullOpacity = new Color(255f, 255f, 255f, 1f);
        panel.gameObject.SetActive(false);
        yesImg.gameObject.SetActive(false);
        noImg.gameObject.SetActive(false);
        buyTitle.gameObject.SetActive(false);
        // These override the field defaults, so the first grid built is "DB", the dirtbike bodies.
        showItem = "B";
        showType = "D";
    }
	
	// Update is called once per frame
	void Update ()
    {
        Timer = Time.time;

        // The grid is rebuilt only while the canvas is active. Destroy takes effect at the end of
        // the frame, so the old tiles disappear after the new ones are already in the holder.
        if (canvas.isActiveAndEnabled && once)
        {
            foreach (Transform child in itemsHolder.transform) {
                GameObject.Destroy(child.gameObject);
            }
            getItems(showType + "" + showItem);                                                                            
            once = false;
        }

        // At speed 15 and 60 fps, each frame's Lerp covers about a quarter of the remaining gap.
        // The 0.2 s window of roughly 12 frames therefore leaves about 3% of the gap.
        if (fadeBuyWindow)
        {
            if(shortTimer + delay > Timer)
                fadeInWindow();
            else
                fadeBuyWindow = false;
        }

        if(fadeWindowOut)
        {
            if (shortTimer + delay > Timer)
                fadeOutWindow();
            else
            {
                // After the fade-out, hides the dialog, restores the button hit targets that yes
                // or no switched off, and drops the selection.
                fadeWindowOut = false;
                panel.gameObject.SetActive(false);
                yesImg.gameObject.SetActive(false);
                noImg.gameObject.SetActive(false);
                buyTitle.gameObject.SetActive(false);
                noImg.GetComponent<Image>().raycastTarget = true;
                yesImg.GetComponent<Image>().raycastTarget = true;
                selectedItem = null;
            }
        }
        
        // The no-coins image fades for 5 s from shortTimer, which yes set when it started the
        // dialog fade-out.
        if(showNoCoins)
        {
            if (shortTimer + 5f > Timer)
                noCoinsImg.color = Color.Lerp(noCoinsImg.color, zeroOpacity, 1.5f * Time.deltaTime);
            else
                showNoCoins = false;
        }
    }

    /// <summary>
    /// type is showType plus showItem. HW, DW and SW all show the same wheel list, while bodies
    /// depend on the vehicle letter. Any other code leaves the grid empty.
    /// </summary>
    void getItems(string type)
    {
        float yOffset = 0f, canvasOffsetX = -960, canvasOffsetY = -540;
        //WHEEL ITEMS

        if (type.Equals("HW") || type.Equals("DW") || type.Equals("SW"))
        {
            // The stored array must have at least as many entries as the catalogue, because
            // createItem indexes it by item index; a value of 1 marks an item as bought.
            int[] boughtArray = PlayerPrefsX.GetIntArray("BoughtWheels");

            for (int i = 0; i < WheelsItems.Length; i++) {

                // yOffset drops by 300 before indices 2, 5 and 8. So index 2 is placed at the same
                // lower y as 3 and 4, index 5 with 6 and 7, and so on.
                if (i % 3 == 2)
                    yOffset -= 300f; 
                createItem(i, WheelsItems, boughtArray, yOffset , canvasOffsetX, canvasOffsetY);
            }
        }

        //HARLEY BODY

        if (type.Equals("HB"))
        {
            int[] boughtArray = PlayerPrefsX.GetIntArray("BoughtBodyHarley");

            for (int i = 0; i < HarleyBody.Length; i++)
            {
                if (i % 3 == 2)
                    yOffset -= 300f;
                createItem(i, HarleyBody, boughtArray, yOffset , canvasOffsetX, canvasOffsetY);
            }
        }


        //DIRTBIKE BODY

        if (type.Equals("DB"))
        {
            int[] boughtArray = PlayerPrefsX.GetIntArray("BoughtBodyDirtbike");

            for (int i = 0; i < DirtbikeBody.Length; i++)
            {
                if (i % 3 == 2)
                    yOffset -= 300f;
                createItem(i, DirtbikeBody, boughtArray, yOffset, canvasOffsetX, canvasOffsetY);
            }
        }
        
        //SPORTS BODY

        if (type.Equals("SB"))
        {
            int[] boughtArray = PlayerPrefsX.GetIntArray("BoughtBodySports");

            for (int i = 0; i < SportsBody.Length; i++)
            {
                if (i % 3 == 2)
                    yOffset -= 300f;
                createItem(i, SportsBody, boughtArray, yOffset, canvasOffsetX, canvasOffsetY);
            }
        }

    }

    /// <summary>
    /// Instantiates one tile under itemsHolder. The prefab's children are used by position: child 0
    /// is the price Text, child 1 the item Image, and child 2 the tap-target Image.
    /// </summary>
    public void createItem(int currentIndex , string[][] itemsArray , int[] boughtArray, 
                                float yOffset, float canvasOffsetX, float canvasOffsetY)
    {
        GameObject newItem = Instantiate(itemPrefab, itemsHolder.transform);
        StoreItem storeItem = newItem.GetComponent<StoreItem>();
        // Each tile is named by its index, for example "4".
        newItem.name = currentIndex + "";
        storeItem.setSpriteName(itemsArray[currentIndex][0]);
        newItem.transform.GetChild(1).GetComponent<Image>().sprite = storeItem.getSprite();
               

        //BOUGHT POSITON MANAGEMENT

        if (boughtArray[currentIndex] == 1)
        {
            // A bought tile gets the bought background, its item image lowered 30 units, no price
            // text, and a tap target that ignores raycasts, so it cannot open the dialog. yes
            // applies the same restyle right after a purchase.
            Image tempItem = storeItem.gameObject.GetComponent<Image>();
            tempItem.sprite = boughtItem;
            GameObject imageToMove = tempItem.transform.GetChild(1).gameObject;
            imageToMove.transform.position = new Vector3(imageToMove.transform.position.x, imageToMove.transform.position.y - 30f, 0);
            storeItem.transform.GetChild(0).GetComponent<Text>().text = "";
            storeItem.transform.GetChild(2).GetComponent<Image>().raycastTarget = false;
            // When the body tab is shown, body sprites are drawn at 200×120; the unbought branch
            // applies the same size.
            if(showItem == "B")
                storeItem.transform.GetChild(1).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(200, 120);
            
        }
        else
        {
            //USED TO HANDLE BUYING
            EventTrigger trigger = newItem.transform.GetChild(2).gameObject.AddComponent<EventTrigger>();
            // PointerUp on child 2 calls buyItem, which finds the tapped tile by raycasting rather
            // than from the event data.
            EventTrigger.Entry pointerUpEntry = new EventTrigger.Entry();
            pointerUpEntry.eventID = EventTriggerType.PointerUp;
            pointerUpEntry.callback.AddListener((eventData) => { buyItem(); });
            newItem.transform.GetChild(2).gameObject.GetComponent<EventTrigger>().triggers.Add(pointerUpEntry);
                        
            // Index, price and sprite name are stored on the item so that yes can charge and
            // record the purchase later.
            storeItem.setIndexInBoughtArray(currentIndex);
            storeItem.setCost(itemsArray[currentIndex][1]);
            storeItem.setSpriteName(itemsArray[currentIndex][0]);            
            newItem.transform.GetChild(0).GetComponent<Text>().text = storeItem.getCost();
            setCoinsTextPosition(storeItem.getCost(), newItem);
            newItem.transform.GetChild(1).GetComponent<Image>().sprite = storeItem.getSprite();
            if (showItem == "B")
                storeItem.transform.GetChild(1).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(200, 120);
        }

        // Columns go by index mod 3 at x -311, 0 and 315, shifted by the canvas offsets. For
        // example, index 4 has yOffset -300, so it lands at (960, 240).
        if (currentIndex % 3 == 0)
            newItem.transform.position = new Vector3(-311f - canvasOffsetX, yOffset - canvasOffsetY, 0f);

        if (currentIndex % 3 == 1)
            newItem.transform.position = new Vector3(0f - canvasOffsetX, yOffset - canvasOffsetY, 0f);

        if (currentIndex % 3 == 2)
            newItem.transform.position = new Vector3(315f - canvasOffsetX, yOffset - canvasOffsetY, 0f);
    }

    /// <summary>
    /// Handles touch input only; with no touch, nothing happens. The first touch is raycast against
    /// the canvas, and the StoreItem above the top hit becomes the selection.
    /// </summary>
    public void buyItem()
    {
        if (Input.touchCount > 0)
        {
            m_PointerEventData = new PointerEventData(eventSystem);
            m_PointerEventData.position = Input.GetTouch(0).position;
            List<RaycastResult> results = new List<RaycastResult>();
            grc.Raycast(m_PointerEventData, results);

            if (results.Count > 0)
            {
                // results[0] is the frontmost hit, and GetComponentInParent walks up from the tap
                // target to its tile.
                selectedItem = results[0].gameObject.GetComponentInParent<StoreItem>();
                panel.gameObject.SetActive(true);
                yesImg.gameObject.SetActive(true);
                noImg.gameObject.SetActive(true);
                buyTitle.gameObject.SetActive(true);                
                // Starts the fade-in, which Update times from shortTimer.
                fadeBuyWindow = true;
                shortTimer = Time.time;
            }                        
        }
    }

    /// <summary>
    /// Moves each dialog colour a fraction of 15·deltaTime toward full alpha. Update calls this
    /// every frame while the fade runs.
    /// </summary>
    void fadeInWindow()
    {
        float speed = 15f;
        panel.color = Color.Lerp(panel.color, fullOpacity, speed * Time.deltaTime);
        yesImg.color = Color.Lerp(yesImg.color, fullOpacity, speed * Time.deltaTime);
        noImg.color = Color.Lerp(noImg.color, fullOpacity, speed * Time.deltaTime);
        buyTitle.color = Color.Lerp(buyTitle.color, fullOpacity, speed * Time.deltaTime);
    }

    /// <summary>
    /// Mirrors fadeInWindow, moving each colour toward zero alpha instead.
    /// </summary>
    void fadeOutWindow()
    {
        float speed = 15f;
        panel.color = Color.Lerp(panel.color, zeroOpacity, speed * Time.deltaTime);
        yesImg.color = Color.Lerp(yesImg.color, zeroOpacity, speed * Time.deltaTime);
        noImg.color = Color.Lerp(noImg.color, zeroOpacity, speed * Time.deltaTime);
        buyTitle.color = Color.Lerp(buyTitle.color, zeroOpacity, speed * Time.deltaTime);
    }

    /// <summary>
    /// Confirm handler: it always starts the fade-out, then charges only if the balance covers the
    /// price. selectedItem must already be set by buyItem, and the fade-out that clears it must not
    /// have finished yet.
    /// </summary>
    public void yes()
    {        
        fadeWindowOut = true;
        shortTimer = Time.time;
        // Turning off the hit target stops repeated taps during the fade from charging again;
        // Update turns it back on when the fade ends.
        yesImg.GetComponent<Image>().raycastTarget = false;

        int coins = PlayerPrefs.GetInt("Coins");
        print("Balance: " + coins + " cost: " + selectedItem.getCostInt());

        // For example, 2500 coins and a 2000 item leave 500 and the purchase goes through. A 3000
        // item gives -500, so the no-coins image is shown instead.
        if(coins - selectedItem.getCostInt() >= 0)
        {
            PlayerPrefs.SetInt("Coins", coins - selectedItem.getCostInt());

            // The item's type, together with a sprite name that contains "Body", chooses which
            // equipment list and bought array are updated.
            if (selectedItem.getType() == "Harley" && selectedItem.getSpriteName().Contains("Body"))
            {
                saveEquipment("HarleyEquipment", selectedItem.getSpriteName());

                // Read-modify-write: sets this item's slot to 1 and writes the whole array back.
                int[] tempArray = PlayerPrefsX.GetIntArray("BoughtBodyHarley");
                tempArray[selectedItem.getIndexInBoughtArray()] = 1;
                PlayerPrefsX.SetIntArray("BoughtBodyHarley", tempArray);
            }                

            if (selectedItem.getType() == "Dirtbike" && selectedItem.getSpriteName().Contains("Body"))
            {
                saveEquipment("DirtbikeEquipment", selectedItem.getSpriteName());

                int[] tempArray = PlayerPrefsX.GetIntArray("BoughtBodyDirtbike");
                tempArray[selectedItem.getIndexInBoughtArray()] = 1;
                PlayerPrefsX.SetIntArray("BoughtBodyDirtbike", tempArray);
            }

            if (selectedItem.getType() == "Sports" && selectedItem.getSpriteName().Contains("Body"))
            {
                saveEquipment("SportsEquipment", selectedItem.getSpriteName());

                int[] tempArray = PlayerPrefsX.GetIntArray("BoughtBodySports");
                tempArray[selectedItem.getIndexInBoughtArray()] = 1;
                PlayerPrefsX.SetIntArray("BoughtBodySports", tempArray);
            }                

            if (selectedItem.getType() == "Wheels"){
                saveEquipment("WheelsEquipment", selectedItem.getSpriteName());

                int[] boughtArray = PlayerPrefsX.GetIntArray("BoughtWheels");
                boughtArray[selectedItem.getIndexInBoughtArray()] = 1;
                PlayerPrefsX.SetIntArray("BoughtWheels", boughtArray);
            }
                       

            //visual management
            Image tempItem = selectedItem.gameObject.GetComponent<Image>();
            // Applies the same restyle as a bought tile in createItem straight away, so the grid
            // does not need a rebuild.
            tempItem.sprite = boughtItem;
            GameObject imageToMove = tempItem.transform.GetChild(1).gameObject;
            imageToMove.transform.position = new Vector3(imageToMove.transform.position.x, imageToMove.transform.position.y - 30f , 0);
            selectedItem.transform.GetChild(0).GetComponent<Text>().text = "";
            selectedItem.transform.GetChild(2).GetComponent<Image>().raycastTarget = false;

            PlayerPrefs.SetInt("Coins", coins - selectedItem.getCostInt());
            // Shows the new balance in the coin text.
            textCoins.GetComponent<Text>().text = (coins - selectedItem.getCostInt()) + "";     
        }
        else
        {
            // shortTimer was just set above, so the 5 s no-coins fade in Update starts now.
            showNoCoins = true;
            noCoinsImg.color = fullOpacity;
        }
    }

    /// <summary>
    /// Returns the live array rather than a copy, so a caller that changes it alters what getItems
    /// builds; the other three getters work the same way.
    /// </summary>
    public string[][] getWheelsItemsArray()
    {
        return WheelsItems;
    }

    public string[][] getHarleyBodyItemsArray()
    {
        return HarleyBody;
    }
    
    public string[][] getDirtbikeBodyItemsArray()
    {
        return DirtbikeBody;
    }

    public string[][] getSportsBodyItemsArray()
    {
        return SportsBody;
    }

    /// <summary>
    /// Cancel handler: it only starts the fade-out. Update restores the hit target and clears the
    /// selection when the fade ends.
    /// </summary>
    public void no()
    {        
        fadeWindowOut = true;
        shortTimer = Time.time;
        noImg.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// Appends newItemName to the stored string array by copying it into a list and writing it
    /// back. Duplicates are not checked, so the name is added once per call.
    /// </summary>
    void saveEquipment(string arrayName , string newItemName)
    {
        List<string> newArray = new List<string>();
        string[] tempArray = PlayerPrefsX.GetStringArray(arrayName);
        for (int i = 0; i < tempArray.Length; i++)
        {
            newArray.Add(tempArray[i]);
        }
        newArray.Add(newItemName);
        PlayerPrefsX.SetStringArray(arrayName, newArray.ToArray());
    }

	    /// <summary>
	    /// Switches between wheels (W) and bodies (B), moves the right highlight to y 445 or 615,
	    /// and sets once so that the next Update rebuilds the grid. Any other value is ignored.
	    /// </summary>
	    public void setShowItem(string item)
    {
        float canvasOffsetY = -540;

        if (item == "W")
        {
            showItem = "W";
            highlightRight.transform.position = new Vector3(highlightRight.transform.position.x, -95f - canvasOffsetY, 0); 
            once = true;           
        }
        else if (item == "B")
        {
            showItem = "B";
            highlightRight.transform.position = new Vector3(highlightRight.transform.position.x, +75f - canvasOffsetY, 0);
            once = true;
        }
    }

    /// <summary>
    /// Picks vehicle D, S or H, moves the top highlight to x 650, 960 or 1270, and sets once so the
    /// grid is rebuilt. Any other value is ignored.
    /// </summary>
    public void setType(string type)
    {
        if (type == "D")
        {
            showType = "D";
            highlightTop.transform.position = new Vector3(650 , 783, 0);
            once = true;
        }

        if (type == "S")
        {
            showType = "S";
            highlightTop.transform.position = new Vector3(960 , 783, 0);
            once = true;
        }
        if (type == "H")
        {
            showType = "H";
            highlightTop.transform.position = new Vector3(1270, 783, 0);
            once = true;
        }
    }

    /// <summary>
    /// Shifts the price text by the string's length: 1 character moves it +35, 2 moves +17, 3
    /// stays, 4 moves -10, 5 moves -30, and longer strings stay. For example, "750" stays put and
    /// "10000" moves 30 left.
    /// </summary>
    private void setCoinsTextPosition(string coins , GameObject objectToPosition)
    {
        int lenght = coins.Length;
        if(lenght == 1)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(35, 0, 0);
        }
        else if (lenght == 2)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(17, 0,0);
        }
        else if (lenght == 3)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(0, 0, 0);
        }
        else if (lenght == 4)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(-10, 0, 0);
        }
        else if (lenght == 5)
        {
            objectToPosition.transform.GetChild(0).transform.position += new Vector3(-30, 0, 0);
        }
    }
}

/*
 * Runs the customization screen: on Start the motorcycle preview shows the body and wheel sprites
 * saved in PlayerPrefs. Update rebuilds the item grid when setItems changes category or
 * StartAnimation requests it. Each grid item comes from a PlayerPrefsX string array for the
 * current category and gets a pointer-down trigger that calls equipItem. equipItem raycasts the
 * first touch against the canvas. The first tap on an item highlights it, and a second tap on the
 * same item applies its sprite to the preview and saves it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class CustomizeManager : MonoBehaviour {



    private bool firstClick;

    /// <summary>
    /// Starts true so the first Update builds the grid for the default category; setItems sets it
    /// again to force a rebuild.
    /// </summary>
    private bool once = true;

    /// <summary>
    /// Name of the last tapped item, which is its grid index; empty means nothing is selected yet,
    /// and a second tap on the same name equips it.
    /// </summary>
    private string lastClickedItemName = string.Empty;

    /// <summary>
    /// While true, Update fades sameTypeMessage during the three seconds after shortTimer.
    /// </summary>
    private bool message;

    /// <summary>
    /// Category letter, "D", "S", "H" or "W"; it selects both the PlayerPrefsX key and the item
    /// layout used by addItems.
    /// </summary>
    private string showType;

    private Color fullOpacity,zeroOpacity;

    private Image lastClickedItem;

    public GameObject body, rearWheel, frontWheel; //Motorcycle Body

    SpriteRenderer bodySR, rearWheelSR, frontWheelSR;

    public StartAnimation animationManager;

    public GameObject itemPrefab, itemsHolder;
    public Canvas customizeCanvas;

    public Image sameTypeMessage;

    public GameObject highLight;

    public EventSystem eventSystem;


    GraphicRaycaster grc;
    PointerEventData m_PointerEventData;

    float Timer;

    float shortTimer;

    public float offsetXHighlight;


    /// <summary>
    /// Caches the raycaster and sprite renderers, then shows the saved right-side body; one saved
    /// wheel sprite is put on both wheels.
    /// </summary>
    void Start () {

        showType = "D";

        fullOpacity = new Color(255f, 255f, 255f, 1.0f);
        zeroOpacity = new Color(255f, 255f, 255f, 0f);
        grc= customizeCanvas.GetComponent<GraphicRaycaster>();

        bodySR = body.gameObject.GetComponent<SpriteRenderer>();
        rearWheelSR = rearWheel.gameObject.GetComponent<SpriteRenderer>();
        frontWheelSR = frontWheel.gameObject.GetComponent<SpriteRenderer>();


        //Get the Right Side Body
        bodySR.sprite = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerBodyRight"));
        
        //Get Wheels
        Sprite currentWheel = Resources.Load<Sprite>(PlayerPrefs.GetString("PlayerWheels"));

        rearWheelSR.sprite = currentWheel;
        frontWheelSR.sprite = currentWheel;



    }
	
	// Update is called once per frame
	void Update () {

        Timer = Time.time;

        if (once)
        {
            lastClickedItemName = string.Empty;
            deleteCustomizeItems();
            getCustomizeItems(showType);
            once = false;
        }

        // StartAnimation can also request a rebuild; its flag is cleared here so each request
        // rebuilds the grid once.
        if (animationManager.getCustomizeManagerUpdate())
        {
                lastClickedItemName = string.Empty;
                deleteCustomizeItems();
                getCustomizeItems(showType);
            animationManager.setCustomizeManagerUpdate(false);
        }


        // The fade window runs from shortTimer to shortTimer + 3 s, and fading starts once less
        // than 2 s remain. For example, shortTimer = 10 and Timer = 11.5 leaves 1.5 s, so each
        // frame the color moves toward zeroOpacity by 3 * deltaTime.
        if(message && shortTimer + 3f > Timer)
        {
            if (shortTimer + 3f - Timer < 2f)
            {
                sameTypeMessage.color = Color.Lerp(sameTypeMessage.color, zeroOpacity, 3 * Time.deltaTime);
            }

            if(shortTimer + 3f < Timer)
            {
                message = false;
            }
        }
    }


    /// <summary>
    /// Maps the category letter to its PlayerPrefsX key; an unknown letter adds no items.
    /// </summary>
    void getCustomizeItems(string type)
    {

       if(type == "H")
        {
            addItems(PlayerPrefsX.GetStringArray("HarleyEquipment"));

        }

       if(type == "S")
        {
            addItems(PlayerPrefsX.GetStringArray("SportsEquipment"));

        }

       if(type == "D")
        {
            addItems(PlayerPrefsX.GetStringArray("DirtbikeEquipment"));

        }
       
       if(type == "W")
        {
            addItems(PlayerPrefsX.GetStringArray("WheelsEquipment"));

        }

    }

    /// <summary>
    /// Creates one grid item per saved sprite name.
    /// </summary>
    void addItems(string[] playerPrefsArray)
    {
        for (int i = 0; i <
           playerPrefsArray.Length; i++)
        {
            GameObject newPrefab = Instantiate(itemPrefab, itemsHolder.transform);
            // Each item is named by its array index, so equipItem can tell taps apart by comparing
            // names.
            newPrefab.name = i + string.Empty;

            CustomizeItem newCustomizeItemScript = newPrefab.GetComponent<CustomizeItem>();
            newCustomizeItemScript.setSpriteName(playerPrefsArray[i]);
            newPrefab.transform.GetChild(0).GetComponent<Image>().sprite = newCustomizeItemScript.getSprite();

            // Non-wheel items get a 190x150 image and a smaller scale. The grid spacing is set on
            // every pass but keeps one value for the whole array.
            if (showType != "W")
            {
                newPrefab.transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta = new Vector2(190, 150);
                newPrefab.transform.localScale = new Vector3(0.8f, 0.7f, 1f);
                itemsHolder.GetComponent<GridLayoutGroup>().spacing = new Vector2(-30f, 0f);
            }
            else
            {
                itemsHolder.GetComponent<GridLayoutGroup>().spacing = new Vector2(-60f, 0f);
            }

            // The trigger goes on child 1, the Image that equipItem shows and hides as the
            // selection highlight. The listener ignores eventData, and equipItem reads the touch
            // itself.
            EventTrigger trigger = newPrefab.transform.GetChild(1).gameObject.AddComponent<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener((eventData) => { equipItem(); });
            newPrefab.transform.GetChild(1).gameObject.GetComponent<EventTrigger>().triggers.Add(entry);


        }
    }

    /// <summary>
    /// Switches category, queues a grid rebuild for the next Update and moves the highlight marker
    /// next to the chosen button; an unknown letter changes nothing.
    /// </summary>
    public void setItems(string type)
    {

        // Subtracting this value adds 540 to each y, so "D" puts the highlight at y = 260 + 540 =
        // 800.
        float heightFactor = -540f;

        if (type == "D")
        {
            showType = "D";
            once = true;
            highLight.transform.position = new Vector3(1583f, 260f - heightFactor, 0f);
        }

        if (type == "S")
        {
            showType = "S";
            once = true;
            highLight.transform.position = new Vector3(1583f, 93f - heightFactor, 0f);
        }

        if (type == "H")
        {
            showType = "H";
            once = true;
            highLight.transform.position = new Vector3(1578f, -71f - heightFactor, 0f);
        }

        if (type == "W")
        {
            showType = "W";
            once = true;
            highLight.transform.position = new Vector3(1583f, -241f - heightFactor, 0f);
        }

    }

    /// <summary>
    /// Raycasts touch 0 against the customize canvas, whose hits come back topmost first.
    /// results[0] is used as the highlight image and results[1] as the item root, whose name is its
    /// grid index.
    /// </summary>
    public void equipItem()
    {

        if (Input.touchCount > 0)
        {
            m_PointerEventData = new PointerEventData(eventSystem);
            m_PointerEventData.position = Input.GetTouch(0).position;
            List<RaycastResult> results = new List<RaycastResult>();

            grc.Raycast(m_PointerEventData, results);


            // Needs at least two hits, so that both the highlight and the item beneath it are
            // present.
            if (results.Count > 1)
            {
                if (lastClickedItem == null)
                    lastClickedItem = results[1].gameObject.transform.GetChild(1).GetComponent<Image>();
                else
                {
                    // Hides the previous item's highlight before tracking the newly tapped one.
                    lastClickedItem.color = zeroOpacity;
                    lastClickedItem = results[1].gameObject.transform.GetChild(1).GetComponent<Image>();
                }




                // First tap after a rebuild: it remembers the item and shows its highlight without
                // equipping anything.
                if (lastClickedItemName == string.Empty)
                {
                    lastClickedItemName = results[1].gameObject.name;

                    Image highlight = results[0].gameObject.GetComponent<Image>();
                    highlight.color = fullOpacity;
                }
                else
                {

                    Image highlight = results[0].gameObject.GetComponent<Image>();


                    string currentClickedItemName = results[1].gameObject.name;

                    // A different item is only highlighted; equipping needs the same item tapped
                    // twice in a row.
                    if (lastClickedItemName != currentClickedItemName)
                    {
                        highlight.color = fullOpacity;
                    }
                    else
                    {

                        Sprite givenSprite = results[1].gameObject.transform.GetChild(0).GetComponent<Image>().sprite;



                        // Wheel sprites go on both wheels. Body sprites save the right-facing
                        // name, plus a left-facing name made by replacing "Right" with "Left", so
                        // "XBodyRight" also stores "XBodyLeft". A name containing both "Wheel" and
                        // "Body" is applied both ways.
                        if (givenSprite.name.Contains("Wheel"))
                        {
                            rearWheelSR.sprite = givenSprite;
                            frontWheelSR.sprite = givenSprite;
                            PlayerPrefs.SetString("PlayerWheels", givenSprite.name);
                        }


                        if (givenSprite.name.Contains("Body"))
                        {
                            bodySR.sprite = givenSprite;
                            PlayerPrefs.SetString("PlayerBodyRight", givenSprite.name);
                            PlayerPrefs.SetString("PlayerBodyLeft", givenSprite.name.Replace("Right", "Left"));
                        }


                    }

                    // Updated after every tap, so a third tap on the same item equips it again.
                    lastClickedItemName = results[1].gameObject.name;

                }



            }
        }

    }


    /// <summary>
    /// Destroy takes effect at the end of the frame, so items added right after this call sit
    /// beside the old ones until then.
    /// </summary>
    void deleteCustomizeItems()
    {
        foreach (Transform child in itemsHolder.transform)
        {
            Destroy(child.gameObject);
        }

    }

}

/*
 * Drives the main menu: an intro sequence timed from scene start, then cross-fades between the
 * start buttons and the levels, store and customize panels. Every effect is a per-frame Lerp
 * toward a target, so Update's branches, gated by the running Timer and by flags, decide what
 * moves each frame. The public button handlers set those flags, record shortTimer as the moment of
 * the switch, toggle canvases and which buttons accept clicks, and Update then animates for delay
 * seconds. The stored last-played level chooses whether the Start or Continue button is shown,
 * faded and loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartAnimation : MonoBehaviour
{

    public Canvas startCanvas;
	public Canvas customizeCanvas;
	public Canvas storeCanvas;
	public Canvas LevelsCanvas;

	public GameObject Logo;
    public GameObject wallLeft;
    public GameObject wallRight;
    public GameObject blackLine;
	public GameObject hand;
	public GameObject bike;

	
	public GameObject levelsBg;
	public GameObject levelsClouds;

    private SpriteRenderer LogoSR;
    private SpriteRenderer wallLeftSR;
    private SpriteRenderer wallRightSR;
    private SpriteRenderer blackLineSR;
	private SpriteRenderer handSR;
	private SpriteRenderer bikeSR;
	
	private SpriteRenderer levelsBgSR;
	private SpriteRenderer levelsCloudsSR;

    public Image startBtn;
	public Image levelsBtn;
	public Image continueBtn;
	public Image storeBtn;
	public Image customizeBtn;

    public Image coinsImg;
    public Image backLevels;
    public Image backBtnStore;
    public Image harleyStore;
    public Image sportsStore;
    public Image dirtBikeStore;
    public Image wheelsStore;
    public Image frontStore;
    public Image bodyStore;
    public Image storeTitle;

    public Image customizeBackBtn;
    public Image customizeTitle;
    public Image customizeHarleyTitle;
    public Image customizeSportsTitle;
    public Image customizeDirtbikeTitle;
    public Image yellowTile;
    public Image bikeTemporary;


    public Text coinsAmount;


    /// <summary>
    /// Two tints that differ only in alpha; every fade lerps a color toward one of these, so the
    /// color channels move to these values too, not just alpha.
    /// </summary>
    private Color zeroOpacity;
    private Color fullOpacity;
    private Color colorYellow;

    
    /// <summary>
    /// Seconds since Start, added each frame and never reset; the intro schedule in Update reads it
    /// directly, and shortTimer snapshots it when a panel button is pressed.
    /// </summary>
    private float Timer;
    private float shortTimer;

    /// <summary>
    /// Set by levelsButton, storeButton or customizeButton; each stays true for delay seconds after
    /// shortTimer, then Update hides startCanvas and clears it.
    /// </summary>
    private bool animateLevels;
    private bool animateStore;
    private bool animateCustomize;
    /// <summary>
    /// Set by the back handlers and cleared only by the forward panel handlers; while true,
    /// fadeInStart runs every frame.
    /// </summary>
    private bool animateStart;

    /// <summary>
    /// Each back handler sets one of these alongside animateStart; Update restores the logo while
    /// its window lasts, then clears the flag.
    /// </summary>
    private bool animateOutLevels;
    private bool animateOutStore;
    private bool animateOutCustomize;

    /// <summary>
    /// Length in seconds of every panel transition, measured from shortTimer. With a fade rate of 8
    /// the remaining gap after 1.5 s is about e^-12 of the start, so the fade is visually complete.
    /// </summary>
    private float delay = 1.5f;
 
	/// <summary>
	/// Guards the one-time activation of the menu buttons inside the 4.2 to 5 s window.
	/// </summary>
	private bool startButtonsetActive;
    /// <summary>
    /// Within this class only backStoreButton sets this, to true, and nothing here clears it; it is
    /// read through getCustomizeManagerUpdate.
    /// </summary>
    private bool customizeManagerUpdate;
    private string startScene;
    
    // Start is called before the first frame update
    void Start()
    {
        // Compared with the stored LastLevelPlayed value to choose between the Start and Continue
        // buttons, and loaded by startButton.
        startScene = "Tutorials1";
        Timer = 0f;


        zeroOpacity = new Color(255f, 255f, 255f, 0f);
        fullOpacity = new Color(255f, 255f, 255f, 1f);

        // Renderers are looked up once here so the per-frame fades reuse them.
        LogoSR = Logo.GetComponent<SpriteRenderer>();
        wallLeftSR = wallLeft.GetComponent<SpriteRenderer>();
        wallRightSR = wallRight.GetComponent<SpriteRenderer>();
        blackLineSR = blackLine.GetComponent<SpriteRenderer>();
        handSR = hand.GetComponent<SpriteRenderer>();
        bikeSR = bike.GetComponent<SpriteRenderer>();

        bike.SetActive(true);
        wallLeft.SetActive(true);
        wallRight.SetActive(true);
        blackLine.SetActive(true);
        hand.SetActive(true);

        // Put every intro element at its starting pose: logo above at y 8, walls below at y -7,
        // bike and hand transparent, and the black line at x 3.1 with zero width; Update then
        // eases each toward its resting value.
        Logo.transform.position = new Vector3(0f, 8f, 0f);
        wallLeft.transform.position = new Vector3(wallLeft.transform.position.x, -7f, 0f);
        wallRight.transform.position = new Vector3(wallRight.transform.position.x, -7f, 0f);


        bikeSR.color = zeroOpacity;
        handSR.color = zeroOpacity;

        blackLine.transform.position = new Vector3(3.1f, blackLine.transform.position.y, 0f);
        blackLine.transform.localScale = new Vector3(0f, 1f);
        
        // Menu buttons and the coin display start invisible and inactive; Update activates the
        // buttons at 4.2 s and fades all of them in.
        continueBtn.color = zeroOpacity;
        startBtn.color = zeroOpacity;
        levelsBtn.color = zeroOpacity;
        storeBtn.color = zeroOpacity;
        customizeBtn.color = zeroOpacity;

        coinsImg.color = zeroOpacity;
        coinsAmount.color = zeroOpacity;

        startBtn.gameObject.SetActive(false);
        continueBtn.gameObject.SetActive(false);
        levelsBtn.gameObject.SetActive(false);
        storeBtn.gameObject.SetActive(false);
        customizeBtn.gameObject.SetActive(false);

        levelsCloudsSR = levelsClouds.GetComponent<SpriteRenderer>();
        levelsBgSR = levelsBg.GetComponent<SpriteRenderer>();

        colorYellow  = yellowTile.color;

		// Only the start canvas is left active; the panel handlers turn the others on when chosen.
		storeCanvas.gameObject.SetActive(false);
		customizeCanvas.gameObject.SetActive(false);
		LevelsCanvas.gameObject.SetActive(false);
		
    }

    // Update is called once per frame
    void Update()
    {
        // Each Lerp below uses t = rate × deltaTime, closing that share of the remaining gap per
        // frame: at 60 fps a rate of 3 gives t ≈ 0.05, so 5% per frame, an ease-out that
        // approaches but never lands exactly on the target. Lerp clamps t to 1, so a very long
        // frame simply snaps.
        Timer += Time.deltaTime;

        // First 1.5 s: logo drops toward y 2.45 and both walls rise toward y -3.98.
        if (Timer < 1.5)
        {
            Logo.transform.position = Vector3.Lerp(Logo.transform.position, new Vector3(0f, 2.45f, 0f), 3f * Time.deltaTime);

            wallLeft.transform.position = Vector3.Lerp(wallLeft.transform.position, new Vector3(wallLeft.transform.position.x, -3.98f, 0f), 3f * Time.deltaTime);
            wallRight.transform.position = Vector3.Lerp(wallRight.transform.position, new Vector3(wallRight.transform.position.x, -3.98f, 0f), 3f * Time.deltaTime);
        }
        
        // Bike fades in from 0.8 s to 2.0 s, overlapping the logo slide.
        if (Timer > 0.8f && Timer < 2.0f)
        {
            bikeSR.color = Color.Lerp(bikeSR.color, fullOpacity, 3f * Time.deltaTime);
        }


        // From 2 to 3 s the black line moves to x 0 while widening toward x-scale 1.2, the hand
        // fades in and slides to x -3.07, and the bike drops toward y -1.6 while its rotation
        // eases to zero.
        if (Timer > 2.0f && Timer < 3.0f)
        {
            blackLine.transform.position = Vector3.Lerp(blackLine.transform.position, new Vector3(0f, blackLine.transform.position.y, 0f), 3f * Time.deltaTime);
            blackLine.transform.localScale = Vector3.Lerp(blackLine.transform.localScale, new Vector3(1.2f,1f, 1f), 3f * Time.deltaTime);

            handSR.color = Color.Lerp(handSR.color, fullOpacity, 5f * Time.deltaTime);
            hand.transform.position = Vector3.Lerp(hand.transform.position, new Vector3(-3.07f, hand.transform.position.y, 0f), 3.6f * Time.deltaTime);


            bike.transform.position = Vector3.Lerp(bike.transform.position, new Vector3(bike.transform.position.x, -1.6f, 0f), 1f * Time.deltaTime);
            bike.transform.localEulerAngles = Vector3.Lerp(bike.transform.localEulerAngles, new Vector3(0f, 0f, 0f), 2 * Time.deltaTime);
        }

        // These branches have no upper bound; since Timer never resets they keep running every
        // frame for the rest of the scene, holding each element at its final value once converged.
        if (Timer > 2.1f)
        {
            bike.transform.position = Vector3.Lerp(bike.transform.position, new Vector3( -4.4f, bike.transform.position.y, 0f), 1.5f * Time.deltaTime);
        }
        if (Timer > 2.7f)
        {   
            handSR.color = Color.Lerp(handSR.color, zeroOpacity, 5f * Time.deltaTime);
        }
        if (Timer > 3.2f)
        {
            bikeSR.color = Color.Lerp(bikeSR.color, zeroOpacity, 3f * Time.deltaTime);              
        }

        // From 3.7 s the walls sink to y -8 and the black line shrinks back to zero width while
        // fading out.
        if (Timer > 3.7f)
        {
            wallLeft.transform.position = Vector3.Lerp(wallLeft.transform.position, new Vector3(wallLeft.transform.position.x, -8f, 0f), 3f * Time.deltaTime);
            wallRight.transform.position = Vector3.Lerp(wallRight.transform.position, new Vector3(wallRight.transform.position.x, -8f, 0f), 3f * Time.deltaTime);

            blackLine.transform.localScale = Vector3.Lerp(blackLine.transform.localScale, new Vector3(0f,1f, 1f), 5f * Time.deltaTime);
            blackLineSR.color = Color.Lerp(blackLineSR.color, zeroOpacity, 5f * Time.deltaTime);
        }

        // Button reveal window. Over its 0.8 s the rate-3 fade leaves roughly e^-2.4, about 9%, of
        // the transparency, so buttons settle near 91% alpha unless a back handler later turns on
        // animateStart and fadeInStart runs again.
        if (Timer > 4.2f && Timer < 5f)
        {

			if(!startButtonsetActive)
			{
                // Exactly one of Start or Continue is shown: Start when the last level played is
                // the start scene, Continue otherwise; fadeInStart and fadeOutStart apply the same
                // test so they fade the visible one.
                if(PlayerPrefs.GetString("LastLevelPlayed") == startScene)
				    startBtn.gameObject.SetActive(true);
                else
                    continueBtn.gameObject.SetActive(true);

				levelsBtn.gameObject.SetActive(true);
				storeBtn.gameObject.SetActive(true);
                customizeBtn.gameObject.SetActive(true);
                startButtonsetActive = true;
			}
            fadeInStart();
        }

        // Forward transition to the levels panel: for delay seconds after shortTimer the logo and
        // start buttons fade out while the levels art fades in; once the window passes,
        // startCanvas is hidden and the flag cleared so this branch stops running.
        if (animateLevels)
        {
            if (animateLevels && (shortTimer + delay) > Timer)
            {
                LogoSR.color = Color.Lerp(LogoSR.color, zeroOpacity, 5f * Time.deltaTime);


                fadeOutStart();
                fadeInLevels();


            }
            else
            {
                startCanvas.gameObject.SetActive(false);
                animateLevels = false;
            }
        }

        // Same pattern for the store, with a faster logo fade (rate 8).
        if (animateStore)
        {
            if (animateStore && (shortTimer + delay) > Timer)
            {
                LogoSR.color = Color.Lerp(LogoSR.color, zeroOpacity, 8f * Time.deltaTime);


                fadeOutStart();
                fadeInStore();


            }
            else
            {
                startCanvas.gameObject.SetActive(false);
                animateStore = false;
            }
        }

        // Same pattern for the customize panel.
        if (animateCustomize)
        {
            if (animateCustomize && (shortTimer + delay) > Timer)
            {
                LogoSR.color = Color.Lerp(LogoSR.color, zeroOpacity, 8f * Time.deltaTime);


                fadeOutStart();
                fadeInCustomize();


            }
            else
            {
                startCanvas.gameObject.SetActive(false);
                animateCustomize = false;
            }
        }



        // Return to the start screen: buttons fade in every frame while animateStart stays true,
        // and whichever animateOut flag the back handler set brings the logo back for delay
        // seconds. Only the levels path also fades its panel art out; the store and customize
        // branches restore the logo alone.
        if (animateStart)
        {
            fadeInStart();

            if (animateOutLevels && (shortTimer + delay) > Timer)
            {
                LogoSR.color = Color.Lerp(LogoSR.color, fullOpacity, 5f * Time.deltaTime);

                fadeOutLevels();

            }
            else
            {                
                animateOutLevels = false;
            }

            if (animateOutStore && (shortTimer + delay) > Timer)
            {
                LogoSR.color = Color.Lerp(LogoSR.color, fullOpacity, 5f * Time.deltaTime);

            }
            else
            {
                animateOutStore = false;
            }

            if (animateOutCustomize && (shortTimer + delay) > Timer)
            {
                LogoSR.color = Color.Lerp(LogoSR.color, fullOpacity, 5f * Time.deltaTime);
                
            }
            else
            {
                animateOutCustomize = false;
            }

        }
     
    }


    /// <summary>
    /// Fades the start screen toward opaque at rate 3, including the coin image and amount; called
    /// each frame during the reveal window and while animateStart holds.
    /// </summary>
    void fadeInStart()
    {
        float multiplier = 3f;

        if (PlayerPrefs.GetString("LastLevelPlayed") == startScene)
            startBtn.color = Color.Lerp(startBtn.color, fullOpacity, multiplier * Time.deltaTime);
        else
            continueBtn.color = Color.Lerp(continueBtn.color, fullOpacity, multiplier * Time.deltaTime);

        levelsBtn.color = Color.Lerp(levelsBtn.color, fullOpacity, multiplier * Time.deltaTime);
        storeBtn.color = Color.Lerp(storeBtn.color, fullOpacity, multiplier * Time.deltaTime);
        customizeBtn.color = Color.Lerp(customizeBtn.color, fullOpacity, multiplier * Time.deltaTime);

        coinsImg.color = Color.Lerp(coinsImg.color, fullOpacity, multiplier * Time.deltaTime);
        coinsAmount.color = Color.Lerp(coinsAmount.color, fullOpacity, multiplier * Time.deltaTime);
    }

    /// <summary>
    /// Fades the start buttons out at rate 8 during forward transitions; the coin image and amount
    /// are not touched here.
    /// </summary>
    void fadeOutStart()
    {
        float multiplier = 8f;

        if (PlayerPrefs.GetString("LastLevelPlayed") == startScene)
            startBtn.color = Color.Lerp(startBtn.color, zeroOpacity, multiplier * Time.deltaTime);
        else
            continueBtn.color = Color.Lerp(continueBtn.color, zeroOpacity, multiplier * Time.deltaTime);

        levelsBtn.color = Color.Lerp(levelsBtn.color, zeroOpacity, multiplier * Time.deltaTime);
        storeBtn.color = Color.Lerp(storeBtn.color, zeroOpacity, multiplier * Time.deltaTime);
        customizeBtn.color = Color.Lerp(customizeBtn.color, zeroOpacity, multiplier * Time.deltaTime);

    }

    /// <summary>
    /// Called each frame of the store transition to bring its title and item images toward opaque.
    /// </summary>
    void fadeInStore()
    {
        float multiplier = 8f;

        storeTitle.color = Color.Lerp(storeTitle.color, fullOpacity, multiplier * Time.deltaTime);
        harleyStore.color = Color.Lerp(harleyStore.color, fullOpacity, multiplier * Time.deltaTime);
        sportsStore.color = Color.Lerp(sportsStore.color, fullOpacity, multiplier * Time.deltaTime);
        dirtBikeStore.color = Color.Lerp(dirtBikeStore.color, fullOpacity, multiplier * Time.deltaTime);
        wheelsStore.color = Color.Lerp(wheelsStore.color, fullOpacity, multiplier * Time.deltaTime);
        frontStore.color = Color.Lerp(frontStore.color, fullOpacity, multiplier * Time.deltaTime);
        bodyStore.color = Color.Lerp(bodyStore.color, fullOpacity, multiplier * Time.deltaTime);
    }

    void fadeOutStore()
    {
        float multiplier = 8f;

        storeTitle.color = Color.Lerp(storeTitle.color, zeroOpacity, multiplier * Time.deltaTime);
        harleyStore.color = Color.Lerp(harleyStore.color, zeroOpacity, multiplier * Time.deltaTime);
        sportsStore.color = Color.Lerp(sportsStore.color, zeroOpacity, multiplier * Time.deltaTime);
        dirtBikeStore.color = Color.Lerp(dirtBikeStore.color, zeroOpacity, multiplier * Time.deltaTime);
        wheelsStore.color = Color.Lerp(wheelsStore.color, zeroOpacity, multiplier * Time.deltaTime);
        frontStore.color = Color.Lerp(frontStore.color, zeroOpacity, multiplier * Time.deltaTime);
        bodyStore.color = Color.Lerp(bodyStore.color, zeroOpacity, multiplier * Time.deltaTime);
    }

    /// <summary>
    /// Returns the levels background and clouds to transparent at rate 5; Update calls it during
    /// the back-from-levels window.
    /// </summary>
    void fadeOutLevels()
    {
        levelsBgSR.color = Color.Lerp(levelsBgSR.color, zeroOpacity, 5f * Time.deltaTime);

        levelsCloudsSR.color = Color.Lerp(levelsCloudsSR.color, zeroOpacity, 5f * Time.deltaTime);


    }

    /// <summary>
    /// Brings the levels background and clouds toward opaque at rate 5, the same rate as the logo
    /// fade-out in the levels transition.
    /// </summary>
    void fadeInLevels()
    {
        
        levelsBgSR.color = Color.Lerp(levelsBgSR.color, fullOpacity, 5f * Time.deltaTime);

        levelsCloudsSR.color = Color.Lerp(levelsCloudsSR.color, fullOpacity, 5f * Time.deltaTime);
        
    }

    void fadeInCustomize()
    {
        float multiplier = 8f;

        customizeTitle.color = Color.Lerp(customizeTitle.color, fullOpacity, multiplier * Time.deltaTime);
        customizeHarleyTitle.color = Color.Lerp(customizeHarleyTitle.color, fullOpacity, multiplier * Time.deltaTime);
        customizeSportsTitle.color = Color.Lerp(customizeSportsTitle.color, fullOpacity, multiplier * Time.deltaTime);
        customizeDirtbikeTitle.color = Color.Lerp(customizeDirtbikeTitle.color, fullOpacity, multiplier * Time.deltaTime);
        // The yellow tile uses rate 10 (multiplier + 2), so it reaches opacity slightly ahead of
        // the other customize images.
        yellowTile.color = Color.Lerp(yellowTile.color, fullOpacity, (multiplier+2f) * Time.deltaTime);
        bikeTemporary.color = Color.Lerp(bikeTemporary.color, fullOpacity, multiplier * Time.deltaTime);
    }

    void fadeOutCustomize()
    {
        float multiplier = 8f;

        customizeTitle.color = Color.Lerp(customizeTitle.color, zeroOpacity, multiplier * Time.deltaTime);
        customizeHarleyTitle.color = Color.Lerp(customizeHarleyTitle.color, zeroOpacity, multiplier * Time.deltaTime);
        customizeSportsTitle.color = Color.Lerp(customizeSportsTitle.color, zeroOpacity, multiplier * Time.deltaTime);
        customizeDirtbikeTitle.color = Color.Lerp(customizeDirtbikeTitle.color, zeroOpacity, multiplier * Time.deltaTime);
        yellowTile.color = Color.Lerp(yellowTile.color, zeroOpacity, multiplier * Time.deltaTime);
        bikeTemporary.color = Color.Lerp(bikeTemporary.color, zeroOpacity, multiplier * Time.deltaTime);
    }

    public void startButton()
    {
        // Loads the start scene directly, whatever level was played last.
        SceneManager.LoadScene(startScene);
    }

    public void continueButton()
    {
        // Loads the scene named by the stored last level; the Continue button is shown only when
        // that name differs from startScene.
        SceneManager.LoadScene(PlayerPrefs.GetString("LastLevelPlayed"));
    }

    /// <summary>
    /// Back from levels: clears every forward flag so their branches stop, starts the return
    /// animation with shortTimer as its origin, makes all five buttons clickable again, and swaps
    /// canvases at once, so only the fades are timed.
    /// </summary>
    public void backLevelsButton()
    {
        animateLevels = false;
        animateStore = false;
        animateCustomize = false;

        animateStart = true;
        animateOutLevels = true;

        

        shortTimer = Timer;

        continueBtn.raycastTarget = true;
        startBtn.raycastTarget = true;
        customizeBtn.raycastTarget = true;
        storeBtn.raycastTarget = true;
        levelsBtn.raycastTarget = true;

        startCanvas.gameObject.SetActive(true);
        storeCanvas.gameObject.SetActive(false);
        LevelsCanvas.gameObject.SetActive(false);
        customizeCanvas.gameObject.SetActive(false);

    }

    /// <summary>
    /// Same as backLevelsButton with the store return flag, and it also raises
    /// customizeManagerUpdate.
    /// </summary>
    public void backStoreButton()
    {
        animateLevels = false;
        animateStore = false;
        animateCustomize = false;

        animateStart = true;
        animateOutStore = true;

        shortTimer = Timer;

        setCustomizeManagerUpdate(true);

        continueBtn.raycastTarget = true;
        startBtn.raycastTarget = true;
        customizeBtn.raycastTarget = true;
        storeBtn.raycastTarget = true;
        levelsBtn.raycastTarget = true;

        startCanvas.gameObject.SetActive(true);
        storeCanvas.gameObject.SetActive(false);
        LevelsCanvas.gameObject.SetActive(false);
        customizeCanvas.gameObject.SetActive(false);

    }

    /// <summary>
    /// Same as backLevelsButton with the customize return flag.
    /// </summary>
    public void backCustomizeButton()
    {
        animateLevels = false;
        animateStore = false;
        animateCustomize = false;

        animateStart = true;
        animateOutCustomize = true;

        shortTimer = Timer;

        continueBtn.raycastTarget = true;
        startBtn.raycastTarget = true;
        customizeBtn.raycastTarget = true;
        storeBtn.raycastTarget = true;
        levelsBtn.raycastTarget = true;

        startCanvas.gameObject.SetActive(true);
        storeCanvas.gameObject.SetActive(false);
        LevelsCanvas.gameObject.SetActive(false);
        customizeCanvas.gameObject.SetActive(false);

    }

    /// <summary>
    /// Starts the levels transition from the current Timer. The other start buttons stop receiving
    /// clicks so they can't launch a second transition while fading; levelsBtn itself keeps its
    /// raycast target.
    /// </summary>
    public void levelsButton()
    {
        animateLevels = true;
        animateStart = false;

        shortTimer = Timer;

        continueBtn.raycastTarget = false;
        startBtn.raycastTarget = false;
        customizeBtn.raycastTarget = false;
        storeBtn.raycastTarget = false;
        
        LevelsCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Store counterpart: blocks clicks on every start button except storeBtn.
    /// </summary>
    public void storeButton()
    {
        animateStore = true;
        animateStart = false;

        shortTimer = Timer;

        continueBtn.raycastTarget = false;
        startBtn.raycastTarget = false;
        customizeBtn.raycastTarget = false;
        levelsBtn.raycastTarget = false;

        storeCanvas.gameObject.SetActive(true);
    }

    /// <summary>
    /// Customize counterpart: blocks clicks on every start button except customizeBtn.
    /// </summary>
    public void customizeButton()
    {
        animateCustomize = true;
        animateStart = false;

        shortTimer = Timer;

        continueBtn.raycastTarget = false;
        startBtn.raycastTarget = false;
        levelsBtn.raycastTarget = false;
        storeBtn.raycastTarget = false;

        customizeCanvas.gameObject.SetActive(true);
    }

    public void setCustomizeManagerUpdate(bool b)
    {
        customizeManagerUpdate = b;
    }

    public bool getCustomizeManagerUpdate()
    {
        return customizeManagerUpdate;
    }
}

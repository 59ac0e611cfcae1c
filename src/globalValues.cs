/*
 * Holds one run's score, speed, feather-gauge and stage state, and drives each run from start to
 * game over. Awake pools four stage objects, Start creates the player and clouds and loads saved
 * progress, and startGame arms a paused drain coroutine, applies purchased bonuses and turns the
 * spawner on. Update recomputes the day multiplier and clamps the gauge every frame, while trigger
 * callbacks call toDay, toEve, toNig and toMor to swap stages. retrySteps and backToMenuSteps
 * share one reset sequence and differ only in ending with startGame or startStages, and gameOver
 * saves score, funds and achievements through SIS and Social.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using SIS;

public class globalValues : MonoBehaviour
{
	//score and progress
	public int score;
	public int highScore;
	public int currency;
	public int newCurrency;
	public int daysTravelled;
	public int currentDay;
	public int featherLevel;
	public int extraLife;
	public int scoreBonus;
	/// <summary>
	/// Worked out each frame in Update from daysTravelled, ranging from 1 up to 5.
	/// </summary>
	public int dayMultiplier;
	public int smallGemValue;
	public int largeGemValue;
	public int featherValue;

	//speeds
	public float globalSpeedModifier;
	/// <summary>
	/// Both speed modifiers are 1 while playing and 0 when paused, reset or between runs;
	/// layerMovement multiplies its speed by globalSpeedModifier.
	/// </summary>
	public float globalYSpeedModifier;
	public float bgSpeed;
	public float mountainSpeed;
	public float hillSpeed;
	public float castleSpeed;
	public float miscSpeed;
	public float sunSpeed;
	public float collectableSpeed;
	public float featherSpeed;
	public float sporeSpeed;

	//feather gauge
	public int featherGauge;
	/// <summary>
	/// Amount of featherGauge above 100, 200 and 300, worked out in Update for each bar level.
	/// </summary>
	public int lvl1FeatherGauge;
	public int lvl2FeatherGauge;
	public int lvl3FeatherGauge;
	/// <summary>
	/// Cap for featherGauge, from 100 to 400 depending on saved feather level, set by
	/// recheckFeatherGauge.
	/// </summary>
	public int maxFeatherLimit;
	public bool featherEmpty;
	public GameObject bar1;
	public GameObject bar2;
	public GameObject bar3;

	//player
	public bool firstPlay;
	public int currentCostume;
	public GameObject player;
	public GameObject activePlayer;
	public GameObject black;
	public GameObject spawnLocation;
	public newFlight NewFlight;
	public float xModSpeed;
	public float yModSpeed;

	//stages
	public int nextStage;
	/// <summary>
	/// Index into activeStages of the stage now shown; nextStage is the index to show next.
	/// </summary>
	public int currentSta;
	public GameObject currentStage;
	public GameObject lastStage;
	public GameObject clouds;
	public GameObject currentClouds;
	public GameObject lastClouds;
	public GameObject patternSpawner;
	public Transform spawnerCenter;
	public GameObject currentSpawner;
	private bool gameInSession;
	public string tod;
	/// <summary>
	/// Pooled stage objects made in Awake; index 0 to 3 matches prefab stage0 to stage3 and is what
	/// nextStage and currentSta point to.
	/// </summary>
	private List<GameObject> activeStages;
	public GameObject restartPoint;
	public GameObject endPoint;
	public GameObject cloudPoint;
	public GameObject bottomGate;
	public patternSpawner PatternSpawner;
	public newMenuManager nMM;
	private Task Gauge;
	private Task gaugeDec;
	/// <summary>
	/// Score factor: 4 while the one-time or permanent multiplier is active, otherwise 1.
	/// </summary>
	public int otMultiplier = 1;

    /// <summary>
    /// Stages are created once here, so every later stage swap only moves and toggles these pooled
    /// objects.
    /// </summary>
    private void Awake()
    {

		//app settings
		Application.targetFrameRate = 60; 
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		nMM = GetComponent<newMenuManager>();

		//create stages for gameplay
		activeStages = new List<GameObject> ();
		for (int i = 0; i < numStages; i++) {

			var newObject = (GameObject)Instantiate (Resources.Load ("Prefabs/stage" + i));
			newObject.SetActive (false);
			activeStages.Add (newObject);

		}

		// endPoint is where startNextStage places the incoming stage.
		endPoint = GameObject.FindWithTag ("endPoint");
	}


	// Use this for initialization
	void Start () {

		//start as morning
		tod = "mor";

        //player
        activePlayer = (GameObject)Instantiate(Resources.Load("Prefabs/Player"));
        activeObjs.Add(activePlayer);
        activePlayer.SetActive(false);
        activePlayer.transform.position = spawnLocation.transform.position;

        //stage
		activeStages [nextStage].transform.position = transform.position;
		activeStages [nextStage].transform.rotation = transform.rotation;
        activeStages[nextStage].SetActive(true);

        //stage level directions
      	currentSta = nextStage;

        ////clouds
        cloudPoint = GameObject.FindWithTag("cloudPoint");
        clouds = (GameObject)Instantiate(Resources.Load("Prefabs/clouds"), cloudPoint.transform.position, Quaternion.identity);
        activeObjs.Add(clouds);

        //pattern spawner
        GameObject findSpawner = GameObject.FindWithTag("patternSpawner");

        if (findSpawner != null)
            PatternSpawner = findSpawner.GetComponent<patternSpawner>();

        //new flight script/animations;
        NewFlight = activePlayer.GetComponent<newFlight>();
        // Saved values are loaded before the gauge is sized, so recheckFeatherGauge works from the
        // stored feather level.
        highScore = SIS.DBManager.GetPlayerData("highScore").AsInt;
        currency = SIS.DBManager.GetFunds("Crystals");
        featherLevel = SIS.DBManager.GetPlayerData("featherLevel").AsInt;

		recheckFeatherGauge ();

        featherGauge = maxFeatherLimit;
        featherEmpty = false;
        // Zero global speed keeps every layer still until startGame sets it to 1.
        globalSpeedModifier = 0f;

	}

	/// <summary>
	/// Maps the saved feather level to a gauge cap and turns on one bar per level: 0 gives 100 and
	/// no bars, 3 gives 400 and all three bars; any other value falls back to level 0.
	/// </summary>
	public void recheckFeatherGauge()
	{
		featherLevel = SIS.DBManager.GetPlayerData("featherLevel").AsInt;
		switch(SIS.DBManager.GetPlayerData("featherLevel").AsInt)
		{
		case 0:
			//zero bars
			maxFeatherLimit = 100; //zero level
			bar1.SetActive(false); //zero bars
			bar2.SetActive(false);
			bar3.SetActive(false);

			break;
		case 1:
			//first level
			maxFeatherLimit = 200; //level 1
			bar1.SetActive(true); //1 bar
			bar2.SetActive(false);
			bar3.SetActive(false);
			break;
		case 2:
			//second level
			maxFeatherLimit = 300; //level 2
			bar1.SetActive(true); //2 bars
			bar2.SetActive(true);
			bar3.SetActive(false);
			break;
		case 3:
			//third level
			maxFeatherLimit = 400; //level 3
			//3 bars
			bar1.SetActive(true);  
			bar2.SetActive(true);
			bar3.SetActive(true);
			break;
		default:
			//zero level
			maxFeatherLimit = 100; //zero level
			bar1.SetActive(false); //zero bars
			bar2.SetActive(false);
			bar3.SetActive(false);
			break;
		}
	}

    public void startGame()
    {
        // Each call stops the last run's drain coroutine, starts a new one and pauses it at once, so
        // draining only begins when startGauge is called.
        if (gaugeDec != null) gaugeDec.Stop();
        gaugeDec = new Task(gaugeDrain(), true);
        recheckFeatherGauge();
        gaugeDec.Pause();
        featherGauge = maxFeatherLimit;
        // The one-time extra life adds to the current count, but resetBonuses below then sets it
        // to exactly 1 if the permanent purchase is owned.
        if (SIS.DBManager.GetPlayerData("extralife").AsInt == 1) { extraLife += 1; }
        if (SIS.DBManager.GetPlayerData("ot_multi").AsInt == 1) { otMultiplier = 4; }
        // Runs after the one-time flags, so permanent purchases decide the final values and their
        // buy buttons are hidden.
        resetBonuses();

        //level
        tod = "mor";
        
        //player
        activePlayer.transform.position = spawnLocation.transform.position;

        //stage
        activeStages[nextStage].transform.position = transform.position;
        activeStages[nextStage].transform.rotation = transform.rotation;
        activeStages[nextStage].SetActive(true);

        //stage directions
        currentSta = nextStage;

        //clouds
        cloudPoint = GameObject.FindWithTag("cloudPoint");
        // The cloud object made in Start is reused and only moved back to the tagged cloud point.
        clouds.transform.position = cloudPoint.transform.position;
        clouds.SetActive(true);

        //pattern spawner
        PatternSpawner.changeDifficulty();   
        globalSpeedModifier = 1f;
        globalYSpeedModifier = 1f;

        //startflying
        activePlayer.SetActive(true);
        NewFlight.gameplayStart();

        //enable spawning
        PatternSpawner.spawnEnabled = true;

        ////instantiate obstacles
        PatternSpawner.startSpawn();

        gameInSession = true;

    }

	/// <summary>
	/// Runs every frame, so any change other methods make to daysTravelled or featherGauge is
	/// reflected and clamped by the next frame.
	/// </summary>
	void Update () {

		//visual day count
		if (daysTravelled <= 4) { dayMultiplier = daysTravelled + 1; } //day multiplier
		if (daysTravelled > 4) { dayMultiplier = 5; } 

		// Example: a gauge of 350 gives remainders of 250, 150 and 50.
		if (featherGauge > 100) { lvl1FeatherGauge = featherGauge - 100; } //lvl 1 gauge remainder
		if (featherGauge > 200) { lvl2FeatherGauge = featherGauge - 200; } //lvl 2 gauge remainder
		if (featherGauge > 300) { lvl3FeatherGauge = featherGauge - 300; } //lvl 3 gauge remainder

		// At 100 or below, every level remainder reads zero.
		if (featherGauge <= 100) //reset level 1
		{ 
			lvl1FeatherGauge = 0;
			lvl2FeatherGauge = 0;
			lvl3FeatherGauge = 0;
		} 
		//check to see if the feather gauge reaches it's limit, if so - set it to the limit
		if (featherGauge >= maxFeatherLimit) { featherGauge = maxFeatherLimit; }

        // An empty gauge deactivates the bottom gate object; any positive value brings it back on
        // the next frame.
        if (featherGauge <= 0) 
        { 
            featherEmpty = true;
            featherGauge = 0;
            bottomGate.SetActive(false);
        }
        if (featherGauge >= 1) 
        { 
            featherEmpty = false;
            bottomGate.SetActive(true);
        }

    }

    /// <summary>
    /// These act on the Task created in startGame, so that call must come first. While unpaused,
    /// gaugeDrain takes 1 every 0.1 s, about 10 per second, so a full level-3 gauge of 400 lasts
    /// about 40 s.
    /// </summary>
    public void startGauge() { gaugeDec.Unpause(); }
    public void stopGauge() { gaugeDec.Pause(); }

    /// <summary>
    /// Adds without a bound here; Update clamps the result to maxFeatherLimit on the next frame.
    /// </summary>
    public void addFeather(int newFeatherValue) { featherGauge += newFeatherValue; }
    
    public void featherRefill()
    {
        if (SIS.DBManager.GetPlayerData("featherLevel").AsInt == 0) { featherGauge += 50; }
        if (SIS.DBManager.GetPlayerData("featherLevel").AsInt == 1) { featherGauge += 50; }
        if (SIS.DBManager.GetPlayerData("featherLevel").AsInt >= 2) { featherGauge += 50; }
    }

    public void bigFeatherRefill() { featherGauge += 50; }

    //--------------------------flappy/gauge
    IEnumerator gaugeDrain() { while (true) { featherGauge--; yield return new WaitForSeconds(0.1f); } }

	IEnumerator gaugeDecrease() //decreases gauge by one after a short delay.
	{ yield return new WaitForSeconds(0.1f); featherGauge--; }

	//--------------------------

	public void restart()
	{
        // Clears the spawner first, then retrySteps repeats the reset and begins a new run.
        PatternSpawner.destroyAll();
		PatternSpawner.stopSpawn ();
		PatternSpawner.returnToCenter ();
		retrySteps ();
	}

	/// <summary>
	/// Resets the player, stages, gauge, speeds and bonuses, then startGame starts a new run at
	/// once; backToMenuSteps runs the same steps but ends with startStages.
	/// </summary>
	public void retrySteps()
	{

		//stop all spawning
		gameInSession = false;

		//current player
		activePlayer.SetActive (false);
		activePlayer.transform.position = spawnLocation.transform.position;
		NewFlight.reset ();

        //spawner + obsts/gems
        destroyAllStages();
        PatternSpawner.returnToCenter();
        PatternSpawner.destroyAll();
        stopGauge();
		// The cap is rechecked before the gauge is refilled, so a feather level changed since the
		// last run takes effect.
		recheckFeatherGauge ();
        featherGauge = maxFeatherLimit;

		//speed
		globalSpeedModifier = 0f; 
		globalYSpeedModifier = 0f;
		otMultiplier = 1;

		//personal variables
		updateInts ();
		resetOneTimes ();
		resetBonuses ();
		resetScore ();
		PatternSpawner.changeDifficulty ();
		startGame();

	}

	/// <summary>
	/// Ends the run without restarting: it stops the player and spawner, and endGameAdditions
	/// stores results before the menu manager shows its game-over state.
	/// </summary>
	public void gameOver()
	{

		//stop all spawning
		gameInSession = false;

		//current player
		activePlayer.SetActive (false);
		activePlayer.transform.position = spawnLocation.transform.position;
		NewFlight.reset ();

        //prepare for stage swap
		PatternSpawner.stopSpawn ();
		// Runs while score and daysTravelled still hold this run's values; resetScore clears them
		// later, in retrySteps or backToMenuSteps.
		endGameAdditions ();
        gaugeDec.Pause();
        featherGauge = maxFeatherLimit;
        PatternSpawner.destroyAll();
        PatternSpawner.stopSpawn();
        PatternSpawner.returnToCenter();
        // Counts finished runs in the saved player data.
        SIS.DBManager.IncrementPlayerData ("playsBeforeRating", 1);
        nMM.GameOver();
    }

    /// <summary>
    /// Used when leaving for the menu: stage 0 is shown again through startStages, but speed stays
    /// 0 and the player stays inactive until startGame.
    /// </summary>
    public void backToMenuSteps()
	{
		//current player
		activePlayer.SetActive (false);
		activePlayer.transform.position = spawnLocation.transform.position;
		NewFlight.reset ();

        //bring in new day backgrounds
        destroyAllStages();
        PatternSpawner.returnToCenter();
        PatternSpawner.destroyAll();
        stopGauge();
		recheckFeatherGauge ();
        featherGauge = maxFeatherLimit;

		//speed
		globalSpeedModifier = 0f; 
		globalYSpeedModifier = 0f;
		otMultiplier = 1;

		//personal variables
		updateInts ();
		resetOneTimes ();
		resetBonuses ();
		resetScore ();
		PatternSpawner.changeDifficulty ();
		startStages ();

    }


    IEnumerator fadeInOut()
    {
        black.FadeTo(1f, 1f, 0f);
        yield return new WaitForSeconds(1f);
        black.FadeTo(0f, 1f, 0f);        
    }




    /// <summary>
    /// Zero speed modifiers halt every layerMovement object, and the gauge stops draining until
    /// unPauseGame.
    /// </summary>
    public void pauseGame()
    {
        globalSpeedModifier = 0f;
        globalYSpeedModifier = 0f;
        NewFlight.pauseAnim();
        PatternSpawner.pause();
        stopGauge();
    }

    public void unPauseGame()
    {
        globalSpeedModifier = 1f;
        globalYSpeedModifier = 1f;
        NewFlight.startAnim();
        PatternSpawner.Resume();
        startGauge();
    }

    public void stopGems()
    {
        PatternSpawner.destroyAll();
        PatternSpawner.stopSpawn();
        PatternSpawner.returnToCenter();
    }

    public void backToMenuAdditions()
	{
		updateInts ();
		resetScore ();
	}

	public void removeLife() { extraLife -= 1; }


	void OnApplicationPause (bool pause) {
	}




	//--------------------------STAGES


	public GameObject[] stages = new GameObject[4];
	/// <summary>
	/// Stage count used by Awake; field initialisers run before Awake, so it is already 4 there.
	/// </summary>
	private int numStages = 4;
	public List<GameObject> activeObjs = new List<GameObject>();

	/// <summary>
	/// levelScript triggers call these; each one sets the stage index, swaps the stage through
	/// startNextStage, then records the time of day.
	/// </summary>
	public void toDay()
	{
		nextStage = 1;
		startNextStage();
		tod = "day";

	}
	public void toEve()
	{
		nextStage = 2;
		startNextStage();
		tod = "eve";

	}
	public void toNig()
	{
		nextStage = 3;
		startNextStage();
		tod = "nig";

	}
	public void toMor()
	{
		nextStage = 0;
		startNextStage();
		tod = "mor";
		// Only the return to morning counts a day, which raises dayMultiplier from the next Update
		// and steps up the spawner's difficulty.
		daysTravelled++;
		PatternSpawner.changeDifficulty ();

	}

	public void destroyLastStage()
	{
		Destroy (lastStage);

	}

    //clouds

    public void spawnClouds()
    {
        cloudPoint = GameObject.FindWithTag("cloudPoint");
        clouds.transform.position = cloudPoint.transform.position;
        clouds.SetActive(true);
    }

    /// <summary>
    /// Hides the pooled stage instead of destroying it, and resets nextStage to 0 so the next run
    /// begins with the morning stage.
    /// </summary>
    public void destroyAllStages()
    {
        activeStages[currentSta].SetActive(false);
        clouds.SetActive(false);
        nextStage = 0;
    }

	/// <summary>
	/// Shows stage nextStage at this object's position without starting play; it reuses the
	/// cloudPoint found earlier by Start or startGame.
	/// </summary>
	public void startStages()
	{
		tod = "mor";
		//current player
		activePlayer.SetActive (false);
		activePlayer.transform.position = spawnLocation.transform.position;

		//stage
		activeStages [nextStage].transform.position = transform.position;
		activeStages [nextStage].transform.rotation = transform.rotation;
		activeStages [nextStage].SetActive (true);

        //clouds
        clouds.transform.position = cloudPoint.transform.position;

		//stage directions
		currentSta = nextStage;
	}

	/// <summary>
	/// Hides the current stage, shows the next one at endPoint with its y forced to -0.1, then
	/// marks it current.
	/// </summary>
	public void startNextStage()
	{
		activeStages [currentSta].SetActive (false);
		activeStages [nextStage].transform.position = endPoint.transform.position;
		activeStages [nextStage].transform.rotation = transform.rotation;
		activeStages [nextStage].SetActive (true);
        // Assigning a Vector2 sets z to 0 as well as setting y to -0.1.
        activeStages[nextStage].transform.position = new Vector2(activeStages[nextStage].transform.position.x, -0.1f);


        //stage directions
        currentSta = nextStage;
    }



    //------------------------------------------SCORE
    public void addScore(int newScoreValue)
    {
        // Example: 10 points on the third morning (dayMultiplier 3) with otMultiplier 4 adds 120.
        score = score + (newScoreValue * dayMultiplier * otMultiplier);

    }

    /// <summary>
    /// Reloads the saved high score, Crystals funds and bonus from SIS after a run has changed
    /// them.
    /// </summary>
    public void updateInts()
    {
        highScore = SIS.DBManager.GetPlayerData("highScore").AsInt; //highscore
        currency = SIS.DBManager.GetFunds("Crystals");
        scoreBonus = SIS.DBManager.GetPlayerData("bonus").AsInt;
    }

	/// <summary>
	/// Leaderboards are reported only when the user is signed in, but local saves happen in every
	/// case. The score is also added as Crystals, so points double as currency.
	/// </summary>
	public void endGameAdditions()
	{

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, "HIGHSCORE_BOARD_ID", (bool success) => {

                // we're done
            });
            Social.ReportScore(daysTravelled, "DAYS_TRAVELLED_BOARD_ID", (bool success) =>
            {

            // we're done
        });
        }

        

        //highscore set and check
        if (score > SIS.DBManager.GetPlayerData("highScore").AsInt) { SIS.DBManager.SetPlayerData("highScore", new SimpleJSON.JSONData(score)); }
        checkDaysTravelled ();

        //total gems collected
        SIS.DBManager.IncrementPlayerData("totalCollected", score);
        // totalCollected is incremented before checkTotalCollected reads it back, so this run's
        // score counts toward the thresholds.
        checkTotalCollected();

        //send  the funds 
        SIS.DBManager.IncreaseFunds("Crystals", score);

        resetBonuses ();
        resetOneTimes ();
    }

    /// <summary>
    /// Permanent purchases hide the matching one-time buy button and force extraLife to 1 and
    /// otMultiplier to 4.
    /// </summary>
    public void resetBonuses()
    {
        //extralife
        if (SIS.DBManager.isPurchased("perm_extra_life"))
        {
            SIS.ShopManager.GetIAPItem("ot_extralife").buyButton.SetActive(false);
         extraLife = 1;
        }
        //multi
        if (SIS.DBManager.isPurchased("x4_multi"))
        {
            SIS.ShopManager.GetIAPItem("ot_multiplierigc").buyButton.SetActive(false);
            otMultiplier = 4;
        }
    }
    
    /// <summary>
    /// Without the permanent purchase, the one-time flag is cleared in saved data and its buy
    /// button is shown again, so a one-time bonus lasts a single run.
    /// </summary>
    public void resetOneTimes()
    {
        if (!SIS.DBManager.isPurchased("perm_extra_life"))
        {
            SIS.DBManager.SetPlayerData("extralife", new SimpleJSON.JSONData(0));
            extraLife = 0;
            SIS.ShopManager.GetIAPItem("ot_extralife").buyButton.SetActive(true);
        }


        if (!SIS.DBManager.isPurchased("x4_multi"))
        {
            SIS.DBManager.SetPlayerData("ot_multi", new SimpleJSON.JSONData(0));
            otMultiplier = 1;
            SIS.ShopManager.GetIAPItem("ot_multiplierigc").buyButton.SetActive(true);
        }
    }

    /// <summary>
    /// Each threshold is checked on its own, so five days reports all three achievements in one
    /// call, and reports them again after every later run.
    /// </summary>
    public void checkDaysTravelled()
    {
        if (Social.localUser.authenticated)
        {
            if (daysTravelled >= 1)
            {
                Social.ReportProgress("DAY_1_ACHIEVEMENT_ID", 100f, (bool success) => {

                    // we're done
                });
            }
            if (daysTravelled >= 2)
            {
                Social.ReportProgress("DAYS_2_ACHIEVEMENT_ID", 100f, (bool success) =>
                {

                    // we're done
                });
            }
            if (daysTravelled >= 5)
            {
                Social.ReportProgress("DAYS_5_ACHIEVEMENT_ID", 100f, (bool success) =>
                {

                    // we're done
                });
            }
        }

        
    }

    public void takeFlight()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("TAKE_FLIGHT_ACHIEVEMENT_ID", 100f, (bool success) => {

            // we're done
        });
        }
    }

    public void resetScore()
    {
        score = 0;
        daysTravelled = 0;
        currentDay = 0;
    }
    
    /// <summary>
    /// Reads the lifetime total; for example, 12000 reports both the 1000 and the 10000
    /// achievements.
    /// </summary>
    void checkTotalCollected()
    {
        int totalCollected = SIS.DBManager.GetPlayerData("totalCollected").AsInt;

        if (Social.localUser.authenticated)
        {
            if (totalCollected >= 1000)
            {
                Social.ReportProgress("GEMS_1000_ACHIEVEMENT_ID", 100f, (bool success) => {

                    // we're done
                });
            }
            if (totalCollected >= 10000)
            {
                Social.ReportProgress("GEMS_10000_ACHIEVEMENT_ID", 100f, (bool success) =>
                {

                    // we're done
                });
            }
            if (totalCollected >= 50000)
            {
                Social.ReportProgress("GEMS_50000_ACHIEVEMENT_ID", 100f, (bool success) =>
                {

                    // we're done
                });
            }
            if (totalCollected >= 100000)
            {
                Social.ReportProgress("GEMS_100000_ACHIEVEMENT_ID", 100f, (bool success) =>
                {

                    // we're done
                });
            }
        }
        }
}

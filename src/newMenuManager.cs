/*
 * Drives the game's menu screens as a chain of timed transitions. Public handlers typically start
 * a coroutine that plays Animator states on panels, waits a fixed number of seconds for them to
 * run, then activates or deactivates GameObjects and calls into globalValues to start, pause,
 * retry or leave a game. Many transitions first call disableAllButtons, which locks globalButtons
 * for 0.7 s so a second tap cannot start a competing transition. A white overlay is faded in to
 * hide state changes such as retrySteps or backToMenuSteps and faded out afterward. A game-over
 * counter decides when a rewarded ad is offered, and the return to the menu can open rating and
 * feedback prompts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using SimpleJSON;
using SIS;

public class newMenuManager : MonoBehaviour
{
    /// <summary>
    /// Menu items that slide in from the left and right. mmOut plays their slide-out animations but
    /// leaves them active, and mmIn reactivates them before replaying the slide-in.
    /// </summary>
    public GameObject[] mmLeft, mmRight, storeButtons, pauseButtons, gameOverButtons;
    /// <summary>
    /// Every button locked by disableButt during a transition. The loop touches each entry, so none
    /// may be null.
    /// </summary>
    public Button[] globalButtons;
    public GameObject rewardWindow, rewardBackButton, HUD, gameOverPanel, upgradesPanel, bonusPanel, costumePanel, howToPlayPanel, creditsPanel, credits2Panel;
    public GameObject selectPanel, adButton, title;
    public Camera camera, currentCamera;

    public bool audioEnabled;

    /// <summary>
    /// Game overs still to go before the ad button shows. It starts at 0, so the first game over
    /// drops it to -1 and offers an ad at once. After an ad, or a failed attempt, it is set to 3,
    /// so the third following game over brings it back to 0.
    /// </summary>
    private int playsBeforeAd;

    private AudioSource aus;

    public GameObject splash, black, white;

    /// <summary>
    /// Replaced in Start2 by the globalValues component on this same GameObject, so any inspector
    /// assignment is overwritten.
    /// </summary>
    public globalValues GlobalValues;

    public GameObject galvato;

    /// <summary>
    /// Tab buttons of the store. The one whose panel is open is made non-interactable so it cannot
    /// be pressed again.
    /// </summary>
    public Button cost, bonu, upgr;

    /// <summary>
    /// Shows the remaining count from playsBeforeAd while the ad is locked.
    /// </summary>
    public Text availableIn;

    public GameObject adBlocker;

    public GameObject adFailedWindow, adFailedButton;

    public Text rewardText;

    public GameObject panel1, yesButton1, noButton1, ratingPanel, ratingYes, ratingNo;

    public GameObject feedbackPanel, feedbackYes, feedbackNo, thanksPanel, thanksButton;

    void Awake()
    {

        // With this false, Update keeps AudioListener.pause false, so sound plays from the start.
        audioEnabled = false;

        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;
            // The second argument is test mode, left off here. Ads are only initialized where the
            // platform supports them, and sAd still checks isReady, taking the failure-window path
            // when no ad can be shown.
            Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    public void disableAllButtons()
    {
        StartCoroutine(disableButt());
    }

    IEnumerator disableButt()
    {
        // Overlapping calls are not counted. Each running coroutine re-enables all buttons after
        // its own 0.7 s, so the earliest one to finish unlocks them even while a later transition
        // is still running.
        foreach (Button b in globalButtons)
        {
            b.interactable = false;
        }
        yield return new WaitForSeconds(0.7f);
        foreach (Button b in globalButtons)
        {
            b.interactable = true;
        }
    }

    void Start()
    {
        StartCoroutine(st2());
    }

    /// <summary>
    /// Startup sequence: after 0.5 s galvato is shown for 1.15 s, then hidden, and 0.1 s later
    /// Start2 brings up the menu, 1.75 s after Start in all. The button lock only covers the first
    /// 0.7 s of it.
    /// </summary>
    IEnumerator st2()
    {
        disableAllButtons();
        yield return new WaitForSeconds(0.5f);
        galvato.SetActive(true);
        yield return new WaitForSeconds(1.15f);
        galvato.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        Start2();
    }

    void Start2()
    {
        // aus and GlobalValues are looked up on this GameObject, so both components must sit
        // beside this one. mmIn then slides the main menu in while the white overlay fades.
        aus = GetComponent<AudioSource>();
        StartCoroutine(fadeToClear());
        GlobalValues = GetComponent<globalValues>();
        aus.Play();
        mmIn();

    }

    IEnumerator fadeToClear()
    {
        // The overlay stays active for 0.5 s, the same value passed to FadeTo, and is then
        // deactivated.
        white.FadeTo(0f, 0.5f, 0f);
        yield return new WaitForSeconds(0.5f);
        white.SetActive(false);
    }

    /// <summary>
    /// Callers start this alongside their own work rather than yielding on it. Each of them waits
    /// its own 0.5 s or more before making the hidden state change.
    /// </summary>
    IEnumerator fadeToWhite()
    {
        white.SetActive(true);
        white.FadeTo(1f, 0.5f, 0f);
        yield return new WaitForSeconds(0.5f);
    }

    void Update()
    {
        // Written every frame, so audioButton's toggle takes effect on the next frame. While
        // audioEnabled is true, all audio is paused.
        AudioListener.pause = audioEnabled;
    }

    public void playButton()
    {
        StartCoroutine(playBut());
    }

    /// <summary>
    /// The HUD is shown before startGame, 0.5 s after the menu starts sliding out.
    /// </summary>
    IEnumerator playBut()
    {
        disableAllButtons();
        mmOut();
        yield return new WaitForSeconds(0.5f);
        hudIn();
        GlobalValues.startGame();
    }

    public void mmIn()
    {
        // Each entry must carry an Animator with the named state, since the result of GetComponent
        // is used directly.
        foreach (var a in mmLeft)
        {
            a.SetActive(true);
            var anim = a.GetComponent<Animator>();
            anim.Play("slideInLeft");
        }
        foreach (var a in mmRight)
        {
            a.SetActive(true);
            var anim = a.GetComponent<Animator>();
            anim.Play("slideInRight");
        }
        title.SetActive(true);
        var t = title.GetComponent<Animator>();
        t.Play("titleIn");
    }

    public void mmOut()
    {
        // Objects stay active after sliding out, and the caller brings in the HUD or a panel in
        // their place.
        foreach (var a in mmLeft)
        {


            var anim = a.GetComponent<Animator>();
            anim.Play("slideOutLeftMenu");
        }
        foreach (var a in mmRight)
        {

            var anim = a.GetComponent<Animator>();
            anim.Play("slideOutRight");
        }
        var t = title.GetComponent<Animator>();
        t.Play("titleOut");
    }

    public void howToPlayIn()
    {
        StartCoroutine(howIn());
    }

    /// <summary>
    /// The panel is activated 0.4 s after the menu starts leaving, once the slide-out has had time
    /// to run.
    /// </summary>
    IEnumerator howIn()
    {
        disableAllButtons();
        mmOut();
        yield return new WaitForSeconds(0.4f);
        howToPlayPanel.SetActive(true);
        var ani = howToPlayPanel.GetComponent<Animator>();
        ani.Play("slideInTop");
    }

    public void howToPlayOut()
    {
        StartCoroutine(howOut());
    }

    /// <summary>
    /// mmIn starts at 0.4 s while the panel is still active. The panel is only deactivated at 0.7
    /// s, so the two animations overlap briefly.
    /// </summary>
    IEnumerator howOut()
    {
        disableAllButtons();
        var ani = howToPlayPanel.GetComponent<Animator>();
        ani.Play("slideOutTop");
        yield return new WaitForSeconds(0.4f);
        mmIn();
        yield return new WaitForSeconds(0.3f);
        howToPlayPanel.SetActive(false);
    }

    public void exit()
    {
        Application.Quit();
    }

    public void creditsIn()
    {
        StartCoroutine(credIn());
    }

    IEnumerator credIn()
    {
        disableAllButtons();
        mmOut();
        yield return new WaitForSeconds(0.4f);
        creditsPanel.SetActive(true);
        var ani = creditsPanel.GetComponent<Animator>();
        ani.Play("slideInTop");
        // Reports full progress on an achievement through Unity's Social API each time the credits
        // open. The callback ignores whether the report succeeded.
        Social.ReportProgress("ACHIEVEMENT_ID", 100.0, (bool success) =>
        {

        });
    }

    public void creditsOut()
    {
        StartCoroutine(credOut());
    }

    IEnumerator credOut()
    {
        disableAllButtons();
        var ani = creditsPanel.GetComponent<Animator>();
        ani.Play("slideOutTop");
        yield return new WaitForSeconds(0.4f);
        mmIn();
        yield return new WaitForSeconds(0.3f);
        creditsPanel.SetActive(false);
    }

    public void audioButton()
    {
        audioEnabled = !audioEnabled;
    }

    /// <summary>
    /// Called at the end of a run. The HUD leaves, the ad counter drops by one, and
    /// checkAdAvailable picks between the ad button and the blocker before the game-over screen
    /// appears.
    /// </summary>
    public void GameOver()
    {
        hudOut();
        playsBeforeAd--;
        checkAdAvailable();
        foreach (var a in gameOverButtons)
        {
            a.SetActive(true);
        }
        gameOverPanel.SetActive(true);
    }

    public void retryFromGO()
    {
        StartCoroutine(goRetry());
    }

    /// <summary>
    /// The white overlay hides the reset. retrySteps runs 0.5 s into the fade-in, then after
    /// another 0.2 s the overlay fades out as the HUD returns.
    /// </summary>
    IEnumerator goRetry()
    {
        disableAllButtons();
        gameOverOut();
        StartCoroutine(fadeToWhite());
        yield return new WaitForSeconds(0.5f);

        GlobalValues.retrySteps();
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(fadeToClear());
        hudIn();
    }

    public void menuFromGO()
    {
        StartCoroutine(menuGo());
    }

    IEnumerator menuGo()
    {
        disableAllButtons();
        gameOverOut();
        StartCoroutine(fadeToWhite());
        yield return new WaitForSeconds(0.5f);

        GlobalValues.backToMenuSteps();
        StartCoroutine(fadeToClear());

        // The rating prompts appear only when the stored value is exactly 3. This class reads it
        // but never writes it, and any other value goes straight back to the main menu.
        if (DBManager.GetPlayerData("playsBeforeRating").AsInt == 3)
        {
            startPanels();
        }
        else
        {
            mmIn();
        }
    }

    public void gameOverOut()
    {
        StartCoroutine(goOut());
    }

    /// <summary>
    /// The buttons and panel are turned off only after the 0.5 s slide-out. GameOver reactivates
    /// them for the next run.
    /// </summary>
    IEnumerator goOut()
    {
        disableAllButtons();
        foreach (var g in gameOverButtons)
        {
            var ani = g.GetComponent<Animator>();
            ani.Play("slideOutRight");
        }
        var anim = gameOverPanel.GetComponent<Animator>();
        anim.Play("slideOutLeftScoreScreen");
        yield return new WaitForSeconds(0.5f);
        gameOverPanel.SetActive(false);
        foreach (var g in gameOverButtons)
        {
            g.SetActive(false);
        }
    }

    public void gameOverToStore()
    {
        StartCoroutine(goToStore());
    }

    /// <summary>
    /// Like menuGo, but after backToMenuSteps it opens the store directly instead of the main menu.
    /// </summary>
    IEnumerator goToStore()
    {
        disableAllButtons();
        gameOverOut();
        StartCoroutine(fadeToWhite());
        yield return new WaitForSeconds(0.5f);

        GlobalValues.backToMenuSteps();
        StartCoroutine(fadeToClear());
        storeIn();
    }

    public void storeIn()
    {
        StartCoroutine(stoIn());
    }

    /// <summary>
    /// The select panel appears 0.5 s after the store buttons begin sliding in.
    /// </summary>
    IEnumerator stoIn()
    {
        disableAllButtons();
        foreach (var g in storeButtons)
        {
            g.SetActive(true);
            var ani = g.GetComponent<Animator>();
            ani.Play("slideInLeft");
        }
        yield return new WaitForSeconds(0.5f);
        selectPanel.SetActive(true);
    }

    public void storeOut()
    {
        StartCoroutine(stoOut());
    }

    /// <summary>
    /// Closes whichever store panels are open, then brings the main menu back after 0.4 s. The
    /// store buttons stay active, and stoIn reactivates them and replays the slide-in.
    /// </summary>
    IEnumerator stoOut()
    {
        disableAllButtons();
        foreach (var g in storeButtons)
        {
            var ani = g.GetComponent<Animator>();
            ani.Play("slideOutLeftMenu");
        }
        if (selectPanel.activeInHierarchy)
        {
            selectOut();
        }
        if (upgradesPanel.activeInHierarchy)
        {
            upgradesOut();
        }
        if (bonusPanel.activeInHierarchy)
        {
            bonusOut();
        }
        if (costumePanel.activeInHierarchy)
        {
            costumesOut();
        }
        yield return new WaitForSeconds(0.4f);
        mmIn();
    }

    public void menuToStore()
    {
        StartCoroutine(menToSto());
    }

    IEnumerator menToSto()
    {
        disableAllButtons();
        mmOut();
        yield return new WaitForSeconds(0.4f);
        storeIn();
    }

    /// <summary>
    /// Tabs are exclusive. The other panels are sent out, the other two tab buttons unlocked and
    /// this one locked before the costume panel is shown. bonusButton and upgradesButton repeat the
    /// same pattern for their panels.
    /// </summary>
    public void costumeButton()
    {
        if (upgradesPanel.activeInHierarchy)
        {
            upgradesOut();
        }
        if (bonusPanel.activeInHierarchy)
        {
            bonusOut();
        }
        if (selectPanel.activeInHierarchy)
        {
            selectOut();
        }
        bonu.interactable = true;
        upgr.interactable = true;
        cost.interactable = false;
        costumesIn();
    }

    public void bonusButton()
    {
        if (upgradesPanel.activeInHierarchy)
        {
            upgradesOut();
        }
        if (costumePanel.activeInHierarchy)
        {
            costumesOut();
        }
        if (selectPanel.activeInHierarchy)
        {
            selectOut();
        }
        cost.interactable = true;
        upgr.interactable = true;
        bonu.interactable = false;
        bonusIn();
    }

    IEnumerator bonButton()
    {
        if (upgradesPanel.activeInHierarchy)
        {
            upgradesOut();
        }
        if (costumePanel.activeInHierarchy)
        {
            costumesOut();
        }
        if (selectPanel.activeInHierarchy)
        {
            selectOut();
        }
        upgradesOut();
        yield return new WaitForSeconds(0.0f);
        bonusIn();
    }

    public void upgradesButton()
    {
        if (bonusPanel.activeInHierarchy)
        {
            bonusOut();
        }
        if (costumePanel.activeInHierarchy)
        {
            costumesOut();
        }
        if (selectPanel.activeInHierarchy)
        {
            selectOut();
        }
        bonu.interactable = true;
        cost.interactable = true;
        upgr.interactable = false;
        upgradesIn();
    }

    IEnumerator upgButton()
    {
        if (bonusPanel.activeInHierarchy)
        {
            bonusOut();
        }
        if (costumePanel.activeInHierarchy)
        {
            costumesOut();
        }
        yield return new WaitForSeconds(0.0f);
        upgradesIn();
    }

    public void costumesIn()
    {
        // A close still pending is dropped, and turning the panel off and on replays its slide-in.
        StopCoroutine("cosOut");
        costumePanel.SetActive(false);
        costumePanel.SetActive(true);
    }

    public void costumesOut()
    {
        // Started by name so that StopCoroutine with the same name in costumesIn can cancel it. A
        // coroutine started from an IEnumerator cannot be stopped by its name.
        StartCoroutine("cosOut");
    }

    IEnumerator cosOut()
    {
        var upAnim = costumePanel.GetComponent<Animator>();
        upAnim.Play("slideOutBottomNoBounce");
        yield return new WaitForSeconds(0.5f);
        costumePanel.SetActive(false);
    }

    public void upgradesIn()
    {
        // Same cancel-and-replay pattern as costumesIn, paired with the name-started upgOut.
        StopCoroutine("upgOut");
        upgradesPanel.SetActive(false);
        upgradesPanel.SetActive(true);
    }

    public void upgradesOut()
    {
        StartCoroutine("upgOut");
    }

    IEnumerator upgOut()
    {
        var upAnim = upgradesPanel.GetComponent<Animator>();
        upAnim.Play("slideOutBottomNoBounce");
        yield return new WaitForSeconds(0.5f);
        upgradesPanel.SetActive(false);
    }

    public void bonusIn()
    {
        StopCoroutine("bonOut");
        bonusPanel.SetActive(false);
        bonusPanel.SetActive(true);
    }

    public void bonusOut()
    {
        StartCoroutine("bonOut");
    }

    IEnumerator bonOut()
    {
        var boAnim = bonusPanel.GetComponent<Animator>();
        boAnim.Play("slideOutBottomNoBounce");
        yield return new WaitForSeconds(0.5f);
        bonusPanel.SetActive(false);
    }

    public void selectOut()
    {
        StartCoroutine(selOut());
    }

    /// <summary>
    /// Waits 0.7 s, longer than the 0.5 s used for the other store panels, before hiding the select
    /// panel.
    /// </summary>
    IEnumerator selOut()
    {
        var seAnim = selectPanel.GetComponent<Animator>();
        seAnim.Play("slideOutBottomNoBounce");
        yield return new WaitForSeconds(0.7f);
        selectPanel.SetActive(false);
    }

    /// <summary>
    /// Activation alone brings the HUD in. hOut plays HUDOut and deactivates it after 0.5 s.
    /// </summary>
    public void hudIn()
    {
        disableAllButtons();
        HUD.SetActive(true);
    }

    public void hudOut()
    {
        StartCoroutine(hOut());
    }

    IEnumerator hOut()
    {
        disableAllButtons();
        Animator ani = HUD.GetComponent<Animator>();
        ani.Play("HUDOut");
        yield return new WaitForSeconds(0.5f);
        HUD.SetActive(false);
    }

    /// <summary>
    /// The pause buttons are shown and the game paused at once, while the HUD animates out in
    /// parallel.
    /// </summary>
    public void PauseIn()
    {
        disableAllButtons();
        hudOut();
        foreach (var a in pauseButtons)
        {
            a.SetActive(true);
        }
        GlobalValues.pauseGame();
    }

    void pauseOut()
    {
        StartCoroutine(pauOut());
    }

    /// <summary>
    /// The pause buttons leave one at a time, 0.1 s apart, and are deactivated 1.0 s after the
    /// last. With three buttons that is 0.3 s plus 1.0 s, 1.3 s in all.
    /// </summary>
    IEnumerator pauOut()
    {
        foreach (var g in pauseButtons)
        {
            var ani = g.GetComponent<Animator>();
            ani.Play("slideOutRight");
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1.0f);
        foreach (var g in pauseButtons)
        {
            g.SetActive(false);
        }
    }

    public void resume()
    {
        StartCoroutine(resGame());
    }

    public void restart()
    {
        StartCoroutine(retGame());
    }

    IEnumerator retGame()
    {
        disableAllButtons();
        pauseOut();
        StartCoroutine(fadeToWhite());
        yield return new WaitForSeconds(0.5f);

        GlobalValues.retrySteps();
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(fadeToClear());
        hudIn();
    }

    /// <summary>
    /// The HUD returns and the game unpauses after 0.8 s, which can be before pauOut has
    /// deactivated the pause buttons.
    /// </summary>
    IEnumerator resGame()
    {
        pauseOut();
        yield return new WaitForSeconds(0.8f);
        hudIn();
        GlobalValues.unPauseGame();
    }

    IEnumerator gameOver()
    {
        hudOut();
        yield break;
    }

    /// <summary>
    /// pauseOut and menuBut run side by side. menuBut waits 0.7 s under the white overlay before
    /// backToMenuSteps and the menu slide-in.
    /// </summary>
    public void backToMenu()
    {
        pauseOut();
        StartCoroutine(menuBut());
    }

    IEnumerator menuBut()
    {
        disableAllButtons();
        StartCoroutine(fadeToWhite());
        yield return new WaitForSeconds(0.7f);

        GlobalValues.backToMenuSteps();
        StartCoroutine(fadeToClear());
        mmIn();
        yield return new WaitForSeconds(0.2f);
    }

    public void showAd()
    {
        StartCoroutine(sAd());
    }

    /// <summary>
    /// After the game-over screen leaves and the overlay turns white, the game is reset to the menu
    /// state whether or not an ad plays. The overlay is only cleared later by rewWindow or
    /// failedWindow.
    /// </summary>
    IEnumerator sAd()
    {
        disableAllButtons();
        gameOverOut();
        StartCoroutine(fadeToWhite());
        yield return new WaitForSeconds(0.5f);

        GlobalValues.backToMenuSteps();
        // A null placement id asks for the default placement.
        if (Advertisement.isReady(null))
        {
            ShowOptions options = new ShowOptions();
            options.pause = true;
            // Runs when the ad ends. The result value is only logged, so randomReward runs for
            // every outcome; then the counter restarts at 3 and the reward window opens.
            options.resultCallback = result =>
            {
                randomReward();
                playsBeforeAd = 3;
                checkAdAvailable();
                Debug.Log(result.ToString());
                StartCoroutine(rewWindow());
            }
            ;
            Advertisement.Show(null, options);
        }
        else
        {
            // No ad ready: the counter still restarts at 3, and the failure window is shown
            // instead of a reward.
            playsBeforeAd = 3;
            checkAdAvailable();
            StartCoroutine(failedWindow());
        }
    }

    IEnumerator rewWindow()
    {
        StartCoroutine(fadeToClear());
        yield return new WaitForSeconds(0.5f);
        rewardWindow.SetActive(true);
        var wAnim = rewardWindow.GetComponent<Animator>();
        wAnim.Play("slideInLeftRewardsScreen");
        rewardBackButton.SetActive(true);
    }
    

    /// <summary>
    /// Example: playsBeforeAd of 2 hides the ad button and shows 2 on the blocker. At 0 or below,
    /// the blocker is hidden and the ad button shown.
    /// </summary>
    void checkAdAvailable()
    {
        if (playsBeforeAd <= 0)
        {
            adBlocker.SetActive(false);
            adButton.SetActive(true);
        }
        else
        {
            adButton.SetActive(false);
            availableIn.text = playsBeforeAd.ToString();
            adBlocker.SetActive(true);
        }
    }

    public void rewardBack()
    {
        
        StartCoroutine(rewBack());
    }

    /// <summary>
    /// The window and back button animate out together, and after 0.7 s they are deactivated and
    /// the main menu returns. adFailBack follows the same timing for the failure window.
    /// </summary>
    IEnumerator rewBack()
    {
        disableAllButtons();
        var wAnim = rewardWindow.GetComponent<Animator>();
        var bAnim = rewardBackButton.GetComponent<Animator>();
        wAnim.Play("slideOutLeftRewardsScreen");
        bAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.7f);
        rewardWindow.SetActive(false);
        rewardBackButton.SetActive(false);
        mmIn();
    }

    IEnumerator failedWindow()
    {
        StartCoroutine(fadeToClear());
        yield return new WaitForSeconds(0.5f);
        adFailedWindow.SetActive(true);
        var wAnim = adFailedWindow.GetComponent<Animator>();
        wAnim.Play("slideInLeftRewardsScreen");
        adFailedButton.SetActive(true);
    }

    public void adFailedBack()
    {
        StartCoroutine(adFailBack());
    }

    IEnumerator adFailBack()
    {
        disableAllButtons();
        var wAnim = adFailedWindow.GetComponent<Animator>();
        var bAnim = adFailedButton.GetComponent<Animator>();
        wAnim.Play("slideOutLeftRewardsScreen");
        bAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.7f);
        adFailedWindow.SetActive(false);
        adFailedButton.SetActive(false);
        mmIn();
    }

    /// <summary>
    /// The first ad, marked by firstAd being 0, pays a flat 2000 and stores 100 so later ads take
    /// the random path. Both checks cannot pass in one call, because the first branch leaves
    /// firstAd unchanged.
    /// </summary>
    void randomReward()
    {
        if (DBManager.GetPlayerData("firstAd").AsInt != 0)
        {
            // Random.Range with int arguments excludes the upper bound, so rand takes 101 values
            // from 0 to 100. 100 pays 10000 (1 in 101), 96 to 99 pays 2500, 91 to 95 pays 2000, 86
            // to 90 pays 1500, 51 to 85 pays 1000, and 0 to 50 pays 500, which comes up 51 times
            // in 101.
            int rand = Random.Range(0, 101);
            if (rand == 100)
            {
                DBManager.IncreaseFunds("Crystals", 10000);
                rewardText.text = "10,000";
            }
            if (rand <= 99 && rand >= 96)
            {
                DBManager.IncreaseFunds("Crystals", 2500);
                rewardText.text = "2500";
            }
            if (rand <= 95 && rand >= 91)
            {
                DBManager.IncreaseFunds("Crystals", 2000);
                rewardText.text = "2000";
            }
            if (rand <= 90 && rand >= 86)
            {
                DBManager.IncreaseFunds("Crystals", 1500);
                rewardText.text = "1500";
            }
            if (rand <= 85 && rand >= 51)
            {
                DBManager.IncreaseFunds("Crystals", 1000);
                rewardText.text = "1000";
            }
            if (rand <= 50)
            {
                DBManager.IncreaseFunds("Crystals", 500);
                rewardText.text = "500";
            }
        }
        if (DBManager.GetPlayerData("firstAd").AsInt == 0)
        {
            DBManager.IncreaseFunds("Crystals", 2000);
            DBManager.SetPlayerData("firstAd", new JSONData(100));
            rewardText.text = "2000";
        }
    }

    

    void startPanels()
    {
        StartCoroutine(stPanels());
    }

    /// <summary>
    /// First of the prompt panels, shown 0.5 s after the menu return. Yes leads to the rating panel
    /// and No to the feedback panel. Yes on either of those opens an external link and ends on the
    /// thanks panel, while No on either goes back to the main menu.
    /// </summary>
    IEnumerator stPanels()
    {
        yield return new WaitForSeconds(0.5f);
        panel1.SetActive(true);
        yesButton1.SetActive(true);
        noButton1.SetActive(true);
    }

    public void yesButt1()
    {
        StartCoroutine(yes1());
    }

    IEnumerator yes1()
    {
        var panAnim = panel1.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        var yAnim = yesButton1.GetComponent<Animator>();
        yAnim.Play("slideOutLeftMenu");
        var nAnim = noButton1.GetComponent<Animator>();
        nAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.7f);
        panel1.SetActive(false);
        yesButton1.SetActive(false);
        noButton1.SetActive(false);
        ratingPanel.SetActive(true);
        ratingYes.SetActive(true);
        ratingNo.SetActive(true);
    }

    public void ratingYesButton()
    {
        StartCoroutine(rYes());
    }

    /// <summary>
    /// The link is opened before the 0.7 s wait, while the panels are still sliding out.
    /// </summary>
    IEnumerator rYes()
    {
        var panAnim = ratingPanel.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        var yAnim = ratingYes.GetComponent<Animator>();
        yAnim.Play("slideOutLeftMenu");
        var nAnim = ratingNo.GetComponent<Animator>();
        nAnim.Play("slideOutRight");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
        yield return new WaitForSeconds(0.7f);
        ratingPanel.SetActive(false);
        ratingYes.SetActive(false);
        ratingNo.SetActive(false);
        thanksIn();
    }

    public void noButt1()
    {
        StartCoroutine(no1());
    }

    /// <summary>
    /// Waits 0.6 s, rather than the 0.7 s used by the other prompt transitions, before swapping in
    /// the feedback panel.
    /// </summary>
    IEnumerator no1()
    {
        var panAnim = panel1.GetComponent<Animator>();
        var yAnim = yesButton1.GetComponent<Animator>();
        var nAnim = noButton1.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        yAnim.Play("slideOutLeftMenu");
        nAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.6f);
        panel1.SetActive(false);
        yesButton1.SetActive(false);
        noButton1.SetActive(false);
        feedbackPanel.SetActive(true);
        feedbackYes.SetActive(true);
        feedbackNo.SetActive(true);
    }

    public void ratingNoButton()
    {
        StartCoroutine(rNo());
    }

    IEnumerator rNo()
    {
        var panAnim = ratingPanel.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        var yAnim = ratingYes.GetComponent<Animator>();
        yAnim.Play("slideOutLeftMenu");
        var nAnim = ratingNo.GetComponent<Animator>();
        nAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.7f);
        ratingPanel.SetActive(false);
        ratingYes.SetActive(false);
        ratingNo.SetActive(false);
        mmIn();
    }

    /// <summary>
    /// Shown by activation alone. thanksOut plays its slide-out and returns to the main menu after
    /// 0.7 s.
    /// </summary>
    void thanksIn()
    {
        thanksPanel.SetActive(true);
        thanksButton.SetActive(true);
    }

    public void thanksMenuButton()
    {
        StartCoroutine(thanksOut());
    }

    IEnumerator thanksOut()
    {
        var panAnim = thanksPanel.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        var yAnim = thanksButton.GetComponent<Animator>();
        yAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.7f);
        thanksPanel.SetActive(false);
        thanksButton.SetActive(false);
        mmIn();
    }

    public void feedbackYesButton()
    {
        StartCoroutine(fYes());
    }

    IEnumerator fYes()
    {
        var panAnim = feedbackPanel.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        var yAnim = feedbackYes.GetComponent<Animator>();
        yAnim.Play("slideOutLeftMenu");
        var nAnim = feedbackNo.GetComponent<Animator>();
        nAnim.Play("slideOutRight");
        Application.OpenURL("mailto:support@studio.example?subject=Feedback for Sagasu&body=Hello, Here is some feedback for Sagasu:");
        yield return new WaitForSeconds(0.7f);
        feedbackPanel.SetActive(false);
        feedbackYes.SetActive(false);
        feedbackNo.SetActive(false);
        thanksIn();
    }

    public void feedbackNoButton()
    {
        StartCoroutine(fNo());
    }

    IEnumerator fNo()
    {
        var panAnim = feedbackPanel.GetComponent<Animator>();
        panAnim.Play("feedbackSlideOut");
        var yAnim = feedbackYes.GetComponent<Animator>();
        yAnim.Play("slideOutLeftMenu");
        var nAnim = feedbackNo.GetComponent<Animator>();
        nAnim.Play("slideOutRight");
        yield return new WaitForSeconds(0.7f);
        feedbackPanel.SetActive(false);
        feedbackYes.SetActive(false);
        feedbackNo.SetActive(false);
        mmIn();
    }

    /// <summary>
    /// This method and the link methods below only open fixed addresses through Application.OpenURL
    /// and keep no state.
    /// </summary>
    public void companyWebsite()
    {
        Application.OpenURL("http://www.studio.example");
    }

    public void companyTwitter()
    {
        Application.OpenURL("http://www.twitter.com/example_studio");
    }

    public void shinTwitter()
    {
        Application.OpenURL("http://www.twitter.com/example_member1");
    }

    public void zennenexTwitter()
    {
        Application.OpenURL("http://www.twitter.com/example_member2");
    }

    public void alvitroLink()
    {
        Application.OpenURL("http://www.twitter.com/example_member3");
    }

    public void talvotorLink()
    {
        Application.OpenURL("http://www.twitter.com/example_member4");
    }

    public void homePage()
    {
        Application.OpenURL("http://www.studio.example");
    }

    private void serviceNotReadyHandler(string error)
    {
        // Only logs; the error text is ignored.
        Debug.Log("Service is not ready");
    }

    private void serviceReadyHandler()
    {
        Debug.Log("Service is ready");
    }

    public void eraseData()
    {
        // Hands the wipe to DBManager.ClearAll. Nothing here resets this class's own fields, such
        // as playsBeforeAd.
        DBManager.ClearAll();
    }

}

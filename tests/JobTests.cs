/*
 * Drives each job of the game from where a player or the engine starts it, on top of the shared
 * GameTest setup. A test calls menu-manager buttons, console commands such as touch, hold, select
 * or buy, and advances time with run and frame. It then checks scene objects, saved data and the
 * captured console text. Lines the game writes, such as ReportScore, ReportProgress or OpenURL,
 * pile up in that one writer for the whole test, so text assertions see everything written since
 * the constructor. Each run length is picked to land after the animation or delay the step waits
 * for.
 */
using System;
using System.Linq;
using SIS;
using SimpleJSON;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, started where a player or the engine starts it.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void bootPicksThePlatformAndLoadsTheGame()
	{
		// The boot scene reads this resolution. A width of 1280 is expected to pick the 2x
		// platform; bootPlatformByScreenWidth checks 719 and 1920.
		Screen.currentResolution = new Resolution { width = 1280, height = 720 };
		Engine.Load("boot");
		frame();
		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
		// Single fails on none and on more than one, so boot must end with exactly one
		// globalValues.
		Assert.Single(Object.FindObjectsOfType<globalValues>());
	}

	[Fact]
	public void menuIntroShowsTheSplashFadesTheOverlayAndSlidesTheMenuIn()
	{
		// Reloads the scene so the intro starts from time zero again, because the constructor's
		// two seconds have already gone past it.
		launch();
		// At 0.4 s the splash is still hidden and the first global button is off. By 0.8 s both
		// are on.
		run(0.4f);
		Assert.False(m.splash.activeSelf);
		Assert.False(m.globalButtons[0].interactable);
		run(0.4f);
		Assert.True(m.splash.activeSelf);
		Assert.True(m.globalButtons[0].interactable);
		// By 1.7 s the splash is gone again. By 2.4 s the white overlay is off and its recorded
		// alpha is 0, so the fade ended fully clear rather than just being switched off.
		run(0.9f);
		Assert.False(m.splash.activeSelf);
		run(0.7f);
		Assert.False(m.white.activeSelf);
		Assert.Equal(0f, FadeExtension.alphas[m.white]);
		Assert.True(g.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
		Assert.Equal("slideInRight", anim(m.mmRight[0]));
		Assert.Equal("titleIn", anim(m.title));
	}

	[Fact]
	public void playSlidesTheMenuOutAndStartsARun()
	{
		m.playButton();
		// At 0.6 s the menu has slid out and the run is set up in the morning with the stage at y
		// 0. Gameplay stays off until the walk-in ends.
		run(0.6f);
		Assert.Equal("slideOutLeftMenu", anim(m.mmLeft[0]));
		Assert.True(m.HUD.activeSelf);
		Assert.True(g.clouds.activeSelf);
		Assert.Equal("mor", g.tod);
		Assert.Equal(0f, stage.transform.position.y);
		Assert.True(player.activeSelf);
		Assert.False(flight.gameplayEnabled);
		// At 2.1 s in all, the walk-in is over and gameplay is on.
		run(1.5f);
		Assert.True(flight.gameplayEnabled);
		Assert.Equal(3f, player.transform.position.x, 2); // 1.5 s at 4 from x -3
		run(1f);
		// A further second has drained the gauge below 100, and the spawner has put out between
		// one and twelve gems. Twelve is the pool size that aFullPoolHandsOutNothingMore checks.
		Assert.InRange(g.featherGauge, 1, 99);
		Assert.InRange(active("smallGem"), 1, 12);
	}

	[Fact]
	public void flyingRaisesAndLowersYSpeedAndPlaysTheClips()
	{
		// With no input, play leaves the player falling at ySpeed -5.
		play();
		Assert.Equal(-5f, flight.ySpeed);
		command("hold");
		frame();
		// One frame of holding takes ySpeed from -5 to -3, and 0.1 s more takes it to -1.
		Assert.Equal(-3f, flight.ySpeed);
		Assert.Equal("normFlapping", clip);
		run(0.1f);
		Assert.Equal(-1f, flight.ySpeed);
		run(0.5f);
		// Height is sampled only after the speed has settled, so this 0.5 s measures the steady
		// climb alone: 0.5 × 5 = 2.5.
		float y = player.transform.position.y;
		run(0.5f);
		Assert.Equal(y + 2.5f, player.transform.position.y, 2); // at 5 a second
		command("release");
		frame();
		// Releasing switches back to the plain clip of the default costume.
		Assert.Equal("norm", clip);
		run(0.5f);
		y = player.transform.position.y;
		run(0.5f);
		// Falling settles at the same 5 a second, so 0.5 s drops 2.5.
		Assert.Equal(y - 2.5f, player.transform.position.y, 2);
	}

	[Fact]
	public void collectingAGemScoresItAndAFeatherFillsTheGauge()
	{
		play();
		// The gem is fetched before the touch, because Unity's FindWithTag returns only active
		// objects and the touch turns the gem off.
		var gem = GameObject.FindWithTag("smallGem");
		command("touch smallGem");
		// At day 0 with nothing bought, one gem scores 1.
		Assert.Equal(1, g.score);
		Assert.False(gem.activeSelf);
		g.featherGauge = 50;
		command("touch feather");
		// A feather adds 20 to the gauge: 50 becomes 70.
		Assert.Equal(70, g.featherGauge);
	}

	[Fact]
	public void featherGaugeDrainsPausesAtStopGaugeAndRunsAtStartGauge()
	{
		play();
		g.featherGauge = 30;
		run(1f);
		// The gauge drains 10 a second, so 30 becomes 20.
		Assert.Equal(20, g.featherGauge);
		command("touch stopGauge");
		// Touching stopGauge adds 50 (20 to 70) and halts the drain. startGauge restarts it at 10
		// a second, so 70 becomes 60.
		Assert.Equal(70, g.featherGauge);
		run(1f);
		Assert.Equal(70, g.featherGauge);
		command("touch startGauge");
		run(1f);
		Assert.Equal(60, g.featherGauge);
		g.featherGauge = 0;
		frame();
		// Within one frame, an empty gauge turns the bottom gate off and starts the fall.
		Assert.False(g.bottomGate.activeSelf);
		Assert.True(flight.fallActive);
		// one fall at a time: 0.1 a second
		float ySpeed = flight.ySpeed;
		run(1.5f);
		// Precision 3 absorbs float rounding while still telling a single 0.1 drop from any larger
		// one.
		Assert.Equal(ySpeed - 0.1f, flight.ySpeed, 3);
	}

	[Fact]
	public void gameOverShowsThePanelSavesAndPaysTheScore()
	{
		play();
		command("touch smallGem");
		command("touch smallGem");
		gameOver();
		Assert.False(m.HUD.activeSelf);
		Assert.True(m.gameOverPanel.activeSelf);
		Assert.True(m.gameOverButtons[0].activeSelf);
		// From cleared data, score 2 becomes the high score, is paid out as 2 Crystals and is
		// added to totalCollected.
		Assert.Equal(2, data("highScore"));
		Assert.Equal(2, DBManager.GetFunds("Crystals"));
		Assert.Equal(2, data("totalCollected"));
		// Game-service reports appear as console lines. Days travelled is 0 because no full day
		// has passed.
		Assert.Contains("ReportScore HIGHSCORE_BOARD_ID 2", output.ToString());
		Assert.Contains("ReportScore DAYS_TRAVELLED_BOARD_ID 0", output.ToString());
		// Each finished run adds one to playsBeforeRating, and the rating prompt reads that count.
		Assert.Equal(1, data("playsBeforeRating"));
		Assert.True(m.adButton.activeSelf);
		// Every gem still on screen is turned off at game over.
		Assert.Equal(0, active("smallGem"));
	}

	[Fact]
	public void afterGameOverRetryMenuAndStore()
	{
		play();
		// Score and day state are changed before game over, so the retry's reset to 0 has
		// something to clear.
		command("touch toMor");
		command("touch smallGem");
		gameOver();
		m.retryFromGO();
		// At 0.4 s into the retry the white overlay is up. By 0.8 s the run has been reset under
		// it and the player and HUD are back.
		run(0.4f);
		Assert.True(m.white.activeSelf);
		run(0.4f);
		Assert.Equal(0, g.daysTravelled);
		Assert.Equal(0, g.score);
		Assert.True(player.activeSelf);
		Assert.True(m.HUD.activeSelf);
		// Lets the retried run get going before it is ended again.
		run(2f);
		gameOver();
		m.menuFromGO();
		run(1f);
		Assert.False(m.gameOverPanel.activeSelf);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
		play();
		gameOver();
		// Going to the store from game over ends in the same state as menuToStore: store buttons
		// slid in and the tab chooser open.
		m.gameOverToStore();
		run(1.5f);
		Assert.Equal("slideInLeft", anim(m.storeButtons[0]));
		Assert.True(m.selectPanel.activeSelf);
	}

	[Fact]
	public void pauseStillsEverythingAndResumeRestartAndMenuGoOn()
	{
		play();
		// The frame lets the pause take hold before sampling. After that, a whole second changes
		// neither height nor gauge.
		m.PauseIn();
		frame();
		float y = player.transform.position.y;
		int gauge = g.featherGauge;
		run(1f);
		Assert.True(m.pauseButtons[0].activeSelf);
		Assert.Equal(y, player.transform.position.y);
		Assert.Equal(gauge, g.featherGauge);
		m.resume();
		// 1.5 s after resume the HUD is back, the pause buttons are gone, and both the fall and
		// the drain have moved on.
		run(1.5f);
		Assert.True(m.HUD.activeSelf);
		Assert.False(m.pauseButtons[0].activeSelf);
		Assert.True(g.featherGauge < gauge);
		Assert.True(player.transform.position.y < y);
		command("touch smallGem");
		m.PauseIn();
		// restart works from the pause screen. It ends with score 0, clearing the gem just
		// collected, and globalSpeedModifier 1.
		m.restart();
		run(1f);
		Assert.Equal(0, g.score);
		Assert.Equal(1f, g.globalSpeedModifier);
		m.PauseIn();
		// backToMenu from pause turns the player off and slides the menu in.
		m.backToMenu();
		run(1f);
		Assert.False(player.activeSelf);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
	}

	[Fact]
	public void dayCycleMarkersSwapTheStageAndCountDays()
	{
		play();
		// The markers set tod to day, eve, nig and mor in turn. The return to mor is checked after
		// a frame, and that is when a day is counted.
		command("touch toDay");
		Assert.Equal("day", g.tod);
		command("touch toEve");
		Assert.Equal("eve", g.tod);
		command("touch toNig");
		Assert.Equal("nig", g.tod);
		command("touch toMor");
		frame();
		Assert.Equal("mor", g.tod);
		// After one full cycle daysTravelled is 1, so dayMultiplier is 1 + 1 = 2. The spawner's
		// private difficultyLevel, read by reflection, is 1.
		Assert.Equal(1, g.daysTravelled);
		Assert.Equal(2, g.dayMultiplier);
		Assert.Equal(1, field<int>(spawner, "difficultyLevel"));
		// The clouds are turned off first so that cloudSpawn turning them on can be seen.
		g.clouds.SetActive(false);
		command("touch cloudSpawn");
		Assert.True(g.clouds.activeSelf);
		command("touch stopGem");
		Assert.False(spawner.spawnEnabled);
		command("touch startGem");
		Assert.True(spawner.spawnEnabled);
	}

	[Fact]
	public void hudLabelsShowTheRun()
	{
		// Values are set directly and one frame refreshes the labels. Two days show as Day 3 and
		// x3, that is days + 1 with no bought multiplier. The crystals label comes from the saved
		// funds.
		g.score = 7;
		g.highScore = 9;
		g.daysTravelled = 2;
		DBManager.SetFunds("Crystals", 12);
		frame();
		Assert.Equal("7", text("score"));
		Assert.Equal("Best: 9", text("highScore"));
		Assert.Equal("12", text("crystals"));
		Assert.Equal("Day 3", text("day"));
		Assert.Equal("x3", text("multiplier"));
		Assert.Equal("You collected 7 Crystals", text("youCollected"));
		Assert.Equal("You made it to day 3", text("youTravelled"));
	}

	[Fact]
	public void menuPanelsAudioExitAndLinks()
	{
		// Each panel slides in from the top. After its 0.8 s exit it is turned off and the main
		// menu slides back.
		m.howToPlayIn();
		run(0.5f);
		Assert.Equal("slideInTop", anim(m.howToPlayPanel));
		m.howToPlayOut();
		run(0.8f);
		Assert.False(m.howToPlayPanel.activeSelf);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
		m.creditsIn();
		run(0.5f);
		Assert.Equal("slideInTop", anim(m.creditsPanel));
		// Opening the credits reports progress 100 on an achievement.
		Assert.Contains("ReportProgress ACHIEVEMENT_ID 100", output.ToString());
		m.creditsOut();
		run(0.8f);
		Assert.False(m.creditsPanel.activeSelf);
		// audioButton toggles AudioListener.pause, so two presses bring it back to false.
		m.audioButton();
		frame();
		Assert.True(AudioListener.pause);
		m.audioButton();
		frame();
		Assert.False(AudioListener.pause);
		// exit passes if Application.quitting fires. The handler is removed before the assert so
		// the static event keeps no reference to this test.
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		m.exit();
		Application.quitting -= quitting;
		Assert.True(quit);
		// Each of the seven link buttons must write one OpenURL line with the prefix counted
		// below.
		foreach (var link in new Action[] { m.companyWebsite, m.companyTwitter, m.shinTwitter, m.zennenexTwitter, m.alvitroLink, m.talvotorLink, m.homePage })
			link();
		Assert.Equal(7, output.ToString().Split('\n').Count(l => l.StartsWith("OpenURL http://www.")));
	}

	[Fact]
	public void storeTabsOpenOnePanelAndDisableTheirButton()
	{
		m.menuToStore();
		run(1f);
		Assert.Equal("slideInLeft", anim(m.storeButtons[0]));
		Assert.True(m.selectPanel.activeSelf);
		// Each tab disables its own button, re-enables the other tabs, shows its panel and hides
		// whichever panel was open.
		m.costumeButton();
		run(1f);
		Assert.False(m.cost.interactable);
		Assert.True(m.bonu.interactable && m.upgr.interactable);
		Assert.True(m.costumePanel.activeSelf);
		Assert.False(m.selectPanel.activeSelf);
		m.bonusButton();
		run(1f);
		Assert.False(m.bonu.interactable);
		Assert.True(m.cost.interactable);
		Assert.True(m.bonusPanel.activeSelf);
		Assert.False(m.costumePanel.activeSelf);
		m.upgradesButton();
		run(1f);
		Assert.False(m.upgr.interactable);
		Assert.True(m.upgradesPanel.activeSelf);
		Assert.False(m.bonusPanel.activeSelf);
		// storeOut hides the open panel, slides the store buttons out and slides the menu in.
		m.storeOut();
		run(1f);
		Assert.False(m.upgradesPanel.activeSelf);
		Assert.Equal("slideOutLeftMenu", anim(m.storeButtons[0]));
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
	}

	[Fact]
	public void rewardedAdPaysAndShowsTheRewardWindow()
	{
		play();
		gameOver();
		Assert.True(m.adButton.activeSelf);
		// The first ad pays a fixed 2000 Crystals, shown in rewardText. Later ads pay listed
		// amounts, see laterAdsPayAListedAmountWithItsText.
		m.showAd();
		run(1.5f);
		Assert.Equal(2000, DBManager.GetFunds("Crystals"));
		Assert.Equal("2000", m.rewardText.text);
		Assert.True(m.rewardWindow.activeSelf && m.rewardBackButton.activeSelf);
		Assert.False(m.adButton.activeSelf);
		// After an ad the button hides and availableIn counts the game overs left, starting at 3.
		Assert.Equal("3", m.availableIn.text);
		m.rewardBack();
		run(1f);
		Assert.False(m.rewardWindow.activeSelf || m.rewardBackButton.activeSelf);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
	}

	[Fact]
	public void ratingPromptAfterTheThirdRunLeadsToTheStorePageAndThanks()
	{
		// Seeded at 2 so this run's game over brings the count to 3, the count that prompts.
		DBManager.SetPlayerData("playsBeforeRating", new JSONData(2));
		play();
		gameOver();
		m.menuFromGO();
		run(1.5f);
		Assert.True(m.panel1.activeSelf && m.yesButton1.activeSelf && m.noButton1.activeSelf);
		// Yes to the first question leads to the rating question. Yes there opens the store page
		// and then thanks, and thanks returns to the menu.
		m.yesButt1();
		run(1f);
		Assert.False(m.panel1.activeSelf);
		Assert.True(m.ratingPanel.activeSelf && m.ratingYes.activeSelf);
		m.ratingYesButton();
		run(1f);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details", output.ToString());
		Assert.False(m.ratingPanel.activeSelf);
		Assert.True(m.thanksPanel.activeSelf);
		m.thanksMenuButton();
		run(1f);
		Assert.False(m.thanksPanel.activeSelf);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
	}

	[Fact]
	public void purchasesAreApplied()
	{
		buy("perm_extra_life");
		Assert.True(DBManager.isPurchased("perm_extra_life"));
		// A permanent extra life hides its own buy button and also the one-time extra life's.
		Assert.False(ShopManager.GetIAPItem("perm_extra_life").buyButton.activeSelf);
		Assert.False(ShopManager.GetIAPItem("ot_extralife").buyButton.activeSelf);
		buy("ot_multiplierigc");
		buy("feather_2");
		buy("spring_kasasagi");
		buy("remove_ads");
		// After these purchases the unlocked costume count is 1 and adsEnabled reads 1.
		Assert.Equal(1, DBManager.GetFunds("unlocked"));
		Assert.Equal(1, data("adsEnabled"));
		play();
		// The next run picks the bonuses up: one extra life, multiplier 4, and a gauge cap of 300
		// at feather level 2.
		Assert.Equal(1, g.extraLife);
		Assert.Equal(4, g.otMultiplier);
		Assert.Equal(300, g.maxFeatherLimit);
		// A console buy of x4_multi logs a failure and records no purchase.
		command("buy x4_multi");
		Assert.Contains("Shop: Purchase of x4_multi failed", output.ToString());
		Assert.False(DBManager.isPurchased("x4_multi"));
		// a purchase restored while the shop lists no one-time item
		ShopManager.GetInstance().items.RemoveAll(i => i.id == "ot_multiplierigc");
		// With ot_multiplierigc removed from the shop's items, the x4_multi success handler still
		// activates the multiplier.
		buy("x4_multi");
		Assert.Contains("Shop: x4 multiplier activated.", output.ToString());
	}

	[Fact]
	public void selectedCostumeIsStoredAndPlaysItsClips()
	{
		buy("summer_kasasagi");
		// select stores the costume number, 2 for summer_kasasagi, both as funds and as player
		// data. The clips then take the costume's name.
		command("select summer_kasasagi");
		Assert.Equal(2, DBManager.GetFunds("costume"));
		Assert.Equal(2, data("costume"));
		play();
		command("hold");
		frame();
		Assert.Equal("summerFlapping", clip);
		command("release");
		frame();
		Assert.Equal("summer", clip);
	}

	[Fact]
	public void socialSignsInOpensPanelsAndShares()
	{
		// Starting from cleared data, the launch signs in and sets firstPlay to 1.
		var social = Object.FindObjectsOfType<socialScript>()[0];
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, data("firstPlay"));
		social.achievementButton();
		social.leaderboardButton();
		Assert.Contains("Achievements panel opens", output.ToString());
		Assert.Contains("Leaderboard panel opens", output.ToString());
		// Score 42 and daysTravelled 2 feed the share text, which reads day 3.
		g.score = 42;
		g.daysTravelled = 2;
		social.shareToTwitter();
		social.ShareToFacebook();
		// Only OpenURL lines are kept, in the order written: tweet first, feed dialog second.
		var urls = output.ToString().Split('\n').Where(l => l.StartsWith("OpenURL")).ToArray();
		Assert.StartsWith("OpenURL http://twitter.com/intent/tweet?text=I+collected+42+Crystals+and+made+it+to+day+3", urls[0]);
		Assert.StartsWith("OpenURL http://www.facebook.com/dialog/feed", urls[1]);
		Assert.Contains("42+Crystals+and+made+it+to+day+3", urls[1]);
	}

	[Fact]
	public void eraseDataClearsAllThatIsStored()
	{
		// A saved score, funds and a purchase give eraseData something to clear. firstPlay also
		// goes back to 0.
		DBManager.SetPlayerData("highScore", new JSONData(50));
		DBManager.SetFunds("Crystals", 300);
		buy("x4_multi");
		m.eraseData();
		Assert.Equal(0, data("highScore"));
		Assert.Equal(0, data("firstPlay"));
		Assert.Equal(0, DBManager.GetFunds("Crystals"));
		Assert.False(DBManager.isPurchased("x4_multi"));
	}

	[Fact]
	public void layersMoveByTheirSpeedAndTheSpawnerDropsGemsWhereItStands()
	{
		play();
		var s = stage;
		float stageX = s.transform.position.x, cloudsX = g.clouds.transform.position.x;
		run(1f);
		// After 1 s the stage has moved by bgSpeed and the clouds by sunSpeed, so both are applied
		// as units per second.
		Assert.Equal(stageX + g.bgSpeed, s.transform.position.x, 3);
		Assert.Equal(cloudsX + g.sunSpeed, g.clouds.transform.position.x, 3);
		// Every active gem stands at x 10, where the spawner drops it.
		Assert.All(Object.FindObjectsOfType<GameObject>().Where(o => o.tag == "smallGem"), o => Assert.Equal(10f, o.transform.position.x));
	}

	[Fact]
	public void backgroundStopsTimeAndForegroundRunsIt()
	{
		play();
		// In the background a second changes neither height nor gauge. After foreground, both move
		// on.
		command("background");
		float y = player.transform.position.y;
		int gauge = g.featherGauge;
		run(1f);
		Assert.Equal(y, player.transform.position.y);
		Assert.Equal(gauge, g.featherGauge);
		command("foreground");
		run(1f);
		Assert.True(player.transform.position.y < y);
		Assert.True(g.featherGauge < gauge);
	}
}

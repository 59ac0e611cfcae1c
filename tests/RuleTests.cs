/*
 * Checks the numeric rules and edge branches that the jobs rest on, one rule per test, on the same
 * fresh scene as JobTests. Covered are score and gauge arithmetic, bonuses that last one run or
 * for good, costume numbers, high-score saving, rating and ad counters, spawner difficulty and
 * pools, and the boot platform choice. Tests often set fields on globalValues, saved data or the
 * spawner directly, invoke private methods by name, or read private fields by reflection, then
 * advance time and assert. Several loop over tables of inputs so that limits and out-of-range
 * values are checked side by side.
 */
using System;
using System.Linq;
using SIS;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void gemScoreIsValueTimesDayAndBoughtMultipliersAndTheDayMultiplierStopsAtFive()
	{
		// Day 2 gives dayMultiplier 3. Times otMultiplier 4 times a gem worth 1 gives 12.
		play();
		g.daysTravelled = 2;
		g.otMultiplier = 4;
		frame();
		command("touch smallGem");
		Assert.Equal(12, g.score);
		// dayMultiplier is days + 1 but stops at 5, so 4, 5 and 9 days all give 5.
		foreach (int days in new[] { 4, 5, 9 })
		{
			g.daysTravelled = days;
			frame();
			Assert.Equal(5, g.dayMultiplier);
		}
	}

	[Fact]
	public void gaugeCapAndBarsFollowTheFeatherLevel()
	{
		// The cap is 100 + 100 per level, with one bar per level up to 3. An unknown level 9 falls
		// back to 100 and no bars.
		foreach (var (level, cap, bars) in new[] { (0, 100, 0), (1, 200, 1), (2, 300, 2), (3, 400, 3), (9, 100, 0) })
		{
			DBManager.SetPlayerData("featherLevel", new JSONData(level));
			// recheckFeatherGauge reads featherLevel from saved data, so it runs after each write.
			g.recheckFeatherGauge();
			Assert.Equal(cap, g.maxFeatherLimit);
			Assert.Equal(bars, new[] { g.bar1, g.bar2, g.bar3 }.Count(b => b.activeSelf));
		}
	}

	[Fact]
	public void gaugeIsClampedAtTheCapAndAtZero()
	{
		play();
		// stopGauge halts the drain so that only the clamps change the value: 95 + 20 = 115 is cut
		// to 100.
		command("touch stopGauge");
		g.featherGauge = 95;
		command("touch feather");
		frame();
		Assert.Equal(100, g.featherGauge);
		// A value below zero is raised to 0 and sets featherEmpty. addFeather(1) then turns the
		// bottom gate back on within a frame.
		g.featherGauge = -3;
		frame();
		Assert.Equal(0, g.featherGauge);
		Assert.True(g.featherEmpty);
		g.addFeather(1);
		frame();
		Assert.True(g.bottomGate.activeSelf);
	}

	[Fact]
	public void anEmptyGaugeSpendsAnExtraLifeFor200()
	{
		// At feather level 3, with a one-time extra life, an empty gauge spends the life and
		// refills to 200 instead of starting the fall.
		DBManager.SetPlayerData("featherLevel", new JSONData(3));
		buy("ot_extralife");
		play();
		command("touch stopGauge");
		g.featherGauge = 0;
		frame();
		Assert.Equal(200, g.featherGauge);
		Assert.Equal(0, g.extraLife);
		Assert.False(flight.fallActive);
	}

	[Fact]
	public void oneTimeBonusesLastOneRun()
	{
		buy("ot_extralife");
		buy("ot_multiplierigc");
		play();
		Assert.Equal(1, g.extraLife);
		Assert.Equal(4, g.otMultiplier);
		// Game over shows the one-time buy buttons again. After the retry, both bonuses are back
		// at 0 lives and multiplier 1.
		gameOver();
		Assert.True(ShopManager.GetIAPItem("ot_extralife").buyButton.activeSelf);
		Assert.True(ShopManager.GetIAPItem("ot_multiplierigc").buyButton.activeSelf);
		retry();
		Assert.Equal(0, g.extraLife);
		Assert.Equal(1, g.otMultiplier);
	}

	[Fact]
	public void permanentBonusesStayAndKeepTheOneTimeButtonsHidden()
	{
		buy("perm_extra_life");
		buy("x4_multi");
		play();
		gameOver();
		// The permanent versions survive game over and retry, and keep the one-time buttons
		// hidden.
		retry();
		Assert.Equal(1, g.extraLife);
		Assert.Equal(4, g.otMultiplier);
		Assert.False(ShopManager.GetIAPItem("ot_extralife").buyButton.activeSelf);
		Assert.False(ShopManager.GetIAPItem("ot_multiplierigc").buyButton.activeSelf);
	}

	[Fact]
	public void featherLevelIsSetOutrightAndCostumesAreCounted()
	{
		// Feather purchases set the level to their own number rather than adding, so buying 3 and
		// then 1 leaves 1.
		buy("feather_3");
		buy("feather_1");
		Assert.Equal(1, data("featherLevel"));
		buy("spring_kasasagi");
		// One costume reports ACHIEVEMENT_ID_5 only. Five owned costumes bring unlocked to 5 and
		// report ACHIEVEMENT_ID_6.
		Assert.Contains("ReportProgress ACHIEVEMENT_ID_5", output.ToString());
		Assert.DoesNotContain("ACHIEVEMENT_ID_6", output.ToString());
		foreach (var id in new[] { "summer_kasasagi", "fall_kasasagi", "winter_kasasagi", "jigen" }) buy(id);
		Assert.Equal(5, DBManager.GetFunds("unlocked"));
		Assert.Contains("ReportProgress ACHIEVEMENT_ID_6", output.ToString());
	}

	[Fact]
	public void costumeNumbersAndAnUnknownId()
	{
		// Selecting a costume that is not owned is refused and costume stays 0. Once bought,
		// musashi_kasasagi's number is 10.
		command("select musashi_kasasagi");
		Assert.Contains("Shop: musashi_kasasagi is not owned.", output.ToString());
		Assert.Equal(0, DBManager.GetFunds("costume"));
		buy("musashi_kasasagi");
		command("select musashi_kasasagi");
		Assert.Equal(10, DBManager.GetFunds("costume"));
		Assert.Equal(10, data("costume"));
		// An owned item whose id has no costume number sets the player data costume to 0 but
		// leaves the costume funds at 10.
		var unknown = new GameObject("unknown").AddComponent<IAPItem>();
		unknown.id = "unknown";
		unknown.buyButton = new GameObject("unknown buy");
		unknown.Purchased(true);
		command("select unknown");
		Assert.Equal(0, data("costume"));
		Assert.Equal(10, DBManager.GetFunds("costume"));
	}

	[Fact]
	public void highScoreIsSavedOnlyWhenBeatenAndEveryScoreIsPaidOut()
	{
		// Starting from high score 5 and 10 Crystals, score 3 pays 13 with no record. After retry,
		// score 6 saves a record and pays 19, and totalCollected is 3 + 6 = 9.
		DBManager.SetPlayerData("highScore", new JSONData(5));
		DBManager.SetFunds("Crystals", 10);
		play();
		g.score = 3;
		gameOver();
		Assert.Equal(5, data("highScore"));
		Assert.Equal(13, DBManager.GetFunds("Crystals"));
		retry();
		g.score = 6;
		gameOver();
		Assert.Equal(6, data("highScore"));
		Assert.Equal(19, DBManager.GetFunds("Crystals"));
		Assert.Equal(9, data("totalCollected"));
	}

	[Fact]
	public void ratingPromptOnlyAtExactlyThreeRuns()
	{
		// Counts of 1 and 3 become 2 and 4 at game over, and neither one prompts.
		foreach (int before in new[] { 1, 3 })
		{
			DBManager.SetPlayerData("playsBeforeRating", new JSONData(before));
			play();
			gameOver();
			m.menuFromGO();
			run(1.5f);
			Assert.False(m.panel1.activeSelf);
			Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
		}
	}

	[Fact]
	public void ratingNoPathsEndOnTheMenuAndFeedbackYesOnThanks()
	{
		// No to the first question opens feedback. Yes there writes a mail OpenURL and shows
		// thanks.
		m.noButt1();
		run(1f);
		Assert.True(m.feedbackPanel.activeSelf && m.feedbackYes.activeSelf);
		m.feedbackYesButton();
		run(1f);
		Assert.Contains("OpenURL mailto:", output.ToString());
		Assert.False(m.feedbackPanel.activeSelf);
		Assert.True(m.thanksPanel.activeSelf);
		foreach (var no in new Action[] { m.feedbackNoButton, m.ratingNoButton })
		{
			// Sliding the menu out first makes the slide back in after each no button observable.
			m.mmOut();
			no();
			run(1f);
			Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
		}
	}

	[Fact]
	public void adButtonComesBackOnTheThirdGameOverAfterAnAd()
	{
		play();
		gameOver();
		m.showAd();
		run(1.5f);
		// After the ad, two more game overs show 2 and 1 with the button hidden. The third shows
		// it again with adBlocker off.
		foreach (var left in new[] { "2", "1" })
		{
			play();
			gameOver();
			Assert.False(m.adButton.activeSelf);
			Assert.Equal(left, m.availableIn.text);
		}
		play();
		gameOver();
		Assert.True(m.adButton.activeSelf);
		Assert.False(m.adBlocker.activeSelf);
	}

	[Fact]
	public void laterAdsPayAListedAmountWithItsText()
	{
		DBManager.SetPlayerData("firstAd", new JSONData(100));
		// randomReward is invoked by name 40 times with firstAd preset. Each payment must be a
		// listed amount, and only 10000 is shown with a thousands separator.
		for (int i = 0; i < 40; i++)
		{
			int before = DBManager.GetFunds("Crystals");
			m.Invoke("randomReward", 0f);
			frame();
			int paid = DBManager.GetFunds("Crystals") - before;
			Assert.Contains(paid, new[] { 500, 1000, 1500, 2000, 2500, 10000 });
			Assert.Equal(paid == 10000 ? "10,000" : paid.ToString(), m.rewardText.text);
		}
	}

	[Fact]
	public void noReadyAdShowsTheFailedWindow()
	{
		// Ads are unsupported only during the launch, and the finally restores support for later
		// tests. The failed window still shows after support is back on.
		Advertisement.isSupported = false;
		try { launch(); }
		finally { Advertisement.isSupported = true; }
		run(2f);
		play();
		gameOver();
		m.showAd();
		run(1.5f);
		Assert.Equal(0, DBManager.GetFunds("Crystals"));
		Assert.True(m.adFailedWindow.activeSelf && m.adFailedButton.activeSelf);
		m.adFailedBack();
		run(1f);
		Assert.False(m.adFailedWindow.activeSelf || m.adFailedButton.activeSelf);
		Assert.Equal("slideInLeft", anim(m.mmLeft[0]));
	}

	[Fact]
	public void signedOutButtonsSignInFirst()
	{
		// With firstPlay already 1 before the launch, the player starts signed out. The
		// achievement button then signs in without opening the panel.
		DBManager.SetPlayerData("firstPlay", new JSONData(1));
		launch();
		frame();
		Assert.False(Social.localUser.authenticated);
		var social = Object.FindObjectsOfType<socialScript>()[0];
		social.achievementButton();
		Assert.True(Social.localUser.authenticated);
		Assert.DoesNotContain("Achievements panel opens", output.ToString());
	}

	[Fact]
	public void spawnerDifficultyByDay()
	{
		// Day maps straight to difficulty up to 3 and stays there, so day 8 gives 3.
		foreach (var (day, level) in new[] { (0, 0), (1, 1), (2, 2), (3, 3), (8, 3) })
		{
			g.daysTravelled = day;
			spawner.changeDifficulty();
			Assert.Equal(level, field<int>(spawner, "difficultyLevel"));
		}
	}

	[Fact]
	public void aFullPoolHandsOutNothingMore()
	{
		// Each pool gets one more call than it holds: 13, 6 and 11 calls leave 12, 5 and 10
		// active, and gemCount stops at 12.
		for (int i = 0; i < 13; i++) spawner.Invoke("activateGem", 0f);
		for (int i = 0; i < 6; i++) spawner.Invoke("activateFeather", 0f);
		for (int i = 0; i < 11; i++) spawner.Invoke("activateBlackFeather", 0f);
		frame();
		Assert.Equal(12, active("smallGem"));
		Assert.Equal(5, active("feather"));
		Assert.Equal(10, active("blackFeather"));
		Assert.Equal(12, spawner.gemCount);
	}

	[Fact]
	public void spawnerPausesAndResumes()
	{
		// Paused 0.6 s into a fresh run, the spawned count holds for a second and grows after
		// resume.
		m.playButton();
		run(0.6f);
		m.PauseIn();
		frame();
		int spawned = active("smallGem") + active("feather");
		run(1f);
		Assert.Equal(spawned, active("smallGem") + active("feather"));
		m.resume();
		run(1.5f);
		Assert.True(active("smallGem") + active("feather") > spawned);
	}

	[Fact]
	public void aNewStageComesAtYMinusPointOneAndTheOldGoesOff()
	{
		play();
		var morning = stage;
		// toDay turns the morning stage off and puts the next stage at y -0.1.
		command("touch toDay");
		Assert.False(morning.activeSelf);
		Assert.Equal(-0.1f, stage.transform.position.y);
	}

	[Fact]
	public void multiplierLabelIsEmptyAtOneAndTheProductElse()
	{
		frame();
		// At day 0 with multiplier 1 the label is empty. otMultiplier 4 at day 1 shows x8, that is
		// 4 × 2.
		Assert.Equal("", text("multiplier"));
		Assert.Equal("Day 1", text("day"));
		g.otMultiplier = 4;
		g.daysTravelled = 1;
		frame();
		Assert.Equal("x8", text("multiplier"));
	}

	[Fact]
	public void bootPlatformByScreenWidth()
	{
		// Width 719 picks 1x and 1920 picks 2x. The static resolution is set back to 1280
		// afterwards.
		foreach (var (width, platform) in new[] { (719, "1x"), (1920, "2x") })
		{
			Screen.currentResolution = new Resolution { width = width, height = 720 };
			Engine.Load("boot");
			Assert.Equal(platform, tk2dSystem.CurrentPlatform);
		}
		Screen.currentResolution = new Resolution { width = 1280, height = 720 };
	}

	[Fact]
	public void aStageTurnedOnAgainGetsItsFirstXBackAndLayersStandStillAtZero()
	{
		// Before play the stage stays put for a second. Moved and then toggled off and on, it gets
		// its first x back but keeps the new y of 2.
		var s = stage;
		float x = s.transform.position.x;
		run(1f);
		Assert.Equal(x, s.transform.position.x);
		s.transform.position = new Vector3(x + 5f, 2f, 0f);
		s.SetActive(false);
		s.SetActive(true);
		Assert.Equal(x, s.transform.position.x);
		Assert.Equal(2f, s.transform.position.y);
	}
}

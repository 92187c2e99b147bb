/*
 * Plays rounds and drives the reward dialog through TestGame, then checks cash, shown texts, the
 * top view and the ad and rate counters. The flow tests play whole rounds with PlayRound and
 * Claim. The rule tests shorten a round with EndRoundWith, which fills the sack directly and fires
 * the path's signal, or open the reward at once with OpenReward. Claim always clicks Claim and
 * then runs three seconds, long enough for the payout to count up and the dialog to close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A round and what follows its reward: the reward dialog, the rate dialog and the interstitials.
/// </summary>
public class RoundTests
{
    #region Flows

    [Fact]
    public void Round_DivesClimbsFillsTheSackAndOpensTheRewardByStars_NoGemNoReward()
    {
        TestGame.Start();
        Image patch = GameRefs.Instance.pathRefs.PatchImages[0];
        Color surface = patch.color;
        // The depth is read each frame until the tutorial shows; rising stays true only if it
        // never fell, so the dive goes one way down to 100M.
        int lastDepth = -1;
        bool rising = true;
        TestGame.Run("click MainMenuEventHandler.Play");
        Assert.True(TestGame.RunUntil(() =>
        {
            int depth = int.Parse(TestGame.Text("depthMeters").TrimEnd('M'));
            rising &= depth >= lastDepth;
            lastDepth = depth;
            return TestGame.IsShown("tutorial");
        }, 10));
        Assert.True(rising);
        Assert.Equal("100M", TestGame.Text("depthMeters"));
        Assert.NotEqual(surface, patch.color);

        TestGame.Run("click GamePlayEventHandler.TutorialComplete");
        Assert.False(TestGame.IsShown("tutorial"));
        Transform character = GameRefs.Instance.playerMovementRefs.character;
        float x = character.position.x;
        TestGame.Run("drag 10 0.3");
        Assert.True(character.position.x > x);
        // Still at about 90 m on the climb, in the region between 50 m and 200 m.
        Assert.Equal(2, GamePlayController.Instance.GetCurrentRegionModel().regionId);
        TestGame.Run("drag -10 0.3");
        // On the climb the patches are stacked, each one patch height above the one below.
        float[] patchHeights = GameRefs.Instance.pathRefs.patches.Select(p => p.localPosition.y).OrderBy(y => y).ToArray();
        // Sorting the patch heights gives each neighbouring gap, and every gap must be the aspect
        // ratio times 640, within 1.
        Assert.All(patchHeights.Skip(1).Zip(patchHeights, (high, low) => high - low), gap => Assert.Equal(Utility.DeviceAspectRatio() * 640, gap, 1f));
        Assert.True(TestGame.RunUntil(() => TestGame.Text("currentGemValueText") == "+10", 5));
        Assert.Equal(GameController.Instance.GetGemCollectionList().Count + "/10", TestGame.Text("gemCollectedText"));
        Assert.True(TestGame.RunUntil(() => TestGame.Text("gemCollectedText") == "10/10", 10));
        Assert.True(TestGame.RunUntil(() => TestGame.Text("bucketFullText") == "SACK FULL", 1));

        Assert.True(TestGame.RunUntil(() => TestGame.IsShown("startParentObject"), 20));
        // The round's total is read once the top is reached, and both the total text and the
        // reward amount must show it after a dollar sign.
        double earned = GamePlayController.Instance.TotalCollectedEarning;
        Assert.True(TestGame.RunUntil(() => TestGame.Text("totalEarnings") == "$" + earned, 5));
        Assert.True(TestGame.RunUntil(() => TestGame.TopView() == Views.Reward, 5));
        Assert.True(TestGame.IsShown("MainMenu"));
        Assert.Equal("$" + earned, TestGame.Text("rewardValueText"));
        Assert.True(TestGame.RunUntil(() => TestGame.Text("rewardHeaderText") != null, 2));
        // A full 10/10 sack gets one of the three-star headings, compared in upper case as they
        // are shown.
        Assert.Contains(TestGame.Text("rewardHeaderText"), TextConstants.ThreeStarsHeading.Select(h => h.ToUpper()));

        Claim();
        // With the character's collider off, the next round collects nothing and opens no reward:
        // 2 seconds after the menu returns it is still on top and cash is unchanged.
        GameRefs.Instance.playerMovementRefs.characterCollider.gameObject.SetActive(false);
        TestGame.Run("click MainMenuEventHandler.Play");
        Assert.True(TestGame.RunUntil(() => TestGame.IsShown("MainMenu"), 30));
        EngineHost.Run(2);
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.Equal(earned, PlayerData.Cash);
    }

    [Fact]
    public void RewardDialog_ClaimPaysThroughTheCoins_VideoMakesItFourTimes_SkippedLeavesClaim()
    {
        TestGame.Start();
        // With the video skipped, doubling fails: its container hides and only the single claim is
        // left, with the same amount.
        AdmobController.SkipVideo = true;
        double first = PlayRound();
        List<AudioClip> music = GameRefs.Instance.soundRefs.musicSource.played;
        int musicPlays = music.Count;
        TestGame.Run("click RewardEventHandler.DoubleReward");
        EngineHost.Run(0.5f);
        Assert.False(TestGame.IsShown("doubleRewardContainer"));
        Assert.True(TestGame.IsShown("signleClaimContainer"));
        Assert.Equal("$" + first, TestGame.Text("rewardValueText"));
        TestGame.Run("click RewardEventHandler.Claim");
        // Right after the click cash has not reached the amount, which counts up over the next
        // three seconds.
        Assert.NotEqual(first, PlayerData.Cash);
        EngineHost.Run(3);
        Assert.Equal(first, PlayerData.Cash);
        Assert.Equal(first.ToString(), TestGame.Text("cash"));
        // The menu track plays on through the claim instead of restarting.
        Assert.Equal(musicPlays, music.Count);

        AdmobController.SkipVideo = false;
        double second = PlayRound();
        TestGame.Run("click RewardEventHandler.DoubleReward");
        EngineHost.Run(0.5f);
        // A watched video makes a round's reward four times larger, so the total becomes the first
        // amount plus four times the second.
        Assert.Equal("$" + second * 4, TestGame.Text("rewardValueText"));
        Claim();
        Assert.Equal(first + second * 4, PlayerData.Cash);
    }

    [Fact]
    public void RateUs_OpensAfterTheThirdClaimedReward_LaterClosesIt()
    {
        // Each pass checks the menu is on top before playing, so the rate dialog has not opened
        // after the first or second claim.
        TestGame.Start();
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal(Views.MainMenu, TestGame.TopView());
            PlayRound();
            Claim();
        }
        Assert.Equal(Views.RateUs, TestGame.TopView());
        Assert.True(TestGame.IsShown("RateUs"));
        TestGame.Run("click RateUsEventHandler.RateUsLater");
        EngineHost.Run(1);
        Assert.Equal(Views.MainMenu, TestGame.TopView());
        Assert.False(TestGame.IsShown("RateUs"));
    }

    [Fact]
    public void Interstitial_ShowsOnClosingARewardOnceSixtySecondsOfSessionHavePassed()
    {
        TestGame.Start();
        PlayRound();
        Claim();
        // The first claim falls within the first minute, so no interstitial shows; after 60
        // seconds one does, and a claim right after it shows no second one.
        Assert.Equal(0, AdmobController.InterstitialsShown);
        TestGame.Run("wait 60");
        OpenReward(RewardType.InGameReward);
        Claim();
        Assert.Equal(1, AdmobController.InterstitialsShown);
        OpenReward(RewardType.InGameReward);
        Claim();
        Assert.Equal(1, AdmobController.InterstitialsShown);
    }

    #endregion

    #region Rules

    [Fact]
    public void Stars_FromEarningsAndGemShare_PickTheHeading()
    {
        TestGame.Start(cash: 500);
        // Marking the rating done keeps the rate dialog from opening on the third claim of this
        // loop.
        GameData.RateUsClicked();
        // gems, value of each, stars percent, heading (null: a three-star one); at 100M a perfect
        // run earns 10 gems x 10 x 0.8.
        var cases = new (int, double, int, string)[]
        {
            (5, 10, 31, TextConstants.ZeroStarsHeading),
            (6, 10, 45, TextConstants.OneStarsHeading),
            (8, 10, 80, TextConstants.TwoStarsHeading),
            (10, 10, 100, null),
            (8, 8, 64, null),
        };
        // Each expected percent equals the earnings share times the sack share: 5 × 10 = 50 of 80
        // is 62.5%, and half a sack gives 31; the 10 × 10 case earns 100 of 80 and still expects
        // 100, so the percent tops out there.
        foreach (var (gems, value, percent, heading) in cases)
        {
            Assert.Equal(percent, EndRoundWith(gems, value));
            string shown = TestGame.Text("rewardHeaderText");
            // A null heading is matched against the three-star ones, and the shown text is the
            // failure message.
            Assert.True(heading == null ? TextConstants.ThreeStarsHeading.Any(h => h.ToUpper() == shown) : heading.ToUpper() == shown, shown);
            Claim();
        }
        // Past 200M a perfect run is half a sack of the gem below, 40% of the one below that and
        // a special current gem: 25 x 5 + 10 x 4 + 60 x 5 = 465 at 300M.
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");
        // With this second depth upgrade the 500 cash has paid 100 and then 400, reaching 300M.
        TestGame.Run("click MainMenuEventHandler.UpgradeDepth");
        // 10 gems of 40 earn 400 of the perfect 465, about 86%, which gets a two-star heading.
        Assert.Equal(86, EndRoundWith(10, 40));
        Assert.Equal(TextConstants.TwoStarsHeading.ToUpper(), TestGame.Text("rewardHeaderText"));
    }

    [Fact]
    public void Hurdle_DropsTheCeilingOfThirtyPercentOfTheSack()
    {
        TestGame.Start();
        TestGame.Run("click MainMenuEventHandler.Play");
        Assert.True(TestGame.RunUntil(() => TestGame.IsShown("tutorial"), 10));
        for (int i = 0; i < 7; i++)
        {
            // Seven gems go in the sack before the hurdle; the hit drops three of them, leaving 4.
            GameController.Instance.GetGemCollectionList().Add(new CollectedGemModel { gemId = 1, gemValue = 10, gemValueMultiplier = 1 });
        }
        GamePlayController.Instance.HurdleHit();
        Assert.Equal(4, GameController.Instance.GetGemCollectionList().Count);
        Assert.Equal("4/10", TestGame.Text("gemCollectedText"));
    }

    [Fact]
    public void AwayEarningsReward_VideoDoublesIt()
    {
        TestGame.Start();
        OpenReward(RewardType.OfflineEarnings, 30);
        TestGame.Run("click RewardEventHandler.DoubleReward");
        EngineHost.Run(0.5f);
        // Away earnings of 30 are doubled to 60 by the video rather than multiplied by four like a
        // round's reward.
        Assert.Equal("$60", TestGame.Text("rewardValueText"));
        Claim();
        Assert.Equal(60, PlayerData.Cash);
    }

    [Fact]
    public void RateUs_ThirdThenNinthClaim_RateNowOpensTheStoreAndNeverAsksAgain()
    {
        TestGame.Start();
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        Console.SetError(log);
        try
        {
            // Over 27 claims the dialog opens only on claims 3 and 9: after Later on the third it
            // asks again on the ninth, and after Rate Now on the ninth it never asks again.
            for (int claim = 1; claim <= 27; claim++)
            {
                OpenReward(RewardType.InGameReward);
                Claim();
                Assert.Equal(claim == 3 || claim == 9, TestGame.TopView() == Views.RateUs);
                if (claim == 3)
                {
                    TestGame.Run("click RateUsEventHandler.RateUsLater");
                }
                else if (claim == 9)
                {
                    // No link has been opened before Rate Now, which then opens the store page.
                    Assert.DoesNotContain("OpenURL", log.ToString());
                    TestGame.Run("click RateUsEventHandler.RateUsNow");
                    Assert.Contains("OpenURL: " + SupportController.StorePageUrl, log.ToString());
                }
                EngineHost.Run(1);
                Assert.Equal(Views.MainMenu, TestGame.TopView());
            }
        }
        finally
        {
            Console.SetError(error);
        }
    }

    [Fact]
    public void Interstitial_NotWhenTheRateDialogJustOpened_NorWithNoAds()
    {
        TestGame.Start();
        for (int claim = 1; claim <= 3; claim++)
        {
            // The first two claims fall within the first minute; waiting 60 seconds makes the
            // third eligible for an interstitial, yet the rate dialog opens instead and none
            // shows.
            TestGame.Run(claim == 3 ? "wait 60" : "wait 0");
            OpenReward(RewardType.InGameReward);
            Claim();
        }
        Assert.Equal(Views.RateUs, TestGame.TopView());
        Assert.Equal(0, AdmobController.InterstitialsShown);
        TestGame.Run("click RateUsEventHandler.RateUsLater");
        OpenReward(RewardType.InGameReward);
        Claim();
        Assert.Equal(1, AdmobController.InterstitialsShown);

        // After no ads is bought, even a claim 60 seconds later shows no interstitial.
        GameData.NoAdsPurchased();
        TestGame.Run("wait 60");
        OpenReward(RewardType.InGameReward);
        Claim();
        Assert.Equal(1, AdmobController.InterstitialsShown);
    }

    #endregion

    #region Steps

    /// <summary>
    /// Plays a round from the main menu to its reward dialog and returns the amount shown.
    /// </summary>
    private static double PlayRound()
    {
        TestGame.Run("click MainMenuEventHandler.Play");
        // Later rounds skip the tutorial, so the wait ends when either the tutorial shows or the
        // character's collider is enabled.
        Assert.True(TestGame.RunUntil(() => TestGame.IsShown("tutorial") || GameRefs.Instance.playerMovementRefs.characterCollider.enabled, 15));
        if (TestGame.IsShown("tutorial"))
        {
            TestGame.Run("click GamePlayEventHandler.TutorialComplete");
        }
        Assert.True(TestGame.RunUntil(() => TestGame.TopView() == Views.Reward, 30));
        return double.Parse(TestGame.Text("rewardValueText").Substring(1));
    }

    /// <summary>
    /// Ends a round at the top (the path's signal) with these gems in the sack; returns the stars
    /// percent once the reward dialog shows its heading.
    /// </summary>
    private static int EndRoundWith(int gems, double value)
    {
        for (int i = 0; i < gems; i++)
        {
            GameController.Instance.GetGemCollectionList().Add(new CollectedGemModel { gemId = 1, gemValue = value, gemValueMultiplier = 1 });
        }
        // Firing this event ends the round at the top with the gems added above.
        EventManager.DoFireInitialPatchAssignedEvent();
        Assert.True(TestGame.RunUntil(() => TestGame.Text("rewardHeaderText") != null, 10));
        // The percent is read only after the heading appears.
        return GamePlayController.Instance.StarsPrecentage;
    }

    /// <summary>
    /// Opens the reward dialog as the round's end and the away earnings do.
    /// </summary>
    private static void OpenReward(RewardType type, double amount = 10)
    {
        RewardModel model = new RewardModel { type = type, rewardAmount = amount, rewardHeading = "", rewardDesc = "" };
        EventManager.DoFireOpenViewEvent(Views.Reward, model);
        // One engine step lets the dialog open before the caller clicks.
        EngineHost.Step();
    }

    private static void Claim()
    {
        TestGame.Run("click RewardEventHandler.Claim");
        EngineHost.Run(3);
    }

    #endregion
}

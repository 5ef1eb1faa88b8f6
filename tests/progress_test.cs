/*
 * Checks what outlasts one play through button clicks on the canvas. This covers stage clears,
 * saved stage and settings, stage selection, the rate popup and interstitials, skins, the no-ads
 * purchase, restoring purchases and game-service sign-in.
 */
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class progress_test : game
{
    /// <summary>
    /// Plays the given stage and calls gm.clear directly instead of waiting for a ball to reach the
    /// goal, then presses next.
    /// </summary>
    void clearFrom(int stage)
    {
        run("type main/input " + stage, "click main/bt_setStage", "frames 3", "tap 300 300");
        gm.clear();
        run("click clear/bt_next", "frames 3");
    }

    [Fact]
    public void a_ball_in_the_goal_clears_the_stage_and_saves_the_next()
    {
        // The press at 360, 600 stays held while until steps frames, up to 3000, toward the clear
        // state.
        run("frames 2", "click main/bt_leaderboard", "tap 300 300", "press 360 600");
        until(() => gm.st_game == GameManager.en_game.clear);
        Assert.True(open("clear"));
        int balls = Ball.ar_instance.Count;
        Assert.True(balls > 0);
        // The score added is the number of balls left at clear, and the saved stage moves to 2.
        Assert.Equal(balls, gm.totalScore);
        Assert.Equal(2, gm.savedStage);
        string output = log.ToString();
        Assert.Contains("[analytics] first time stage_1", output);
        Assert.Contains("[game services] clear score 0", output);
        Assert.Contains("[game services] score score " + balls, output);
        Assert.All(Ball.ar_instance, b => Assert.False(b.rigid.useGravity));
        run("frames 5");
        // Five frames in, the shown score and ball count are still counting and stay below the
        // final ball count.
        Assert.InRange(int.Parse(find<Text>("clear/tx_score").text), 1, balls - 1);
        Assert.InRange(int.Parse(find<Text>("clear/tx_balls").text), 0, balls - 1);
        Assert.DoesNotContain("Error", log.ToString());
        run("click clear/bt_next", "frames 3");
        // The cast to object makes this a reference comparison, so it picks the stage's goal box
        // rather than the prefab. After next, that box's velocity must be zero.
        Assert.Equal(Vector3.zero, Engine.objects.Single(o => o.name == "goalBox" && (object)o.transform != map.instance.pre_goalBox).GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void next_stage_opens_the_following_stage_with_an_interstitial_or_the_rate_popup()
    {
        run("frames 50");
        // Clearing stage 1 shows an interstitial. After 100 frames, the new stage has 100 balls
        // resting between heights 0.7 and 2.
        clearFrom(1);
        Assert.Equal(2, gm.bestStage);
        Assert.True(open("main"));
        Assert.Contains("[ads] interstitial shown", log.ToString());
        Assert.Single(GameManager.ar_gameTypeMat);
        run("frames 100");
        Assert.Equal(100, Ball.ar_instance.Count);
        Assert.All(Ball.ar_instance, b => Assert.InRange(b.transform.position.y, 0.7f, 2f));
        log.GetStringBuilder().Clear();
        // Clearing stage 10 opens the rate popup in place of the interstitial.
        clearFrom(10);
        Assert.Equal(11, gm.bestStage);
        Assert.True(open("pop_rate"));
        Assert.DoesNotContain("interstitial", log.ToString());
    }

    [Fact]
    public void the_rate_button_stops_further_rate_popups()
    {
        run("frames 50");
        clearFrom(10);
        // Rate closes the popup, and clearing stage 20 then shows an interstitial instead of the
        // popup.
        run("click pop_rate/bt_rate");
        Assert.False(open("pop_rate"));
        log.GetStringBuilder().Clear();
        clearFrom(20);
        Assert.Equal(21, gm.bestStage);
        Assert.False(open("pop_rate"));
        Assert.Contains("[ads] interstitial shown", log.ToString());
    }

    [Fact]
    public void stage_select_steps_types_and_resets_all()
    {
        // Starting from stage 1, next twice and previous once give 2. Text that isn't a number
        // leaves the stage as it is, and 0 comes out as stage 1.
        run("frames 2", "click main/bt_next", "click main/bt_next", "click main/bt_prev");
        Assert.Equal(2, gm.bestStage);
        run("type main/input abc", "click main/bt_setStage");
        Assert.Equal(2, gm.bestStage);
        run("type main/input 0", "click main/bt_setStage");
        Assert.Equal(1, gm.bestStage);
        run("type main/input 7", "click main/bt_setStage", "frames 3");
        Assert.Equal(7, gm.bestStage);
        Assert.Equal(121.5f, map.instance.goal, 3);
        gm.totalScore = 40;
        // Reset all brings back stage 1, score 0, the stage-1 goal of 66 and 100 balls.
        run("click main/bt_resetAll", "frames 3");
        Assert.Equal(1, gm.bestStage);
        Assert.Equal(0, gm.totalScore);
        Assert.Equal(66f, map.instance.goal);
        Assert.Equal(100, Ball.ar_instance.Count);
    }

    [Fact]
    public void saved_progress_lasts_to_the_next_run()
    {
        run("frames 2", "type main/input 4", "click main/bt_setStage", "click main/bt_vib", "click main/bt_lang", "click main/lang/bt_3", "frames 2");
        // restart keeps the same prefs path, so the stage, vibration and language set before it
        // are read back from that file.
        restart();
        run("frames 2");
        Assert.Equal(4, gm.bestStage);
        Assert.False(bt_vib.option_vib);
        Assert.Equal(3, localStr.languageNum);
        Assert.Equal("Niveau 4", find<Text>("main/tx_stage").text);
    }

    [Fact]
    public void choosing_a_skin_gives_the_balls_its_mesh_and_restarts_the_stage()
    {
        run("frames 2", "click main/bt_skin", "click main/skin/skin2", "frames 3");
        Assert.False(open("main/skin"));
        Assert.Equal(100, Ball.ar_instance.Count);
        Assert.All(Ball.ar_instance, b => Assert.Same(skin_manager.instance.ar_skinMesh[2], b.meshFilter.mesh));
    }

    [Fact]
    public void no_ads_is_refused_unpaid_and_once_approved_turns_the_ads_off()
    {
        // With approvePurchases at its starting value, the store refuses payment and the no-ads
        // panel stays open.
        run("frames 2", "click main/bt_noAds", "click main/noAds/bt_purchase");
        Assert.Contains("[store] purchase of ads not paid", log.ToString());
        Assert.True(ads_manager.instance.bl_ads);
        Assert.True(open("main/noAds"));
        run("click main/bt_lang", "click main/lang/bt_1", "frames 2", "click main/bt_noAds");
        Assert.Equal("1.99 USD", find<Text>("main/noAds/tx_price").text);
        InAppPurchasing.approvePurchases = true;
        run("click main/noAds/bt_purchase");
        Assert.False(ads_manager.instance.bl_ads);
        string output = log.ToString();
        Assert.Contains("[ads] banner hidden", output);
        // Exactly one analytics purchase line is expected, so the purchase is logged once.
        Assert.Single(output.Split('\n'), l => l.StartsWith("[analytics] purchase ads (remove_ads) 1.99 USD x1"));
        Assert.False(open("main/bt_noAds"));
        Assert.False(open("main/noAds"));
        Assert.Equal("Purchased", find<Text>("main/noAds/tx_price").text);
        play();
        until(() => gm.st_play == GameManager.en_play.over);
        // With ads off, revive skips the rewarded ad and goes straight back to play.
        run("click game/over/bt_revive");
        Assert.DoesNotContain("rewarded", log.ToString());
        Assert.Equal(GameManager.en_play.play, gm.st_play);
    }

    [Fact]
    public void restore_purchases_shows_its_result_in_an_alert()
    {
        // Restore reports success once, even after two language switches; with the network off it
        // fails.
        run("frames 2", "click main/bt_lang", "click main/lang/bt_3", "frames 2", "click main/bt_lang", "click main/lang/bt_1", "frames 2", "click main/bt_restore");
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("[alert] Success: Restore Success"));
        run("net off", "click main/bt_restore");
        Assert.Contains("[alert] Fail: Restore Fail", log.ToString());
    }

    [Fact]
    public void leaderboards_and_achievements_sign_in_first_or_show_the_network_error()
    {
        // With the network off, the leaderboard button fails sign-in and shows the network
        // message; back online, achievements sign in first.
        run("frames 2", "net off", "click main/bt_leaderboard");
        Assert.True(open("message/pop"));
        Assert.Equal("Please check your network connection.", find<Text>("message/pop/tx").text);
        Assert.Contains("[game services] not signed in", log.ToString());
        run("click message/pop/bt0", "net on", "click main/bt_achievement");
        Assert.Contains("[game services] signed in", log.ToString());
        Assert.Contains("[game services] achievements shown", log.ToString());
        run("click main/bt_leaderboard");
        Assert.Contains("[game services] leaderboards shown", log.ToString());
    }
}

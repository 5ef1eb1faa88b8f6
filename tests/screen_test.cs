/*
 * Checks screen-level behaviour by scripting input through `run` and observing its effect through
 * panel visibility from `open`, UI components from `find`, lines written to the shared log by the
 * ads, haptic and analytics code, and static state such as `Time.timeScale`, `CameraRig.instance`
 * and `Ball.ar_instance`. Several tests walk one scene through a sequence of states, so each
 * assertion depends on the commands before it. Network state is toggled with "net off" and "net
 * on" and screen size with "screen", letting one test cover states a single device would show only
 * rarely. Pooled effects are spawned directly through `Pooly` and `PopEffects`, then followed over
 * frames to see them move and return to the pool.
 */
using System.Linq;
using Ez.Pooly;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class screen_test : game
{
    /// <summary>
    /// Reads the camera rig's z each time, so it tracks how far play has advanced.
    /// </summary>
    static float cameraZ { get { return CameraRig.instance.transform.position.z; } }

    [Fact]
    public void pause_freezes_play_and_dragging_until_unpause()
    {
        play();
        run("click game/bt_pause");
        // Pausing sets timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(open("game/paused"));
        // A drag while paused moves neither the camera nor the pointer.
        float z = cameraZ, x = pointer.tr.position.x;
        run("press 300 300", "drag 200 0 4", "release");
        Assert.Equal(z, cameraZ);
        Assert.Equal(x, pointer.tr.position.x);
        run("click game/paused/bt_resume", "frames 10");
        Assert.Equal(1f, Time.timeScale);
        // After resuming, ten frames are enough for the camera to advance.
        Assert.True(cameraZ > z);
        // Going to the background pauses, and coming back stays paused until resume is clicked.
        run("background");
        Assert.Equal(0f, Time.timeScale);
        run("foreground");
        Assert.Equal(0f, Time.timeScale);
        run("click game/paused/bt_resume");
        until(() => gm.st_play == GameManager.en_play.over);
        // Once play is over, the pause button leaves timeScale at 1.
        run("click game/bt_pause");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void the_vibration_button_switches_haptics_which_come_at_most_every_tenth_second()
    {
        // The first click turns vibration off, and no haptic line is logged.
        run("frames 2", "click main/bt_vib");
        Assert.False(bt_vib.option_vib);
        Assert.Equal("off", find<Image>("main/bt_vib").sprite.name);
        Assert.DoesNotContain("[haptic]", log.ToString());
        run("click main/bt_vib");
        Assert.Equal("on", find<Image>("main/bt_vib").sprite.name);
        // The only haptic line is Success, logged when vibration was switched back on; the
        // MediumImpact requested right after it is dropped by the tenth-second limit.
        PopEffects.Vibrate(HapticTypes.MediumImpact);
        Assert.Equal(new[] { "[haptic] Success" }, log.ToString().Split('\n').Where(l => l.StartsWith("[haptic]")).Select(l => l.Trim()));
        // Five frames later the same request is logged.
        run("frames 5");
        PopEffects.Vibrate(HapticTypes.MediumImpact);
        Assert.Contains("[haptic] MediumImpact", log.ToString());
        // The sound button sprite follows option_sound on the next frame.
        sound_manager.option_sound = false;
        run("frames 1");
        Assert.Equal("off", find<Image>("main/bt_sound").sprite.name);
    }

    [Fact]
    public void choosing_a_language_reloads_the_scene_with_its_strings_and_font()
    {
        run("frames 2");
        // After the reload the old ball compares equal to null, as Unity does for destroyed
        // objects, and 100 new balls exist, showing the scene was rebuilt.
        Ball old = Ball.ar_instance[0];
        run("click main/bt_lang", "click main/lang/bt_2", "frames 2");
        // The choice is saved under the "lang" key as 2.
        Assert.Equal(2, PlayerPrefs.GetInt("lang", -1));
        Assert.True(old == null);
        Assert.Equal(100, Ball.ar_instance.Count);
        Assert.Equal("Nivel 1", find<Text>("main/tx_stage").text);
        Assert.Equal("Toca para jugar", find<Text>("main/tx_play").text);
        Assert.Same(localStr.instance.font_global, find<Text>("main/tx_play").font);
        Assert.Equal("Español", find<Text>("main/bt_lang/tx").text);
    }

    [Fact]
    public void the_revive_button_shows_the_network_and_ad_state()
    {
        play();
        until(() => gm.st_play == GameManager.en_play.over);
        // With the network off the revive button shows its wifi state; clicking logs that no ad
        // was ready, and play stays over with no balls.
        run("net off", "frames 1");
        Assert.True(open("game/over/bt_revive/wifi"));
        Assert.False(open("game/over/bt_revive/normal"));
        run("click game/over/bt_revive");
        Assert.Contains("[ads] no rewarded ad was ready", log.ToString());
        Assert.Equal(GameManager.en_play.over, gm.st_play);
        Assert.Empty(Ball.ar_instance);
        // With the network back it shows loading, then normal once 50 frames pass.
        run("net on", "frames 1");
        Assert.True(open("game/over/bt_revive/loading"));
        Assert.False(open("game/over/bt_revive/wifi"));
        run("frames 50");
        Assert.True(open("game/over/bt_revive/normal"));
        Assert.False(open("game/over/bt_revive/loading"));
        // With bl_ads false, losing the network no longer switches the button to wifi.
        ads_manager.instance.bl_ads = false;
        run("net off", "frames 1");
        Assert.True(open("game/over/bt_revive/normal"));
    }

    [Fact]
    public void the_back_key_closes_the_top_layer_or_opens_the_quit_dialog()
    {
        // Escape closes the open no-ads panel without also opening the quit dialog.
        run("frames 2", "click main/bt_noAds", "key escape");
        Assert.False(open("main/noAds"));
        Assert.False(open("quit"));
        // With nothing open, escape opens the quit dialog.
        run("key escape");
        Assert.True(open("quit"));
        // With the network off the leaderboard button opens a message popup; escape then closes
        // only the no-ads panel above it, leaving the popup open.
        run("click quit/bt_no", "net off", "click main/bt_leaderboard", "click main/bt_noAds", "key escape");
        Assert.False(open("main/noAds"));
        Assert.True(open("message/pop"));
        // Escape closes the popup, a tap starts play, then escape pauses and the next one resumes.
        run("key escape", "net on", "tap 300 300", "key escape");
        Assert.Equal(0f, Time.timeScale);
        run("key escape");
        Assert.Equal(1f, Time.timeScale);
        // On the clear screen escape moves on, raising bestStage to 2 and returning to main.
        gm.clear();
        run("key escape", "frames 3");
        Assert.Equal(2, gm.bestStage);
        Assert.True(open("main"));
        run("key escape", "click quit/bt_yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void the_message_popup_tells_its_listener_which_button_was_pressed()
    {
        run("frames 2");
        int pressed = -1;
        pop_message.instance.open("hello");
        // The listener is added after open; pressing bt0 reports 0.
        pop_message.OnButton += n => pressed = n;
        // A single-message popup labels bt0 "OK" and hides bt1.
        Assert.Equal("OK", find<Text>("message/pop/bt0/tx").text);
        Assert.False(open("message/pop/bt1"));
        run("click message/pop/bt0");
        Assert.False(open("message/pop"));
        Assert.Equal(0, pressed);
        pop_message.instance.open("sure?", "yes", "no");
        // Pressing bt1 on a two-button popup reports 1.
        pop_message.OnButton += n => pressed = n;
        run("click message/pop/bt1");
        Assert.Equal(1, pressed);
    }

    [Fact]
    public void a_narrow_screen_widens_the_view_and_fits_the_safe_area()
    {
        Camera cam = CameraRig.instance.innerCam.GetComponent<Camera>();
        run("frames 2", "screen 1080 2340");
        // A 1080 by 2340 screen widens the 60-degree view by 1.175, to 70.5.
        Assert.Equal(60f * 1.175f, cam.fieldOfView, 3);
        // The third number is the safe-area height: the viewport height becomes 2200/2340, about
        // 0.940, and y centres it at about 0.030.
        run("screen 1080 2340 2200");
        Assert.Equal((1f - 2200f / 2340f) * 0.5f, cam.rect.y, 4);
        Assert.Equal(2200f / 2340f, cam.rect.height, 4);
        // A 1200 by 1920 screen keeps the 60-degree view.
        run("screen 1200 1920");
        Assert.Equal(60f, cam.fieldOfView);
    }

    [Fact]
    public void ios_only_objects_go_and_android_only_ones_stay()
    {
        run("frames 2");
        // The gameCenter object is removed, while escape still opens the quit dialog.
        Assert.Null(host.canvas.Find("main/gameCenter"));
        run("key escape", "frames 1");
        Assert.True(open("quit"));
    }

    [Fact]
    public void effects_take_their_colour_go_back_to_the_pool_and_move()
    {
        run("frames 2");
        Assert.True(open("main"));
        Assert.False(open("game"));
        find<Panel>("main").isShow = true;
        Assert.True(open("main"));
        // Ball shadows use the game manager's shadow light.
        Assert.Same(gm.lightForShadow, Ball.ar_instance[0].transform.Find("shadow").GetComponent<FS_ShadowSimple>().lightSource);
        for (int i = 0; i < 10; i++)
            PopEffects.SpawnPop(new Vector3(0, 0.55f, 5), 0);
        GameObject[] pops = Engine.objects.Where(o => o.name.StartsWith("ef_pop") && o.activeSelf).ToArray();
        Assert.InRange(pops.Length, 1, 6);
        // Pops take the colour of the first stage material.
        Assert.All(pops, o => Assert.Equal(GameManager.ar_gameTypeMat[0].color, o.GetComponent<ParticleSystem>().startColor));
        Transform plus = Pooly.Spawn(map.instance.pre_gene.GetComponent<GeneBlock>().ef_plus, Vector3.zero, Quaternion.identity);
        Transform goal = Pooly.Spawn(map.instance.pre_goalBox, new Vector3(0, 1, 30), Quaternion.identity);
        // A flash raises the overlay alpha from 0 to 1.
        Assert.Equal(0f, ui_flash.instance.img.color.a);
        ui_flash.instance.flash();
        Assert.Equal(1f, ui_flash.instance.img.color.a);
        // After twenty frames of play the plus effect has risen, the goal skin has turned, the
        // flash alpha is below 0, and the shadow light sits at the camera position.
        run("tap 300 300", "frames 20");
        Assert.True(plus.position.y > 0.3f);
        Assert.True(goal.Find("skin").eulerAngles.y > 0);
        Assert.True(ui_flash.instance.img.color.a < 0);
        Assert.Equal(CameraRig.instance.transform.position, gm.lightForShadow.transform.position);
        // Forty frames later the pops and the plus effect are inactive, back in the pool.
        run("frames 40");
        Assert.DoesNotContain(pops, o => o.activeSelf);
        Assert.False(plus.gameObject.activeSelf);
    }
}

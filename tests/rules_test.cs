/*
 * Drives the game through the base class's scripted `run` commands and checks per-stage rules by
 * reading the static singletons `map.instance`, `GameManager`, `gm` and `localStr` after each
 * step. Most tests first run two frames so the scene exists, then use `stage` to jump to a stage
 * before asserting. Stage rules and analytics events are checked in a loop over several stages
 * within one test. Ball removal, state changes and language choice are checked by their effect on
 * later frames or calls.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class rules_test : game
{
    /// <summary>
    /// Types the stage number into the main input, presses the set-stage button, then lets three
    /// frames pass before the caller reads state.
    /// </summary>
    void stage(int n)
    {
        run("type main/input " + n, "click main/bt_setStage", "frames 3");
    }

    static int trapsNearCamera()
    {
        // Only the z distance to the camera rig is compared, so a trap anywhere sideways still
        // counts if it lies within 12 units ahead or behind.
        return Engine.objects.Count(o => (o.name == "fallTrap" || o.name == "rollTrap") && o.activeSelf && System.Math.Abs(o.transform.position.z - CameraRig.instance.transform.position.z) < 12);
    }

    [Fact]
    public void each_stage_sets_its_goal_speed_trap_gap_and_gate_hp()
    {
        run("frames 2");
        // Before any stage is chosen, trapPointZ holds a value above 999.
        Assert.True(map.instance.trapPointZ > 999);
        // Each tuple is (stage, goal, camSpeed, trapGap, checkPointHp); an hp of -1 skips the gate
        // check through the `hp > 0` guard below.
        var table = new[] { (2, 112.75f, 1f, 8f, -1), (5, 118f, 1f, 8f, 10), (6, 119.75f, 1f, 20f, -1), (7, 121.5f, 1f, 20f, 14), (8, 123.25f, 1.2f, 15f, 7), (9, 185.0667f, 1.5f, 25f, 19), (10, 150.9f, 1f, 15f, 16), (100, 207.6f, 1f, 15f, 20) };
        foreach ((int n, float goal, float speed, float gap, int hp) in table)
        {
            stage(n);
            // Goal is compared to two decimal places, so 185.0667 matches any value that rounds to
            // 185.07.
            Assert.Equal(goal, map.instance.goal, 2);
            Assert.Equal(speed, map.instance.camSpeed);
            Assert.Equal(gap, map.instance.trapGap);
            if (hp > 0)
                Assert.Equal(hp, map.instance.checkPointHp);
        }
    }

    [Fact]
    public void gates_come_from_stage_five_on_with_hp_near_the_stage_base()
    {
        run("frames 2");
        foreach (int n in new[] { 1, 7 })
        {
            stage(n);
            for (int i = 0; i < 30; i++)
                map.instance.makeMap();
            checkPoint[] gates = GameObject.FindGameObjectsWithTag("checkPoint").Select(o => o.GetComponent<checkPoint>()).ToArray();
            if (n == 1)
                Assert.Empty(gates);
            else
            {
                Assert.NotEmpty(gates);
                // On stage 7 every gate has between 10 and 18 hp and lies more than 25 units
                // before the goal.
                Assert.All(gates, g => Assert.InRange(g.hp, 10, 18));
                Assert.All(gates, g => Assert.True(g.transform.position.z < map.instance.goal - 25));
            }
        }
    }

    [Fact]
    public void a_stage_has_one_colour_on_stages_one_and_two_three_on_every_tenth_and_two_otherwise()
    {
        run("frames 2");
        foreach ((int n, int colours) in new[] { (1, 1), (2, 1), (3, 2), (10, 3), (11, 2), (20, 3) })
        {
            stage(n);
            // Distinct count equal to the plain count means the list holds no repeated material.
            Assert.Equal(colours, GameManager.ar_gameTypeMat.Distinct().Count());
            Assert.Equal(colours, GameManager.ar_gameTypeMat.Count);
        }
    }

    [Fact]
    public void trap_points_come_once_every_trap_gap_and_never_near_the_goal()
    {
        run("frames 2");
        stage(2);
        run("tap 300 300");
        map m = map.instance;
        for (int i = 0; i < 5; i++)
        {
            // Each setNextTrapPoint picks a trap point at least 2 units inside both ends of the
            // window from start to start plus trapGap, then moves the window forward by exactly
            // trapGap; at stage 2 with gap 8, a start of 0 gives a point between 2 and 6 and a
            // next start of 8.
            float start = m.trapMakePointZ;
            m.setNextTrapPoint();
            Assert.InRange(m.trapPointZ, start + 2, start + m.trapGap - 2);
            Assert.Equal(start + m.trapGap, m.trapMakePointZ);
        }
        // With the camera 7.9 units before the goal and trapPointZ reset, a frame makes no trap
        // and leaves trapPointZ at 0.
        CameraRig.instance.transform.position = new Vector3(0, 1, m.goal - 7.9f);
        m.trapPointZ = 0;
        run("frames 1");
        Assert.Equal(0, trapsNearCamera());
        Assert.Equal(0, m.trapPointZ);
        // Twenty units before the goal, traps appear and trapPointZ moves.
        CameraRig.instance.transform.position = new Vector3(0, 1, m.goal - 20);
        run("frames 1");
        Assert.True(trapsNearCamera() > 0);
        Assert.NotEqual(0, m.trapPointZ);
    }

    [Fact]
    public void play_is_over_on_the_fourth_fixed_step_without_balls()
    {
        play();
        // Dropping every ball to y -11 removes them all within one frame.
        foreach (Ball b in Ball.ar_instance)
            b.transform.position = new Vector3(0, -11, 5);
        run("frames 1");
        Assert.Empty(Ball.ar_instance);
        // Three frames after the last ball goes the state is still play; it turns over on the
        // fourth.
        run("frames 3");
        Assert.Equal(GameManager.en_play.play, gm.st_play);
        run("frames 1");
        Assert.Equal(GameManager.en_play.over, gm.st_play);
        Assert.True(open("game/over"));
    }

    [Fact]
    public void milestone_events_go_to_stages_one_to_fifteen_and_each_tenth_to_fifty()
    {
        run("frames 2");
        // Only 15, 20 and 50 log a first-time event: 16 and 25 are past fifteen but not multiples
        // of ten, and 60 is beyond fifty.
        foreach (int n in new[] { 15, 16, 20, 25, 50, 60 })
        {
            stage(n);
            run("tap 300 300");
            gm.clear();
            run("click clear/bt_next", "frames 3");
        }
        string[] events = log.ToString().Split('\n').Where(l => l.StartsWith("[analytics] first time")).Select(l => l.Trim()).ToArray();
        Assert.Equal(new[] { "[analytics] first time stage_15", "[analytics] first time stage_20", "[analytics] first time stage_50" }, events);
    }

    [Fact]
    public void the_language_comes_from_the_saved_choice_else_the_system_and_missing_codes_show_none()
    {
        // With no saved choice, a Korean system language gives language 0 and the global font.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        restart();
        run("frames 2");
        Assert.Equal(0, localStr.languageNum);
        Assert.Same(localStr.instance.font_global, localStr.localFont);
        Assert.Equal("스테이지 1", find<Text>("main/tx_stage").text);
        // The invariant culture falls back to language 1 with the English font.
        CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        restart();
        run("frames 2");
        Assert.Equal(1, localStr.languageNum);
        Assert.Same(localStr.instance.font_eng, localStr.localFont);
        Assert.Equal("Enjoying the game?\nPlease rate us!", localStr.getStr("rate_msg"));
        // An unknown key returns "#none".
        Assert.Equal("#none", localStr.getStr("missing"));
        // A saved "lang" value wins over the system language once checkCountryNum reads it again.
        PlayerPrefs.SetInt("lang", 8);
        localStr.checkCountryNum();
        Assert.Equal(8, localStr.languageNum);
        Assert.Equal("Нажмите, чтобы играть", localStr.getStr("tap_to_play"));
    }
}

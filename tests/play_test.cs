/*
 * Drives single stages frame by frame, spawning blocks, gates and traps from the pools beside the
 * balls, then checking counts, active flags and positions. With timeScale at 1, each frame is 0.02
 * s.
 */
using System.Linq;
using Ez.Pooly;
using UnityEngine;
using Xunit;

public class play_test : game
{
    static float cameraZ { get { return CameraRig.instance.transform.position.z; } }

    /// <summary>
    /// Spawns a pooled block 0.6 above the ball so they meet within the next frames, then sets its
    /// colour by message; -1 is the rainbow type.
    /// </summary>
    static Transform block(Transform prefab, Ball near, int type)
    {
        Transform t = Pooly.Spawn(prefab, near.transform.position + new Vector3(0, 0.6f, 0), Quaternion.identity);
        t.SendMessage("setType", type);
        return t;
    }

    [Fact]
    public void a_tap_on_the_play_area_starts_play_and_the_camera_runs()
    {
        run("frames 2", "click main/bt_leaderboard");
        Assert.Equal(GameManager.en_game.main, gm.st_game);
        run("tap 300 300");
        Assert.Equal(GameManager.en_game.game, gm.st_game);
        Assert.True(open("game"));
        Assert.False(open("main"));
        float z = cameraZ;
        run("frames 50");
        // 50 frames of 0.02 s make one second, so the camera runs 2.4 units per second.
        Assert.Equal(z + 2.4f, cameraZ, 3);
        Assert.True(map.instance.make_z >= cameraZ + 15);
        Assert.Equal(cameraZ / map.instance.goal, find<RectTransform>("game/stageBar/bar").localScale.x, 4);
    }

    [Fact]
    public void dragging_moves_the_pointer_within_its_limits_and_pulls_the_balls()
    {
        play();
        // A 100-pixel drag moves the pointer 2 units. Larger drags stop at x 4.3 and at z limits 8
        // ahead of and 7 behind the camera. At the rear limit, x is pulled in to 3.1.
        run("press 300 300", "drag 100 0 5");
        Assert.Equal(2f, pointer.tr.position.x, 3);
        run("drag 1000 0 1");
        Assert.Equal(4.3f, pointer.tr.position.x, 3);
        run("drag 0 1000 1");
        Assert.Equal(cameraZ + 8, pointer.tr.position.z, 3);
        Assert.Equal(4.3f, pointer.tr.position.x, 3);
        run("drag 0 -2000 1");
        Assert.Equal(cameraZ - 7, pointer.tr.position.z, 3);
        Assert.Equal(3.1f, pointer.tr.position.x, 3);
        run("drag 0 600 1");
        run("frames 100");
        Assert.True(Ball.ar_instance.Average(b => b.transform.position.x) > 1.5f);
    }

    [Fact]
    public void a_ball_pops_blocks_of_its_colour_and_a_rainbow_block_moves_the_shared_colour()
    {
        run("frames 2", "type main/input 3", "click main/bt_setStage", "frames 30");
        Ball ball = Ball.ar_instance[0];
        Transform other = block(map.instance.pre_box, ball, 1);
        run("frames 2");
        Assert.True(other.gameObject.activeSelf);
        Assert.Equal(100, Ball.ar_instance.Count);
        Pooly.Despawn(other);
        Transform same = block(map.instance.pre_box, ball, 0);
        run("frames 2");
        Assert.False(same.gameObject.activeSelf);
        // Popping a block of the ball's own colour adds one ball, so 100 becomes 101.
        Assert.Equal(101, Ball.ar_instance.Count);
        block(map.instance.pre_box, ball, -1);
        run("frames 2");
        // Each rainbow block moves the shared colour on: 0 goes to 1, and the second rainbow
        // brings it back to 0.
        Assert.Equal(1, Ball.allType);
        Assert.All(Ball.ar_instance, b => Assert.Equal(1, b.type));
        block(map.instance.pre_box, ball, -1);
        run("frames 2");
        Assert.Equal(0, Ball.allType);
    }

    [Fact]
    public void a_gene_block_of_the_ball_colour_adds_twenty_balls()
    {
        // A gene block adds twenty balls whether it matches the colour or is a rainbow: 100, then
        // 120, then 140.
        run("frames 30");
        Transform gene = block(map.instance.pre_gene, Ball.ar_instance[0], 0);
        run("frames 2");
        Assert.False(gene.gameObject.activeSelf);
        Assert.Equal(120, Ball.ar_instance.Count);
        Assert.Contains(Engine.objects, o => o.name == "ef_plus" && o.activeSelf && o.GetComponent<TextMesh>().text == "+20");
        Transform rainbow = block(map.instance.pre_gene, Ball.ar_instance[0], -1);
        run("frames 2");
        Assert.False(rainbow.gameObject.activeSelf);
        Assert.Equal(140, Ball.ar_instance.Count);
    }

    [Fact]
    public void each_ball_hitting_a_gate_uses_one_hp_and_the_gate_goes_at_zero()
    {
        run("frames 30");
        Transform gate = Pooly.Spawn(map.instance.pre_checkPoint, new Vector3(0, 1, 5), Quaternion.identity);
        gate.SendMessage("setHp", 3);
        // Three balls meet the 3-hp gate at z 5 in one frame. Each spends one hp and is itself
        // removed, so 100 balls leave 97.
        run("frames 1");
        Assert.False(gate.gameObject.activeSelf);
        Assert.Equal(97, Ball.ar_instance.Count);
        checkPoint strong = Pooly.Spawn(map.instance.pre_checkPoint, new Vector3(0, 1, 4), Quaternion.identity).GetComponent<checkPoint>();
        strong.setHp(500);
        run("frames 2");
        // The 500-hp gate loses exactly one hp per ball lost since, and its label shows that hp.
        Assert.Equal(500 - (97 - Ball.ar_instance.Count), strong.hp);
        Assert.True(strong.hp < 500);
        Assert.Equal(strong.hp.ToString(), strong.label.text);
    }

    [Fact]
    public void a_fall_trap_grows_then_crushes_and_a_roll_trap_pops_what_it_touches()
    {
        run("frames 30");
        Ball target = Ball.ar_instance[0];
        Vector3 at = target.transform.position;
        // The fall trap starts 5 up and 1.6 behind ball 0. After 75 frames it is kinematic and
        // under full scale, and within 60 more frames it crushes the ball.
        Transform trap = Pooly.Spawn(map.instance.pre_fallTrap, new Vector3(at.x, 5, at.z - 1.6f), Quaternion.identity);
        run("frames 75");
        Assert.True(trap.GetComponent<Rigidbody>().isKinematic);
        Assert.True(trap.localScale.x < 1);
        Assert.True(target.gameObject.activeSelf);
        run("frames 60");
        Assert.False(target.gameObject.activeSelf);
        Assert.True(trap.position.y < 1.1f);
        // A ball dropped onto the landed trap stays active, so a resting trap no longer crushes.
        Transform landing = Pooly.Spawn(gm.pre_ball, trap.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
        landing.SendMessage("setType", 0);
        run("frames 30");
        Assert.True(landing.gameObject.activeSelf);
        Ball rolled = Ball.ar_instance[5];
        // The roll trap pops the ball it spawns on at once, then rolls toward lower z with a
        // negative x spin of 0.6 to 2.
        Transform roll = Pooly.Spawn(map.instance.pre_rollTrap, rolled.transform.position, Quaternion.identity);
        run("frames 1");
        Assert.False(rolled.gameObject.activeSelf);
        float z = roll.position.z;
        run("frames 49");
        Assert.True(roll.position.z < z - 0.5f);
        Assert.InRange(-roll.GetComponent<Rigidbody>().angularVelocity.x, 0.6f, 2f);
        // Pooly returns the same despawned instance, and one frame later its spin is near zero.
        Pooly.Despawn(roll);
        Assert.Same(roll, Pooly.Spawn(map.instance.pre_rollTrap, new Vector3(0, 1, 20), Quaternion.identity));
        run("frames 1");
        Assert.InRange(-roll.GetComponent<Rigidbody>().angularVelocity.x, 0f, 0.05f);
    }

    [Fact]
    public void with_every_ball_lost_play_is_over_and_replay_shows_after_two_seconds()
    {
        play();
        until(() => gm.st_play == GameManager.en_play.over);
        Assert.True(open("game/over/bt_revive"));
        Assert.False(open("game/over/bt_replay"));
        // 100 frames of 0.02 s are the two seconds before replay shows.
        run("frames 100");
        Assert.True(open("game/over/bt_replay"));
    }

    [Fact]
    public void revive_plays_a_rewarded_ad_then_adds_fifty_balls_and_removes_the_gates()
    {
        play();
        // Revive is clicked after 450 frames without waiting for the over state; the gate placed
        // 20 ahead must be gone afterwards.
        run("frames 450");
        Transform gate = Pooly.Spawn(map.instance.pre_checkPoint, new Vector3(0, 1, cameraZ + 20), Quaternion.identity);
        run("click game/over/bt_revive");
        Assert.Contains("[ads] rewarded ad watched to the end", log.ToString());
        Assert.InRange(Ball.ar_instance.Count, 50, 70);
        Assert.All(Ball.ar_instance, b => Assert.InRange(b.transform.position.z, cameraZ - 3, cameraZ + 3));
        Assert.False(gate.gameObject.activeSelf);
        Assert.Equal(GameManager.en_play.play, gm.st_play);
        Assert.False(open("game/over"));
        // Revive is offered once, so the next loss shows only replay.
        run("frames 400");
        Assert.Equal(GameManager.en_play.over, gm.st_play);
        Assert.False(open("game/over/bt_revive"));
        Assert.True(open("game/over/bt_replay"));
    }

    [Fact]
    public void replay_goes_back_to_the_main_screen_on_the_same_stage_with_an_interstitial()
    {
        play();
        // Replay keeps the best stage at 1 and rebuilds it: 100 balls, with the camera back at 0.
        run("frames 550", "click game/over/bt_replay", "frames 3");
        Assert.True(open("main"));
        Assert.Equal(1, gm.bestStage);
        Assert.Equal(100, Ball.ar_instance.Count);
        Assert.Equal(0f, cameraZ);
        Assert.Contains("[ads] interstitial shown", log.ToString());
    }
}

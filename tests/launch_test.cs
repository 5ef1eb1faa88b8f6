/*
 * Checks the first frames after launch: the main screen on stage 1, 100 balls sharing one
 * material, the banner, analytics and store start-up, and the no-ads price.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class launch_test : game
{
    [Fact]
    public void launch_opens_the_main_screen_with_stage_one()
    {
        // One frame is not yet enough for the analytics start-up; it appears within the next two.
        run("frames 1");
        Assert.DoesNotContain("[analytics] plug-in started", log.ToString());
        run("frames 2");
        Assert.Equal("Stage 1", find<Text>("main/tx_stage").text);
        Assert.True(open("main"));
        Assert.Equal(66f, map.instance.goal);
        Assert.Equal(100, Ball.ar_instance.Count);
        Assert.Single(GameManager.ar_gameTypeMat);
        Assert.All(Ball.ar_instance, b => Assert.Same(GameManager.ar_gameTypeMat[0], b.meshRenderer.material));
        string output = log.ToString();
        Assert.DoesNotContain("interstitial", output);
        Assert.Contains("[ads] banner shown at Bottom", output);
        Assert.Contains("[analytics] plug-in started", output);
        Assert.Contains("[store] initialized", output);
        Assert.Equal("1.99 USD", find<Text>("main/noAds/tx_price").text);
    }
}

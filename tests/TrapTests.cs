/*
 * Checks three traps by stepping time and sampling positions and angles: a spike that travels
 * along its rail, a stalactite that drops once the hero comes near, and a dart thrown in
 * Data.direction. The asserts compare samples taken at set times, so the frame counts and run
 * lengths carry the timing each trap must meet.
 */
using UnityEngine;
using Xunit;

public class TrapTests : World
{
    [Fact]
    public void TheSpikeMovesDownToLowDistaceAndBack()
    {
        // The spike's parent is the rail at y 2, so its local y runs from 0 down to LowDistace and
        // its world y is 2 plus that.
        GameObject rail = Show(Make("rail", 0, 2));
        GameObject spike = new GameObject("changCi");
        spike.transform.parent = rail.transform;
        spike.transform.localPosition = Vector3.zero;
        ChangCi changCi = spike.AddComponent<ChangCi>();
        changCi.Speed = 2;
        changCi.LowDistace = -1;
        // Each tracker starts at the opposite end of the travel, lowest at 0 and highest at -1, so
        // the asserts prove the spike reached both ends.
        float lowest = 0, highest = -1;
        // 75 frames of 1/60 second make 1.25 seconds: the first 45 frames, 0.75 seconds, catch the
        // low point and the rest the climb back to 0.
        for (int i = 0; i < 75; i++)
        {
            Engine.Frame(1f / 60);
            if (i < 45) lowest = System.Math.Min(lowest, spike.transform.localPosition.y);
            else highest = System.Math.Max(highest, spike.transform.localPosition.y);
        }
        Assert.Equal(-1, lowest, 1);
        Assert.Equal(0, highest, 1);
        Assert.Equal(2 + spike.transform.localPosition.y, spike.transform.position.y, 3);
    }

    [Fact]
    public void TheStalactiteFallsOverTheHeroStopsOnTheGroundFlashesAndGoes()
    {
        Ground(0, -2, 40);
        PlayerPlatformerController hero = Hero(5, 0);
        // The stone has the shisun tag, a trigger collider and no gravity, so it holds at y 3
        // while the hero is at x 5.
        GameObject stone = Make("shisun", 0, 3, "shisun");
        Body(stone, false).gravityScale = 0;
        Box(stone, 0.2f, 0.6f, true);
        Animated(stone, "null");
        stone.AddComponent<SpriteRenderer>();
        ShiSun shiSun = stone.AddComponent<ShiSun>();
        shiSun.y = 5;
        Show(shiSun);
        Run(1);
        Assert.Equal(3, stone.transform.position.y);

        // Moving the hero to x 0.9 starts the fall, and each of the three tenth-second drops is
        // larger than the last.
        hero.transform.position = new Vector3(0.9f, -1.49f, 0);
        Run(0.2f);
        float[] drops = new float[3];
        for (int i = 0; i < 3; i++)
        {
            float y = stone.transform.position.y;
            Run(0.1f);
            drops[i] = y - stone.transform.position.y;
        }
        Assert.True(drops[0] > 0 && drops[1] > drops[0] && drops[2] > drops[1]);
        Run(1);
        float landed = stone.transform.position.y;
        // The stone settles between -2.3 and -1.5, around the ground top of -2, and has lost its
        // shisun tag by then.
        Assert.InRange(landed, -2.3f, -1.5f);
        Assert.Equal("Untagged", stone.tag);

        // Across 150 frames, 2.5 seconds, the sprite must be off at least once while the stone
        // stays put; two more seconds remove the object.
        bool hidden = false;
        for (int i = 0; i < 150; i++)
        {
            Engine.Frame(1f / 60);
            hidden |= !stone.GetComponent<SpriteRenderer>().enabled;
        }
        Assert.True(hidden);
        Assert.Equal(landed, stone.transform.position.y);
        Run(2);
        Assert.Null(GameObject.Find("shisun"));
    }

    [Fact]
    public void TheDartFliesTheHerosWayAndSpinsUntilItStrikes()
    {
        // Direction -1 sends the dart left toward a block 1 wide and 4 high at x -3, spanning y -2
        // to 2, for it to strike.
        Data.direction = -1;
        Ground(-3, 2, 1, 4);
        GameObject body = Make("dart", 0, 0);
        Body(body, false).gravityScale = 0;
        Box(body, 0.3f, 0.1f);
        Dart dart = body.AddComponent<Dart>();
        dart.force = 500;
        Show(dart);
        Run(0.1f);
        Assert.True(body.transform.position.x < -0.5f);
        // While the dart flies its angle changes from frame to frame; after 0.3 more seconds it
        // stays fixed across a tenth of a second, because the dart has struck.
        float z = body.transform.localEulerAngles.z;
        Engine.Frame(1f / 60);
        Assert.NotEqual(z, body.transform.localEulerAngles.z);

        Run(0.3f);
        z = body.transform.localEulerAngles.z;
        Run(0.1f);
        Assert.Equal(z, body.transform.localEulerAngles.z);
    }
}

/*
 * Checks the background scripts against a camera tagged MainCamera. One script places the
 * background at the camera's x and y and keeps its own z. A parallax script shifts its layers
 * against a camera move and moves a layer far ahead so that it sits next to the others. A custom
 * script writes to the console and runs a coroutine, whose finish is checked on both sides of one
 * second of run time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BackgroundTests : World
{
    static Camera MainCamera(float x, float y)
    {
        Camera camera = Make("Main Camera", x, y, "MainCamera").AddComponent<Camera>();
        return Show(camera);
    }

    [Fact]
    public void TheBackgroundSnapsToTheCamera()
    {
        MainCamera(4, 2);
        GameObject background = Make("background");
        background.transform.position = new Vector3(0, 0, 10);
        Show(background.AddComponent<BacgroundPosition>());
        Engine.Frame(1f / 60);
        Assert.Equal(new Vector3(4, 2, 10), background.transform.position);
    }

    [Fact]
    public void LayersMoveAgainstTheCameraAndTheNeighbourJumpsAhead()
    {
        Camera camera = MainCamera(0, 0);
        GameObject[] sprites = new GameObject[3];
        float[] starts = { -20, 0, 100 };
        for (int i = 0; i < 3; i++)
        {
            sprites[i] = Show(Make("layer" + i, starts[i], 0));
            sprites[i].AddComponent<SpriteRenderer>().size = new Vector2(20, 10);
        }
        BacgroundParallax parallax = Make("parallax").AddComponent<BacgroundParallax>();
        parallax.smoothing = 60;
        parallax.parallaxElements = new[] { new ParallaxElement { targets = sprites, horizontalSpeed = 0.5f, verticalSpeed = 0, times = 1 } };
        Show(parallax);
        // Two frames pass with the camera still, so the shift checked below comes only from the
        // later 0.2 step.
        Engine.Frame(1f / 60);
        Engine.Frame(1f / 60);

        camera.transform.position = new Vector3(0.2f, 0, 0);
        Engine.Frame(1f / 60);
        // Layer 1 ends 0.1 left of its start: the camera's 0.2 move to the right times
        // horizontalSpeed 0.5, in the opposite direction.
        Assert.Equal(-0.1f, sprites[1].transform.position.x, 3);
        Assert.Equal(19.8f, sprites[2].transform.position.x, 3);
    }

    [Fact]
    public void CustomScriptLogsAndItsCoroutineWaitsInGameTime()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Console.Out is shared by the whole process, so output is captured here and restored in
        // the finally block even when an assertion fails.
        Console.SetOut(log);
        try
        {
            CustomScript script = Show(Make("custom").AddComponent<CustomScript>());
            script.timeToWait = 1;
            script.MyFunction();
            Assert.Contains("Called my function", log.ToString());
            script.StartCoroutine(script.MyCoroutine());
            Assert.Contains("Called my coroutine", log.ToString());
            // 0.9 and then 0.2 more fall on both sides of timeToWait 1, so the finish message may
            // appear only after the second run.
            Run(0.9f);
            Assert.DoesNotContain("Coroutine finished", log.ToString());
            Run(0.2f);
            Assert.Contains("Coroutine finished", log.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }
}

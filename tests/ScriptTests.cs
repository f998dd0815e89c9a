/*
 * Checks scripts that need no scene, one script per test. Each test clears the world, builds one
 * GameObject with the components the script reads, steps a set number of engine frames and checks
 * position, rotation, colour, material values or stderr output. The expected numbers treat sixty
 * frames as one second.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The scripts that need no scene, each on an object that the test builds.</summary>
public class ScriptTests
{
    /// <summary>
    /// Clearing loads the empty scene first, so objects from an earlier test can be neither found
    /// nor ticked here.
    /// </summary>
    static GameObject Make() { World.Clear(); return new GameObject("Test"); }

    [Fact]
    public void InfoKeeperGivesTheSameStatsByNameAndOrder()
    {
        InfoKeeper keeper = Make().AddComponent<InfoKeeper>();
        World.Frames(1);
        string[] names = { "Base", "Saber", "Archer", "Assasin", "Mage", "ArcherTower" };
        int[] hp = { 50, 15, 6, 8, 6, 25 }, cost = { 0, 5, 8, 12, 20, 25 }, range = { 0, 1, 2, 1, 3, 3 };
        for (int i = 0; i < names.Length; i++)
        {
            InfoKeeper.ChessInfo info = keeper.GetInfo(names[i]);
            // Lookup by name and lookup by index must return the same object, so the six names are
            // listed in index order.
            Assert.Same(info, keeper.GetInfo(i));
            Assert.Equal((hp[i], cost[i], range[i]), (info.maxHP, info.cost, info.attackRange));
            Assert.Equal(i == 0 || i == 5, info.isTower);
        }
        Assert.True(keeper.GetInfo("Assasin").blinkOnBirth);
        Assert.True(keeper.GetInfo("Mage").AOE);
        Assert.Equal(2, keeper.GetInfo("Mage").attackInterval);
        // Names match case-sensitively, and indexes outside 0 to 5 give null.
        Assert.Null(keeper.GetInfo("saber"));
        Assert.Null(keeper.GetInfo(6));
        Assert.Null(keeper.GetInfo(-1));
    }

    [Fact]
    public void SaberLungeGoesRightAndBackOnceOnly()
    {
        GameObject saber = Make();
        saber.AddComponent<Rigidbody2D>();
        saber.AddComponent<TrailRenderer>();
        var script = saber.AddComponent<saber_attack_script>();
        World.Frames(1);
        script.makeattack = true;
        World.Frames(6);
        Assert.True(saber.transform.position.x > 0.3f);
        // This second request arrives mid-lunge. Sixteen frames later the unit is back at the
        // origin and stays there for twenty more, so the request started no second lunge.
        script.makeattack = true;
        World.Frames(16);
        for (int i = 0; i < 20; i++)
        {
            Assert.Equal(Vector3.zero, saber.transform.position);
            World.Frames(1);
        }
        Assert.True(saber.GetComponent<TrailRenderer>().enabled);
    }

    [Fact]
    public void ReadyToDeleteMovesUpAfterASecondThenStandsThenRepeats()
    {
        GameObject box = Make();
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<Test_ready_to_delete>();
        // At 55 frames, just short of a second, the box has not moved. By frame 115 it has risen
        // about 0.6, then it holds for 100 frames and rises again.
        World.Frames(55);
        Assert.Equal(0f, box.transform.position.y);
        World.Frames(60);
        float top = box.transform.position.y;
        Assert.InRange(top, 0.58f, 0.62f);
        World.Frames(100);
        Assert.Equal(top, box.transform.position.y);
        World.Frames(100);
        Assert.True(box.transform.position.y > top + 0.1f);
    }

    [Fact]
    public void RotateScripteTurnsNinetyDegreesASecondAboutZ()
    {
        GameObject wheel = Make();
        wheel.AddComponent<rotate_scripte>();
        World.Frames(60);
        // After 60 frames the local right axis points along +y, a quarter turn anticlockwise about
        // z.
        Vector3 right = wheel.transform.rotation * Vector3.right;
        Assert.Equal(0f, right.x, 3);
        Assert.Equal(1f, right.y, 3);
    }

    [Fact]
    public void ScrollingUVsGrowsTheSharedOffsetOnlyWhileRendered()
    {
        GameObject beam = Make();
        var material = new Material();
        var renderer = beam.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = material;
        beam.AddComponent<ScrollingUVs_Layers>().uvAnimationRate = new Vector2(2, 1);
        // At rate (2, 1), 30 frames (half a second) give offset (1, 0.5).
        World.Frames(30);
        Vector2 offset = material.GetTextureOffset("_MainTex");
        Assert.Equal(1f, offset.x, 3);
        Assert.Equal(0.5f, offset.y, 3);
        renderer.enabled = false;
        World.Frames(30);
        Assert.Equal(offset, material.GetTextureOffset("_MainTex"));
        renderer.enabled = true;
        World.Frames(1);
        // 2 × 61/60 = 2 + 2/60, so the hidden frames still count toward the offset, although the
        // material was left untouched while hidden.
        Assert.Equal(2f + 2f / 60, material.GetTextureOffset("_MainTex").x, 3);
    }

    [Fact]
    public void WheelSpinsBackwardsUpToItsCapAndTheMotionAmountFollowsClamped()
    {
        GameObject wheel = Make();
        wheel.AddComponent<Rigidbody>();
        var renderer = wheel.AddComponent<MeshRenderer>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 120;
        controller.motionVectorRenderer = renderer;
        int motion = Shader.PropertyToID("_MotionAmount");
        EngineHost.SetKey(KeyCode.UpArrow, true);
        // Ten frames at acceleration 120 give 120 × 10/60 = 20 of spin, negative about x. The
        // motion amount reads 0.2 at that speed.
        World.Frames(10);
        Assert.Equal(-20f, wheel.GetComponent<Rigidbody>().angularVelocity.x, 2);
        Assert.Equal(0.2f, renderer.material.GetFloat(motion), 3);
        World.Frames(120);
        EngineHost.SetKey(KeyCode.UpArrow, false);
        // After 130 frames the spin is held at its cap of 100, while the motion amount is clamped
        // to 0.25.
        Assert.Equal(-100f, wheel.GetComponent<Rigidbody>().angularVelocity.x, 2);
        Assert.Equal(0.25f, renderer.material.GetFloat(motion), 3);
    }

    [Fact]
    public void FlashingTextFadesOutThenBackIn()
    {
        Text text = Make().AddComponent<Text>();
        text.color = new Color(0, 0, 1, 1);
        text.gameObject.AddComponent<FlashingText>();
        // Alpha falls from 1 to 0.5 in 15 frames, is near zero by frame 29 and is back at 0.5 by
        // frame 45, while blue stays untouched.
        World.Frames(15);
        Assert.Equal(0.5f, text.color.a, 2);
        World.Frames(14);
        Assert.True(text.color.a < 0.05f);
        World.Frames(16);
        Assert.Equal(0.5f, text.color.a, 2);
        Assert.Equal(1f, text.color.b);
    }

    [Fact]
    public void BgmPlaysItsClipAfterTheWait()
    {
        var bgm = Make().AddComponent<BgmController>();
        bgm.bgm = new AudioClip { name = "theme" };
        bgm.waitTime = 1;
        // A one-second wait means no clip by frame 58, and the logged playback, at the origin with
        // volume 0.3, by frame 62.
        Assert.DoesNotContain("audio: theme", World.Errors(() => World.Frames(58)));
        Assert.Contains("audio: theme at (0, 0, 0) volume 0.3", World.Errors(() => World.Frames(4)));
    }
}

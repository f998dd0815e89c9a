/*
 * Plays the Main scene through the World helper and checks, frame by frame, how placed units move,
 * choose targets, deal damage, die and end the game. Each test starts with World.Play, puts units
 * on the 16 × 9 grid with World.Place(side, kind, x, y), where true is the cold side, then
 * advances time with World.Frames or World.Until and reads cells back as codes. A cold unit's code
 * is 100 plus its kind, so a cold kind 1 shows as 101 and a cold kind 5 as 105, and an empty cell
 * reads 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The one-second clock, fights, deaths and the end of the game, in the Main scene.</summary>
public class FightTests
{
    /// <summary>
    /// Scans the grid column by column and returns the first cell holding code as x * 10 + y, or -1
    /// if there is none; because y stays below 9, the cell splits back into x and y with / 10 and %
    /// 10, so (11, 6) gives 116.
    /// </summary>
    static int Find(int code)
    {
        for (int x = 0; x < 16; x++) for (int y = 0; y < 9; y++) if (World.Code(x, y) == code) return x * 10 + y;
        return -1;
    }

    [Fact]
    public void UnitsWalkToTheOtherSideStepAsideWhenBlockedAndTowersStay()
    {
        World.Play("Main");
        // The cold tower at (7, 6) stands straight ahead of the saber at (6, 6), so that saber
        // must leave its row, while the saber at (5, 4) has a clear path.
        World.Place(true, 5, 7, 6);
        GameObject saber = World.Place(true, 1, 6, 6);
        World.Place(true, 1, 5, 4);
        // Within one tick and two frames the free saber advances one cell, leaving (5, 4) empty,
        // and the blocked one steps aside to (6, 5) or (6, 7).
        Assert.True(World.Until(() => World.Code(6, 4) == 101, World.Tick + 2));
        Assert.Equal(0, World.Code(5, 4));
        Assert.True(World.At(6, 5) == saber || World.At(6, 7) == saber);
        Assert.Equal(105, World.Code(7, 6));
        // After another tick the free saber reaches (7, 4), and the tower still holds (7, 6) with
        // its transform unmoved.
        World.Frames(World.Tick);
        Assert.Equal(101, World.Code(7, 4));
        Assert.Equal(105, World.Code(7, 6));
        Assert.Equal(new Vector3(7, 6), World.At(7, 6).transform.position);
    }

    [Fact]
    public void UnitsAttackTheNearestEnemyInRange()
    {
        World.Play("Main");
        // near is 2 cells from the cold archer at (6, 4) and far is about 3.16 (√10) cells away;
        // only the nearer one is hit, dropping from 15 to 12, a 3-point shot.
        GameObject near = World.Place(false, 1, 8, 4), far = World.Place(false, 1, 9, 5);
        World.Place(true, 2, 6, 4);
        World.Frames(1);
        Assert.True(World.Until(() => World.HP(near) < 15, World.Tick + 2));
        Assert.Equal((12, 15), (World.HP(near), World.HP(far)));
    }

    [Fact]
    public void ColdUnitsActBeforeWarmOnesInEachTick()
    {
        World.Play("Main");
        // The two sabers start two cells apart. Cold moves first into the middle cell (7, 4), so
        // warm stays at (8, 4), and the expected HP show cold down by 1 while warm is untouched
        // that tick.
        GameObject warm = World.Place(false, 1, 8, 4), cold = World.Place(true, 1, 6, 4);
        World.Frames(1);
        Assert.True(World.Until(() => World.Code(7, 4) != 0, World.Tick + 2));
        Assert.Equal((cold, warm), (World.At(7, 4), World.At(8, 4)));
        Assert.Equal((14, 15), (World.HP(cold), World.HP(warm)));
    }

    [Fact]
    public void MageHitsEveryEnemyInRangeEverySecondTick()
    {
        World.Play("Main");
        // Distances from the mage at (6, 4) are 2 for a, about 2.24 (√5) for b and 4 for c; a and
        // b each lose 5 HP on the first hit, while c keeps 15.
        GameObject a = World.Place(false, 1, 8, 4), b = World.Place(false, 1, 8, 5), c = World.Place(false, 1, 10, 4);
        World.Place(true, 4, 6, 4);
        World.Frames(1);
        Assert.True(World.Until(() => World.HP(a) < 15, World.Tick + 2));
        Assert.Equal((10, 10, 15), (World.HP(a), World.HP(b), World.HP(c)));
        // The tick after a hit leaves a and b at 10, and the one after that hits them again,
        // taking both from 10 to 5.
        World.Frames(World.Tick);
        Assert.Equal((10, 10), (World.HP(a), World.HP(b)));
        World.Frames(World.Tick);
        Assert.Equal((5, 5), (World.HP(a), World.HP(b)));
    }

    [Fact]
    public void AssasinBlinksAtBirthNextToTheFarthestEnemyInItsRow()
    {
        World.Play("Main");
        // Both warm units sit in row 6, and the farther one from the assasin at (5, 6) is at (11,
        // 6); the assasin therefore lands on one of its four neighbours, (10, 6), (12, 6), (11, 5)
        // or (11, 7), which Find encodes as 106, 126, 115 or 117.
        World.Place(false, 1, 9, 6);
        World.Place(false, 1, 11, 6);
        World.Place(true, 3, 5, 6);
        Assert.True(World.Until(() => World.Code(5, 6) != 103, World.Tick + 2));
        int cell = Find(103);
        Assert.Contains(cell, new[] { 106, 126, 115, 117 });
    }

    [Fact]
    public void DeathLeavesTheMapPaysTheKillerAndShowsBountyAndBlast()
    {
        World.Play("Main");
        GameObject mage = World.Place(false, 4, 9, 4);
        World.Frames(1);
        string before = World.Text("Cold Gold").text;
        // Hurt(6) kills the warm mage, and one frame later both its cell code and its object are
        // gone.
        mage.GetComponent<HPManager>().Hurt(6);
        World.Frames(1);
        Assert.Equal((0, (GameObject)null), (World.Code(9, 4), World.At(9, 4)));
        // The bounty popup for this kill reads +6 in pure blue, and the death blast is red, unlike
        // the blue blast of the cold death further down.
        Text bounty = GameObject.Find("Bounty(Clone)").transform.GetComponentInChildren<Text>();
        Assert.Equal("+6", bounty.text);
        Assert.Equal((0f, 0f, 1f), (bounty.color.r, bounty.color.g, bounty.color.b));
        GameObject blast = GameObject.Find("Death Blast(Clone)");
        Assert.Equal(Color.red, blast.GetComponent<ParticleSystem>().main.startColor);
        World.Frames(1);
        // The cold gold shows the +6 only one frame after the bounty appears; Substring(6) drops
        // the six characters of "Gold: " to leave the earlier number.
        Assert.Equal("Gold: " + (int.Parse(before.Substring(6)) + 6), World.Text("Cold Gold").text);
        float y = bounty.transform.position.y;
        // Within 32 frames the blast is destroyed, and the bounty has risen more than 0.09 while
        // fading below 0.8 alpha; 90 frames later the bounty is gone too.
        World.Frames(32);
        Assert.True(blast == null);
        Assert.True(bounty.transform.position.y > y + 0.09f && bounty.color.a < 0.8f);
        World.Frames(90);
        Assert.True(bounty == null);

        // After 7200 more frames, killing a mage pays +12, twice the earlier bounty, and because
        // the mage is cold the blast is blue.
        World.Frames(7200);
        GameObject coldMage = World.Place(true, 4, 6, 2);
        World.Frames(1);
        coldMage.GetComponent<HPManager>().Hurt(6);
        World.Frames(1);
        Assert.Equal("+12", GameObject.Find("Bounty(Clone)").transform.GetComponentInChildren<Text>().text);
        Assert.Equal(Color.blue, GameObject.Find("Death Blast(Clone)").GetComponent<ParticleSystem>().main.startColor);
    }

    [Fact]
    public void AttackEffectsPlayThroughTheUnitsOwnScripts()
    {
        World.Play("Main");
        // The saber and the archer stand next to the warm target and the mage is two cells away,
        // so all three attack on the same tick.
        GameObject target = World.Place(false, 1, 8, 4), saber = World.Place(true, 1, 7, 4);
        GameObject archer = World.Place(true, 2, 7, 5), mage = World.Place(true, 4, 6, 4);
        LineRenderer beam = archer.transform.GetComponentInChildren<LineRenderer>();
        Transform ring = mage.transform.GetChild(0);
        World.Frames(1);
        // World.Errors returns the text written to standard error in the meantime, and the stub
        // AudioSource writes there each clip with its position and volume.
        string sounds = World.Errors(() => World.Until(() => beam.enabled, World.Tick + 2));
        Assert.Contains("audio: saber_attack at (7, 4, -10) volume 2", sounds);
        Assert.Contains("audio: archer_attack at (7, 5, 0) volume 0.3", sounds);
        Assert.Contains("audio: mage_attack at (6, 4, -10) volume 0.3", sounds);
        // The archer's beam ends 0.01 short of the target on z: its second point plus (0, 0, 0.01)
        // equals the target's position.
        Assert.Equal(target.transform.position, beam.GetPosition(1) + new Vector3(0, 0, 0.01f));
        // The saber lunges past x 7.1 within 3 frames and is back on (7, 4) 20 frames later; by
        // then the beam is off after frame 13, and the mage ring grows past 1.5, then past 6.5 and
        // back under 1.2.
        World.Frames(3);
        Assert.True(saber.transform.position.x > 7.1f);
        World.Frames(10);
        Assert.False(beam.enabled);
        Assert.True(ring.localScale.x > 1.5f);
        World.Frames(10);
        Assert.Equal(new Vector3(7, 4), saber.transform.position);
        Assert.True(World.Until(() => ring.localScale.x > 6.5f, 60));
        Assert.True(World.Until(() => ring.localScale.x < 1.2f, 70));

        // With the clock stopped, two waves fired 30 frames apart must still settle, with the
        // multiplier back to 1 and the ring back to scale 1 to three decimals.
        GameController.instance.SetClockActive(false);
        MageAttack wave = mage.GetComponent<MageAttack>();
        wave.Attack();
        World.Frames(30);
        wave.Attack();
        Assert.True(World.Until(() => wave.multiplier == 1f, 200));
        Assert.Equal(1f, ring.localScale.x, 3);
    }

    [Fact]
    public void AssasinStrikesBesideItsTargetAndComesBack()
    {
        World.Play("Main");
        // The target is a warm kind 5 at (9, 6); the assasin first blinks to a cell beside it, and
        // that cell is decoded from Find(103) into home.
        World.Place(false, 5, 9, 6);
        GameObject assasin = World.Place(true, 3, 7, 6);
        Assert.True(World.Until(() => World.Code(7, 6) != 103, World.Tick + 2));
        Vector3 home = new Vector3(Find(103) / 10, Find(103) % 10);
        Assert.True(World.Until(() => assasin.transform.position.Equals(home), 30));
        // Within two ticks the assasin strikes at x 9.25, a quarter cell from the target's centre,
        // without leaving row 6, plays its attack sound, and then returns home.
        string sound = World.Errors(() => Assert.True(World.Until(() => Mathf.Abs(assasin.transform.position.x - 9.25f) < 0.01f, 2 * World.Tick)));
        Assert.Contains("audio: assasin_attack", sound);
        Assert.Equal(6f, assasin.transform.position.y);
        Assert.True(World.Until(() => assasin.transform.position.Equals(home), 30));
    }

    [Fact]
    public void HPDisplaysFollowTheDamage()
    {
        World.Play("Main");
        // New units fade in: two frames after placement the sprite is nearly transparent and the
        // glow under the first child is off, and 60 frames later both are shown.
        GameObject saber = World.Place(true, 1, 5, 2), mage = World.Place(true, 4, 5, 6);
        SpriteRenderer sprite = saber.GetComponent<SpriteRenderer>();
        Transform glow = saber.transform.GetChild(0).GetChild(0);
        World.Frames(2);
        Assert.True(sprite.color.a < 0.1f && !glow.gameObject.activeSelf);
        World.Frames(60);
        Assert.True(sprite.color.a > 0.95f && glow.gameObject.activeSelf);

        Slider slider = saber.transform.GetComponentInChildren<Slider>();
        Assert.Equal((15f, 15f), (slider.maxValue, slider.value));
        // Hurt(5) takes the saber from 15 to 10. Over the next 20 frames the slider is recorded
        // each time it changes, and it alternates 15, 10 three times, a flicker rather than a
        // single drop.
        saber.GetComponent<HPManager>().Hurt(5);
        Assert.True(saber.GetComponent<ParticleSystem>().isPlaying);
        var seen = new System.Collections.Generic.List<float>();
        for (int i = 0; i < 20; i++) { World.Frames(1); if (seen.LastOrDefault() != slider.value) seen.Add(slider.value); }
        Assert.Equal(new[] { 15f, 10f, 15f, 10f, 15f, 10f }, seen);

        // After Hurt(3) on the mage, the outer bar reaches 0.5 while the inner one still reads 0,
        // and the inner bar then grows to 0.5 as well.
        mage.GetComponent<HPManager>().Hurt(3);
        Transform outer = mage.GetComponent<AnimationBloodContent>().child_blood_content_outer.transform;
        Transform inner = mage.GetComponent<AnimationBloodContent>().child_blood_content.transform;
        Assert.True(World.Until(() => outer.localScale.x == 0.5f, 60));
        Assert.Equal(0f, inner.localScale.x);
        Assert.True(World.Until(() => inner.localScale.x == 0.5f, 60));

        // One frame after the cold base at (0, 3) is hurt for 25 of its 50 HP, its first lightning
        // beam spans 3.615 on x from begin to end.
        LighteningBaseBlood beam = World.At(0, 3).GetComponent<LighteningBaseBlood>();
        World.At(0, 3).GetComponent<HPManager>().Hurt(25);
        World.Frames(1);
        Assert.Equal(3.615f, beam.lightening_end1.transform.position.x - beam.lightening_begin1.transform.position.x, 3);
    }

    [Fact]
    public void ADestroyedBaseNamesTheWinnerThenAnyKeyGoesToTheMenu()
    {
        World.Play("Main");
        // Hurt(50) destroys the cold base at (0, 3) outright, so the warm side wins with red text;
        // 60 idle frames keep the Main scene, and any key, here W, then loads Start.
        World.At(0, 3).GetComponent<HPManager>().Hurt(50);
        Program.RunLine("1");
        Text end = World.Text("End Text");
        Assert.Equal(("Warm won!", 1f, 0f), (end.text, end.color.r, end.color.b));
        Program.RunLine("60");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Program.RunLine("1 W");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);

        World.Play("Main");
        // Destroying the warm base at (15, 5) the same way names the cold side in blue, and Escape
        // also counts as any key.
        World.At(15, 5).GetComponent<HPManager>().Hurt(60);
        Program.RunLine("1");
        Assert.Equal(("Cold won!", Color.blue), (World.Text("End Text").text, World.Text("End Text").color));
        World.Play("Main");
        Program.RunLine("1 Escape");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
    }
}

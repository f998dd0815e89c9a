/*
 * Drives the Start and Main scenes through Program, whose input lines give a frame count followed
 * by the keys or pad inputs held during those frames. It checks the menu, the printed screen, the
 * map, gold, hero movement and summoning. After World.Play("Main", 2), pad1 steers the cold hero
 * and pad2 the warm one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Start and Main scenes as the start builds them, played through input lines.</summary>
public class GameTests
{
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// Returns the whole text, such as "Gold: 15", not just the number.
    /// </summary>
    static string Gold(bool cold) { return World.Text(cold ? "Cold Gold" : "Warm Gold").text; }
    static Vector3 Hero(bool cold) { return GameObject.Find(cold ? "Cold Hero" : "Warm Hero").transform.position; }

    [Fact]
    public void StartMenuMovesTheHighlightAndLoadsTheChosenScene()
    {
        // DownArrow moves the highlight from Start to Tutorial and leaves it there on a second
        // press, UpArrow moves it back, and Space loads the highlighted scene.
        Program.Start(0);
        Program.RunLine("1 DownArrow");
        Assert.True(Shown("Tutorial Highlight") && !Shown("Start Highlight"));
        Program.RunLine("1 DownArrow");
        Assert.True(Shown("Tutorial Highlight"));
        Program.RunLine("1 UpArrow");
        Assert.True(Shown("Start Highlight") && !Shown("Tutorial Highlight"));
        Program.RunLine("1 Space");
        Assert.Equal("Main", Scene());
        Program.Start(0);
        Program.RunLine("1 DownArrow");
        Program.RunLine("1 Space");
        Assert.Equal("Tutorial", Scene());

        // After Program.Start(1), pad1 drives the menu: holding the left stick down for two frames
        // selects Tutorial, and the A button loads it.
        Program.Start(1);
        Program.RunLine("2 pad1.leftStick=0,-1");
        Assert.True(Shown("Tutorial Highlight"));
        Program.RunLine("1 pad1.aButton");
        Assert.Equal("Tutorial", Scene());
    }

    [Fact]
    public void StartRunsLinesAndPrintsTheScreen()
    {
        World.Play("Main");
        // RunLine returns false both for a normal line and for a line starting with #.
        Assert.False(Program.RunLine("60 RightArrow Jump"));
        Assert.False(Program.RunLine("# a comment"));
        Assert.Equal(4f, Hero(true).x, 3);
        string screen = Program.Screen();
        // The printed map has one 16-character row per grid row; in the tower row, T at column 3
        // and t at column 12 match the cold and warm towers at x 3 and x 12.
        Assert.Contains("BB..@......&..bb", screen);
        Assert.Contains("...T........t...", screen);
        Assert.Contains("cold ArcherTower at (3,1) HP 25/25", screen);
        Assert.Contains("Cold Gold: Gold: 15 RGBA(1, 1, 1, 1)", screen);
    }

    [Fact]
    public void MainHasItsMapBasesAndTowers()
    {
        World.Play("Main");
        Transform map = MapController.instance.transform;
        var tiles = Enumerable.Range(0, map.childCount).Select(map.GetChild).ToList();
        // The 144 floor tiles are one for each cell of the 16 × 9 grid, and every wall lies on the
        // border just outside it.
        Assert.Equal(144, tiles.Count(t => t.name == "Floor(Clone)"));
        var walls = tiles.Where(t => t.name == "Wall(Clone)").Select(t => t.position).ToList();
        Assert.Equal(58, walls.Count);
        Assert.All(walls, w => Assert.True(w.x == -1 || w.x == 16 || w.y == -1 || w.y == 9));
        for (int x = 0; x < 16; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                // The cold base (100) fills x 0–1 and the warm base (200) fills x 14–15 in rows
                // 3–5. Towers sit where y % 6 == 1, that is rows 1 and 7, at x 3 (105) or x 12
                // (205), so (12, 7) holds 205 and carries the tag ArcherTower.
                int code = y >= 3 && y <= 5 && x <= 1 ? 100 : y >= 3 && y <= 5 && x >= 14 ? 200 : 0;
                if (y % 6 == 1 && (x == 3 || x == 12)) code = x == 3 ? 105 : 205;
                Assert.Equal(code, World.Code(x, y));
            }
        }
        Assert.Equal("ArcherTower", World.At(12, 7).tag);
        Assert.Equal(50, World.HP(World.At(0, 3)));
        Assert.Equal(50, World.HP(World.At(15, 5)));
    }

    [Fact]
    public void GoldStartsAtFifteenAndGrowsOneEveryOnePointSixSixSeconds()
    {
        World.Play("Main");
        // Gold stays at 15 for 94 frames, has become 16 by frame 97 and reaches 17 by frame 197,
        // roughly one coin every 100 frames.
        Assert.Equal("Gold: 15", Gold(true));
        Program.RunLine("94");
        Assert.Equal("Gold: 15", Gold(false));
        Program.RunLine("3");
        Assert.Equal("Gold: 16", Gold(true));
        Assert.Equal("Gold: 16", Gold(false));
        Program.RunLine("100");
        Assert.Equal("Gold: 17", Gold(true));
    }

    [Fact]
    public void HeroesMoveOneAxisAtATimeByKeysOrByTheirPadsStick()
    {
        World.Play("Main");
        // Holding RightArrow and UpArrow together for 15 frames moves the cold hero along x only,
        // to 5, with y still 4; W and then A take the warm hero to (10, 5).
        Program.RunLine("15 RightArrow UpArrow");
        Assert.Equal((5, 4f), (Mathf.RoundToInt(Hero(true).x), Hero(true).y));
        Program.RunLine("15 W");
        Program.RunLine("15 A");
        Assert.Equal((10, 5), (Mathf.RoundToInt(Hero(false).x), Mathf.RoundToInt(Hero(false).y)));

        World.Play("Main", 2);
        // In two-pad play the stick moves the cold hero up while the held RightArrow leaves x at
        // 4, and pad2's stick takes the warm hero to x 12.
        Program.RunLine("15 pad1.leftStick=0,1 RightArrow");
        Program.RunLine("15 pad2.leftStick=1,0");
        Assert.Equal((4f, 5), (Hero(true).x, Mathf.RoundToInt(Hero(true).y)));
        Assert.Equal(12, Mathf.RoundToInt(Hero(false).x));
    }

    [Fact]
    public void SummonsTakeTheirCostOnTheHerosOwnFreeCell()
    {
        World.Play("Main");
        // O summons for the cold hero on (4, 4) for 5 gold, and H summons for the warm hero on
        // (11, 4) for 8; the second O finds the cold hero's cell taken, so the code and the gold
        // stay as they were.
        Program.RunLine("1 O");
        Program.RunLine("1 H");
        Program.RunLine("1 O");
        Assert.Equal((101, 202), (World.Code(4, 4), World.Code(11, 4)));
        Assert.Equal(("Gold: 10", "Gold: 7"), (Gold(true), Gold(false)));
        Transform text = GameObject.Find("Cold Gold").transform;
        Vector3 rest = text.position;
        Program.RunLine("15 UpArrow");
        // K at (4, 5) summons nothing and leaves the gold at 10, but it moves the cold gold text,
        // which is back at rest 40 frames later.
        Program.RunLine("1 K");
        Assert.NotEqual(rest, text.position);
        Program.RunLine("40");
        Assert.Equal(rest, text.position);
        Assert.Equal((0, "Gold: 10"), (World.Code(4, 5), Gold(true)));

        Program.RunLine("60 RightArrow");
        string gold = Gold(true);
        // Semicolon, pressed after moving right, summons nothing either: (8, 5) stays empty and
        // the gold is unchanged.
        Program.RunLine("1 Semicolon");
        Program.RunLine("1");
        Assert.Equal((0, gold), (World.Code(8, 5), Gold(true)));

        World.Play("Main", 2);
        // The pad buttons give the same two summons and the same costs as O and H did above.
        Program.RunLine("1 pad1.yButton O");
        Program.RunLine("1 pad2.bButton");
        Program.RunLine("1 pad2.xButton");
        Assert.Equal((101, 202), (World.Code(4, 4), World.Code(11, 4)));
        Assert.Equal(("Gold: 10", "Gold: 7"), (Gold(true), Gold(false)));
    }

    [Fact]
    public void PadBoardPreviewsAndSummonsTheChosenUnit()
    {
        World.Play("Main", 2);
        HeroController hero = GameObject.Find("Cold Hero").GetComponent<HeroController>();
        string[] names = { "Saber", "Archer", "Assasin(Blink)", "Mage(AOE)" };
        string[] sticks = { "0,1", "1,0", "0,-1", "-1,0" };
        string[] costs = { "Cost: 5", "Cost: 8", "Cost: 12", "Cost: 20" };
        Vector3[] arrows = { new Vector3(0, 1), new Vector3(1, 0), new Vector3(0, -1), new Vector3(-1, 0) };
        // Holding the right stick in a direction for 5 frames opens the board on one unit: up
        // gives Saber at 5, right Archer at 8, down Assasin(Blink) at 12 and left Mage(AOE) at 20.
        // The board sprite is boardSprites shifted by one, and the arrow turns to point along the
        // stick.
        for (int i = 0; i < 4; i++)
        {
            Program.RunLine("5 pad1.rightStick=" + sticks[i]);
            Assert.True(hero.board.activeSelf);
            Assert.Equal(names[i], hero.nameText.text);
            Assert.Equal(costs[i], hero.costText.text);
            Assert.Equal(hero.boardSprites[i + 1], hero.boardSpriteRenderer.sprite);
            Vector3 pointing = hero.arrow.transform.rotation * new Vector3(0, 1);
            Assert.Equal(arrows[i].x, pointing.x, 3);
            Assert.Equal(arrows[i].y, pointing.y, 3);
        }
        // The stats left on the board belong to the last choice, Mage(AOE).
        Assert.Equal(("HP: 6", "Dmg: 5", "Range: 3"), (hero.hpText.text, hero.dmgText.text, hero.rangeText.text));
        Program.RunLine("5 pad1.rightStick=0,1");
        // rightShoulder with Saber chosen summons it on the cold hero's cell (4, 4); one frame
        // later the name is cleared while the board stays open, and within 70 frames the board
        // hides.
        Program.RunLine("1 pad1.rightStick=0,1 pad1.rightShoulder");
        Assert.Equal(101, World.Code(4, 4));
        Program.RunLine("1");
        Assert.Equal("", hero.nameText.text);
        Assert.True(hero.board.activeSelf);
        Program.RunLine("70");
        Assert.False(hero.board.activeSelf);
    }
}

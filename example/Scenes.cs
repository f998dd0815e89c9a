/*
 * Builds each scene's objects in code when Scenes.Load runs on a scene load, choosing the builder
 * by scene name. Both builders start with MakeCommon. The game builder then creates the
 * controllers and fills their fields with newly made children, and makes the unit, base, tile,
 * blast and bounty templates under the Prefabs holder, which SpawnController and MapController
 * receive. Unit, Home, Hero and Tutorial each put together one part and rely on arrays that share
 * index order, such as kinds, soundNames and maxHPs. The Tutorial scene differs from Main only in
 * having a tutorial controller and no music object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects when it loads, as Unity would load them from the scene files.
/// Prefabs are kept under an inactive holder, so they never run themselves.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Any other scene name builds nothing and leaves the loaded scene empty.
    /// </summary>
    public static void Load(Scene scene)
    {
        if (scene.name == "Start") BuildStart();
        else if (scene.name == "Main") BuildGame(false);
        else if (scene.name == "Tutorial") BuildGame(true);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are local to the parent. An inactive
    /// object also hides every child made under it later.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    static Text MakeText(string name, Transform parent, string text, float x, float y, bool active = true)
    {
        Text label = Make(name, parent, x, y, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image MakeImage(string name, Transform parent, bool active)
    {
        return Make(name, parent, 0, 0, active).AddComponent<Image>();
    }

    /// <summary>
    /// Both the menu scene and the game scenes get these two objects, and the camera carries the
    /// MainCamera tag.
    /// </summary>
    static void MakeCommon()
    {
        Make("XboxController").AddComponent<XboxController>();
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static void BuildStart()
    {
        MakeCommon();
        StartMenuController menu = Make("Start Menu").AddComponent<StartMenuController>();
        // Index 0 goes with the Start label at y 0 and index 1 with the Tutorial label at y -1.
        // Only the first highlight starts active.
        menu.selectionImage = new[] { MakeImage("Start Highlight", menu.transform, true), MakeImage("Tutorial Highlight", menu.transform, false) };
        MakeText("Start Label", menu.transform, "Start", 0, 0);
        MakeText("Tutorial Label", menu.transform, "Tutorial", 0, -1);
    }

    static void BuildGame(bool tutorial)
    {
        MakeCommon();
        Transform prefabs = Make("Prefabs", null, 0, 0, false).transform;

        GameController game = Make("GameController").AddComponent<GameController>();
        // The end text is a child of the inactive end panel, so it stays hidden until the panel is
        // shown.
        game.endPanel = MakeImage("End Panel", game.transform, false);
        game.endText = MakeText("End Text", game.endPanel.transform, "", 0, 0);
        game.endText.gameObject.AddComponent<FlashingText>();

        Make("InfoKeeper").AddComponent<InfoKeeper>();

        MapController map = Make("Map").AddComponent<MapController>();
        // Order matters: index 0 is Floor and 1 is Wall.
        map.gridPrefab = new[] { Tile("Floor", prefabs), Tile("Wall", prefabs) };
        map.mapSplitter = Tile("Splitter", prefabs);

        // One blast template and one bounty template are handed to every unit on both sides.
        GameObject blast = Make("Death Blast", prefabs);
        blast.AddComponent<ParticleSystem>();
        blast.AddComponent<DeathBlastController>();
        GameObject bounty = Make("Bounty", prefabs);
        bounty.AddComponent<BountyController>();
        MakeText("Bounty Text", bounty.transform, "", 0, 0);

        SpawnController spawn = Make("SpawnController").AddComponent<SpawnController>();
        // Both arrays are indexed in summon order, the order of kinds below. The cold and warm
        // units of a kind are built in the same loop step.
        spawn.coldPrefab = new GameObject[5];
        spawn.warmPrefab = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            spawn.coldPrefab[i] = Unit(i, true, prefabs, blast, bounty);
            spawn.warmPrefab[i] = Unit(i, false, prefabs, blast, bounty);
        }
        spawn.coldHomePrefab = Home(true, prefabs);
        spawn.warmHomePrefab = Home(false, prefabs);

        ResourceController resource = Make("ResourceController").AddComponent<ResourceController>();
        // The cold gold text sits at x 100 and the warm one at x 860, both at y 500.
        resource.coldGoldText = MakeText("Cold Gold", resource.transform, "", 100, 500);
        resource.warmGoldText = MakeText("Warm Gold", resource.transform, "", 860, 500);

        // Only the Main scene gets a music object, with a wait time of 1.
        if (!tutorial)
        {
            BgmController bgm = Make("BGM").AddComponent<BgmController>();
            bgm.bgm = new AudioClip { name = "bgm" };
            bgm.waitTime = 1;
        }
        // The heroes start mirrored in row 4 of the 16 by 9 grid: columns 4 and 11 both lie 3.5
        // from the middle line at 7.5.
        Hero(true, 4, 4);
        Hero(false, 11, 4);
        if (tutorial) Tutorial();
    }

    /// <summary>
    /// The sprite takes the tile name in lower case, so "Floor" gets "floor".
    /// </summary>
    static GameObject Tile(string name, Transform prefabs)
    {
        GameObject tile = Make(name, prefabs);
        tile.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name.ToLower() };
        return tile;
    }

    /// <summary>The units in summon order, as InfoKeeper names them, with their sounds and HP.</summary>
    static string[] kinds = { "Saber", "Archer", "Assasin", "Mage", "ArcherTower" };
    /// <summary>
    /// Each entry matches kinds by index; the tower reuses the archer's attack sound.
    /// </summary>
    static string[] soundNames = { "saber_attack", "archer_attack", "assasin_attack", "mage_attack", "archer_attack" };
    /// <summary>
    /// By the same index: Saber 15, Archer 6, Assasin 8, Mage 6 and ArcherTower 25.
    /// </summary>
    static int[] maxHPs = { 15, 6, 8, 6, 25 };

    /// <summary>
    /// Builds one unit template. Order 1 with cold set gives "Cold Archer", tagged Archer, with 6
    /// HP. Program.Letter reads the tag to draw the map, so the strings in kinds must match its
    /// cases.
    /// </summary>
    static GameObject Unit(int order, bool cold, Transform prefabs, GameObject blast, GameObject bounty)
    {
        string kind = kinds[order];
        GameObject unit = Make((cold ? "Cold " : "Warm ") + kind, prefabs);
        unit.tag = kind;
        HPManager hp = unit.AddComponent<HPManager>();
        hp.maxHP = maxHPs[order];
        hp.ps = unit.AddComponent<ParticleSystem>();
        ChessController chess = unit.AddComponent<ChessController>();
        chess.attackSound = new AudioClip { name = soundNames[order] };
        chess.deathBlastPrefab = blast;
        chess.bountyPrefab = bounty;
        unit.AddComponent<Rigidbody2D>();
        unit.AddComponent<SpriteRenderer>().sprite = new Sprite { name = kind.ToLower() };
        if (kind == "Saber")
        {
            unit.AddComponent<TrailRenderer>();
            unit.AddComponent<SaberController>();
            unit.AddComponent<Spawn_saber>();
            Make("Sword", unit.transform);
            // GetChild(0) is the Sword made on the line above, the unit's only child at this
            // point.
            Make("Sword Glow", unit.transform.GetChild(0));
        }
        else if (kind == "Archer" || kind == "ArcherTower")
        {
            // Archer and ArcherTower share this controller, and each gets its own Beam child whose
            // line renderer starts disabled.
            ArcherController archer = unit.AddComponent<ArcherController>();
            archer.beam = Make("Beam", unit.transform);
            archer.beam.AddComponent<LineRenderer>().enabled = false;
        }
        else if (kind == "Assasin")
        {
            AssasinAttack assasin = unit.AddComponent<AssasinAttack>();
            assasin.blue_or_red = cold ? 1 : -1;
            assasin.child_block_1 = Block("Block 1", unit.transform);
            assasin.child_block_2 = Block("Block 2", unit.transform);
            assasin.child_block_3 = Block("Block 3", unit.transform);
        }
        else
        {
            // Only the Mage reaches this branch, since the other four kinds are handled above.
            unit.AddComponent<MageAttack>().child = Make("Blast Ring", unit.transform);
        }
        // Assasin and Mage show health with two sprite children. Saber, Archer and ArcherTower
        // instead get a Slider child placed 0.6 above the unit.
        if (kind == "Assasin" || kind == "Mage")
        {
            AnimationBloodContent blood = unit.AddComponent<AnimationBloodContent>();
            blood.child_blood_content = Make("Blood", unit.transform);
            blood.child_blood_content.AddComponent<SpriteRenderer>();
            blood.child_blood_content_outer = Make("Blood Outer", unit.transform);
            blood.child_blood_content_outer.AddComponent<SpriteRenderer>();
        }
        else
        {
            slider_manager display = unit.AddComponent<slider_manager>();
            display.slider = Make("HP Slider", unit.transform, 0, 0.6f).AddComponent<Slider>();
        }
        return unit;
    }

    static GameObject Block(string name, Transform parent)
    {
        GameObject block = Make(name, parent);
        block.AddComponent<MeshRenderer>();
        block.AddComponent<Assain_block_sorting>();
        return block;
    }

    static GameObject Home(bool cold, Transform prefabs)
    {
        // Program.Letter draws the Base tag as B; both bases get 50 HP.
        GameObject home = Make(cold ? "Cold Base" : "Warm Base", prefabs);
        home.tag = "Base";
        home.AddComponent<BaseController>();
        HPManager hp = home.AddComponent<HPManager>();
        hp.maxHP = 50;
        hp.ps = home.AddComponent<ParticleSystem>();
        LighteningBaseBlood beam = home.AddComponent<LighteningBaseBlood>();
        beam.ifCold = cold;
        var material = new Material { name = "lightening" };
        // The cold beam starts at the base and reaches right; the warm one ends at the base.
        float fixedX = cold ? -0.5f : 0.5f, movingX = cold ? 6.73f : -6.73f;
        GameObject[] ends = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The test (i < 2) == cold places the ends. The cold ends are (-0.5, 1.7), (-0.5,
            // -1.7), (6.73, 1.7) and (6.73, -1.7); the warm ends are (-6.73, 1.7), (-6.73, -1.7),
            // (0.5, 1.7) and (0.5, -1.7).
            float x = (i < 2) == cold ? fixedX : movingX;
            ends[i] = Make("Beam End " + (i + 1), home.transform, x, i % 2 == 0 ? 1.7f : -1.7f);
            ends[i].AddComponent<MeshRenderer>().sharedMaterial = material;
            ends[i].AddComponent<ScrollingUVs_Layers>();
        }
        // Ends 0 and 1 become the beginnings and ends 2 and 3 the ends. In each pair the even
        // index is the upper one, at y 1.7.
        beam.lightening_begin1 = ends[0];
        beam.lightening_begin2 = ends[1];
        beam.lightening_end1 = ends[2];
        beam.lightening_end2 = ends[3];
        return home;
    }

    /// <summary>
    /// Program.Hero finds "Cold Hero" and "Warm Hero" by name with GameObject.Find, so renaming
    /// these objects drops their marks from the screen.
    /// </summary>
    static void Hero(bool cold, float x, float y)
    {
        string side = cold ? "Cold" : "Warm";
        GameObject heroObject = Make(side + " Hero", null, x, y);
        heroObject.AddComponent<Rigidbody2D>();
        heroObject.AddComponent<SpriteRenderer>();
        HeroController hero = heroObject.AddComponent<HeroController>();
        hero.isCold = cold;
        hero.boardDisappearTime = 1;
        // The board starts inactive, and the arrow made under it later is hidden along with it.
        hero.board = Make(side + " Board", heroObject.transform, 0, 0, false);
        hero.boardSpriteRenderer = hero.board.AddComponent<SpriteRenderer>();
        // Index 0 is the plain board the renderer starts with. Indexes 1 to 4 follow saber,
        // archer, assasin and mage, the first four kinds in order.
        hero.boardSprites = new Sprite[5];
        string[] boards = { "board", "board_saber", "board_archer", "board_assasin", "board_mage" };
        for (int i = 0; i < 5; i++) hero.boardSprites[i] = new Sprite { name = boards[i] };
        hero.boardSpriteRenderer.sprite = hero.boardSprites[0];
        hero.arrow = Make(side + " Arrow", hero.board.transform);
        // The preview texts hang off a separate root object, not off the hero, in rows from y 40
        // down to -40 in steps of 20.
        GameObject texts = Make(side + " Preview");
        hero.textRectTransform = texts.AddComponent<RectTransform>();
        hero.nameText = MakeText(side + " Name", texts.transform, "", 0, 40);
        hero.hpText = MakeText(side + " HP", texts.transform, "", 0, 20);
        hero.dmgText = MakeText(side + " Dmg", texts.transform, "", 0, 0);
        hero.rangeText = MakeText(side + " Range", texts.transform, "", 0, -20);
        hero.costText = MakeText(side + " Cost", texts.transform, "", 0, -40);
    }

    /// <summary>
    /// Only the controls panel starts active. The stats, ability and strategy panels start hidden,
    /// and their children with them.
    /// </summary>
    static void Tutorial()
    {
        TutorialController tutorial = Make("TutorialController").AddComponent<TutorialController>();
        Transform t = tutorial.transform;
        tutorial.tutorialPanel = MakeImage("Controls Panel", t, true).gameObject;
        tutorial.tutorialText = MakeText("Controls Text", tutorial.tutorialPanel.transform, "", 0, 0);
        tutorial.soldierStatsPanel = MakeImage("Soldier Stats Panel", t, false).gameObject;
        Transform stats = tutorial.soldierStatsPanel.transform;
        tutorial.soldierImage = MakeImage("Soldier Image", stats, true);
        tutorial.soldierImageExtra = MakeImage("Soldier Image Extra", stats, true);
        tutorial.soldierNameText = MakeText("Soldier Name", stats, "", 0, 1);
        tutorial.soldierStatsText = MakeText("Soldier Stats", stats, "", 0, 0);
        tutorial.soldierAbilityPanel = MakeImage("Soldier Ability Panel", t, false).gameObject;
        tutorial.soldierAbilityText = MakeText("Soldier Ability", tutorial.soldierAbilityPanel.transform, "", 0, 0);
        tutorial.soldierStrategyPanel = MakeImage("Soldier Strategy Panel", t, false).gameObject;
        tutorial.soldierStrategyText = MakeText("Soldier Strategy", tutorial.soldierStrategyPanel.transform, "", 0, 0);
        // Here mage comes before assasin, unlike in kinds, so index 2 of both sprite lists is the
        // mage.
        string[] names = { "saber", "archer", "mage", "assasin" };
        tutorial.soldierImageList = new Sprite[4];
        for (int i = 0; i < 4; i++) tutorial.soldierImageList[i] = new Sprite { name = names[i] };
        // Only the mage's stage has a second picture: its blast.
        tutorial.soldierImageExtraList = new Sprite[] { null, null, new Sprite { name = "mage_blast" }, null };
    }
}

// Example host: the prefabs and scenes of the game, built in code on the UnityEngine stand-in (no Unity
// scene files). Sprites and sounds are blank placeholders named after their fields.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Prefabs for the Game scene, keyed by the names that the level entries use; Register fills it
    /// and Game reads it, so a level entry with an unregistered name throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, GameObject> pieces = new Dictionary<string, GameObject>();

    /// <summary>The Game scene's layout in world units; the player starts at (0, 0).</summary>
    private static readonly (string piece, float x, float y, float angle)[] level =
    {
        ("Gold", 2, 0, 0), ("Gold", 3, 0, 0), ("HalfHeart", 4, 0, 0), ("FullHeart", 5, 0, 0), ("HalfHeart", 6, 0, 0), ("FullHeart", 7, 0, 0),
        ("Melee_Axe", 0, 2, 0), ("Melee_Axe", 0, 3, 0), ("Gun_AK", 0, 4, 0), ("Gun_AK", 0, 5, 0),
        ("SupplyItem_GrandpasBoots", 0, 6, 0), ("SupplyItem_GrandpasBoots", 0, 7, 0),
        ("Civilian", -3, 0, 0), ("Civilian", -5, 0, 0), ("Portal", -9, 0, 0),
        ("Rock", 10, 1.5f, 0), ("Enemy", 13, 0, 90), ("Boss", 0, 14, 180), ("EnemyBullet", 0, -35, 0),
    };

    /// <summary>Registers the prefabs, then the scenes in build order; call it before loading a scene.</summary>
    public static void Register()
    {
        // Register must run before any scene loads: an object built while no scene is loaded stays
        // out of the scene as a prefab, and only its copies or Resources lookups reach the game.
        var axe = Body("Attack_Melee_Axe", 1.5f, false, "MeleeWeapon");
        axe.AddComponent<MeleeWeaponController>().meleeWeaponDamage = 10;
        Resources.Register("Prefabs/Attack_Melee_Axe", axe);
        // Only the two heart icons match the EndsWith test, so "FullHeart_Interface" and
        // "HalfHeart_Interface" get the tag Heart_Interface and the other three stay Untagged.
        foreach (var icon in new[] { "FullHeart_Interface", "HalfHeart_Interface", "Meele_Axe_Interface", "Gun_AK_Interface", "SupplyItem_GrandpasBoots_Interface" })
            Resources.Register("Prefabs/" + icon, Ui(icon, tag: icon.EndsWith("Heart_Interface") ? "Heart_Interface" : "Untagged"));

        // Each pickup is a trigger circle of radius 0.3, so a contact with it sends
        // OnTriggerEnter2D rather than OnCollisionEnter2D to both sides.
        foreach (var name in new[] { "Gold", "HalfHeart", "FullHeart", "Gun_AK", "Melee_Axe", "SupplyItem_GrandpasBoots" })
            (pieces[name] = Body(name, 0.3f, true)).AddComponent<Collecting>();
        (pieces["Civilian"] = Body("Civilian", 0.5f, true)).AddComponent<CivilianController>();
        // The sign is built at (0, 1) and parented to the civilian prefab at the origin; SetParent
        // keeps the world position, so the sign keeps a local offset of (0, 1) and every civilian
        // clone shows it one unit above itself.
        var sign = new GameObject("CivilianText");
        sign.AddComponent<Text>();
        sign.transform.position = new Vector3(0, 1, 0);
        sign.transform.SetParent(pieces["Civilian"].transform);
        pieces["Portal"] = Body("Portal", 0.5f, true);
        // Enemy and Boss are solid circles on layer 9, tagged with their own names; they differ
        // only in hit points (20 or 40) and melee damage (1 or 2).
        foreach (var (name, hitPoint, damage) in new[] { ("Enemy", 20, 1), ("Boss", 40, 2) })
        {
            var enemy = (pieces[name] = Body(name, 0.5f, false, name, 9)).AddComponent<EnemyController>();
            enemy.hitPoint = hitPoint;
            enemy.meleeDamage = damage;
            enemy.discovery_distance_follow = 4;
            enemy.rotspeed = 180;
        }
        // The enemy shot is a trigger, unlike the solid player shot below; the level places one at
        // (0, -35).
        var shot = (pieces["EnemyBullet"] = Body("EnemyBullet", 0.2f, true, "EnemyBullet")).AddComponent<Bullet>();
        shot.rotspeed = 90;
        shot.bulletDamage = 1;
        (pieces["Rock"] = Body("Rock", 0.5f, false)).AddComponent<TerrainObjectController>().hitPoint = 10;
        (pieces["PlayerBullet"] = Body("PlayerBullet", 0.2f, false, "PlayerBullet")).AddComponent<PlayerBulletController>().playerBulletDamage = 5;

        // Menu and GameOver get builders that create no objects.
        SceneManager.Register("Menu", () => { });
        SceneManager.Register("Game", Game);
        SceneManager.Register("GameOver", () => { });
        SceneManager.Register("Credit", Credit);
        SceneManager.Register("Story", Story);
    }

    private static void Game()
    {
        // The pause menu has no parent, and its Canvas is what GameController receives as
        // optionMenu.
        var optionMenu = Ui("OptionMenu", text: "Paused: Escape resumes");
        new GameObject("GameController").AddComponent<GameController>().optionMenu = optionMenu.AddComponent<Canvas>();
        // The MainCamera tag lets Camera.main find this object; screen-to-world conversion is
        // centred on its x and y.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        var canvas = Ui("Canvas");
        var gold = Ui("GoldText", canvas, "x 0", -330, -10);
        // popText starts with its Text disabled, so Screen lists the object without any text.
        Ui("popText", canvas, "", 0, -250).GetComponent<Text>().enabled = false;

        // The player is a solid circle of radius 0.5 on layer 8, while enemies use layer 9.
        var player = Body("Player", 0.5f, false, "Player", 8);
        player.AddComponent<Rigidbody2D>();
        var look = player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        var controller = player.AddComponent<PlayerController>();
        // Each public field of type Sprite or AudioClip gets a blank placeholder named after the
        // field; clips last 0.5 s, so an AudioSource reports isPlaying for 0.5 s after each
        // PlayOneShot.
        foreach (var field in typeof(PlayerController).GetFields())
        {
            if (field.FieldType == typeof(Sprite)) field.SetValue(controller, new Sprite { name = field.Name });
            if (field.FieldType == typeof(AudioClip)) field.SetValue(controller, new AudioClip { name = field.Name, length = 0.5f });
        }
        // This reads playerImage1 only after the loop above has filled it.
        look.sprite = controller.playerImage1;
        controller.countText = gold.GetComponent<Text>();
        controller.canvas = canvas.AddComponent<Canvas>();
        controller.playerbullet = pieces["PlayerBullet"];

        // Each entry becomes a "(Clone)" copy at its x and y, turned by its angle about z; for
        // example, the Enemy appears at (13, 0) turned 90 degrees.
        foreach (var (piece, x, y, angle) in level)
            Object.Instantiate(pieces[piece], new Vector3(x, y, 0), Quaternion.Euler(0, 0, angle));
    }

    private static void Credit()
    {
        var menu = new GameObject("CreditMenu").AddComponent<CreditMenu>();
        menu.highscore = Ui("HighScoreText", text: "High score: ", y: 100).GetComponent<Text>();
        menu.scrollBar = Ui("Scrollbar", x: 380).AddComponent<Scrollbar>();
        // Binding onClick to menu.Back is what lets the host command "click Back" run it.
        Ui("Back", text: "Back", y: -250).AddComponent<Button>().onClick = menu.Back;
    }

    private static void Story()
    {
        var menu = new GameObject("StoryMenu").AddComponent<StoryMenu>();
        // The same Back button is kept in Backtext and is also wired to Back.
        menu.Backtext = Ui("Back", text: "Back", y: -250).AddComponent<Button>();
        menu.Backtext.onClick = menu.Back;
        menu.stories = new Text[8];
        for (int i = 0; i < 8; i++)
        {
            // The pages sit at y = 200, 150, down to -150, and all start disabled, so Screen shows
            // none of their text until something enables them.
            menu.stories[i] = Ui("Story" + (i + 1), text: "Story page " + (i + 1), y: 200 - 50 * i).GetComponent<Text>();
            menu.stories[i].enabled = false;
        }
        menu.scrollBar = Ui("Scrollbar", x: 380).AddComponent<Scrollbar>();
    }

    /// <summary>
    /// The trigger flag decides whether contacts send trigger or collision messages; layer 0 is the
    /// default.
    /// </summary>
    private static GameObject Body(string name, float radius, bool trigger, string tag = "Untagged", int layer = 0)
    {
        var body = new GameObject(name) { tag = tag, layer = layer };
        var collider = body.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return body;
    }

    private static GameObject Ui(string name, GameObject parent = null, string text = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var ui = new GameObject(name) { tag = tag };
        // AddComponent replaces the Transform with the RectTransform, so anchoredPosition in
        // pixels is this object's position.
        ui.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, y);
        if (parent != null) ui.transform.SetParent(parent.transform);
        // An empty string still adds a Text, as for popText; only null leaves it out.
        if (text != null) ui.AddComponent<Text>().text = text;
        return ui;
    }

    /// <summary>What the screen shows: the scene, then a line per active object.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"== {SceneManager.GetActiveScene().name}  frame {EngineLoop.frame}  timeScale {Time.timeScale}\n");
        foreach (var g in EngineLoop.Objects())
        {
            // UI objects report their anchored pixel position and others their world position,
            // each with up to two decimals, e.g. 1.5 prints as 1.5 and 2.0 as 2.
            Vector2 at = g.transform is RectTransform rect ? rect.anchoredPosition : g.transform.position;
            screen.Append($"{g.name} ({at.x:0.##}, {at.y:0.##})");
            if (g.GetComponent<SpriteRenderer>()?.sprite is Sprite sprite) screen.Append(" sprite " + sprite.name);
            if (g.GetComponent<Text>() is Text text && text.enabled) screen.Append($" \"{text.text}\"");
            if (g.GetComponent<Scrollbar>() is Scrollbar bar) screen.Append($" scroll {bar.value:0.###}");
            // The layer is printed only when it is not 0, so it appears for the player (8) and the
            // enemies (9).
            if (g.layer != 0) screen.Append(" layer " + g.layer);
            screen.AppendLine();
        }
        return screen.ToString();
    }
}

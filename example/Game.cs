// The host's part that Unity plays for the scripts in src/: the build order of scenes, each scene's
// objects made in code, the frame loop and the typed commands. No art; only what the scripts need.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Loads the menu, then runs each line of standard input as one command until input ends or a
    /// script has called Application.Quit; a command that throws is reported and the loop goes on.
    /// </summary>
    public static void Main()
    {
        Start(0);
        string line;
        // Quit is checked before the next read, so once a command has quit, the remaining lines
        // stay unread.
        while (!Application.quitCalled && (line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot do '" + line + "': " + e.Message);
            }
        }
    }

    /// <summary>The build order: 0 the menu, 1 the tutorial, 2 to 4 the levels.</summary>
    public static void Start(int scene)
    {
        // The list is filled on the first call only and reused by every later Start, such as each
        // test's; index 0 makes the menu object and 1 to 4 all run Level.
        if (Engine.buildList.Count == 0)
        {
            Engine.buildList.Add(("Menu", () => new GameObject("Menu").With<Quite>()));
            foreach (var name in new[] { "TutorialScene", "Level1", "Level2", "Level3" }) Engine.buildList.Add((name, Level));
        }
        Engine.Start(scene);
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm, and a blank line gives no words,
        // which FirstOrDefault turns into null for the null case to ignore.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        void Keys(bool down)
        {
            // Key names must match KeyCode exactly; an unknown one makes Enum.Parse throw, which
            // Main reports.
            foreach (var key in words.Skip(1)) Input.SetKey(Enum.Parse<KeyCode>(key), down);
        }
        switch (words.FirstOrDefault())
        {
            case "hold": Keys(true); break;
            case "release": Keys(false); break;
            // press holds the keys for exactly one frame, so that frame sees both GetKey and
            // GetKeyDown, and they are up again before the next command.
            case "press": Keys(true); Engine.Frame(); Keys(false); break;
            case "mouse": Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2])); break;
            // The last word is the message and the words before it the object's name, so 'click
            // Main Camera Foo' calls Foo on the behaviours of 'Main Camera' with a null argument.
            case "click": Engine.Send(Named(string.Join(" ", words[1..^1])), words[^1]); break;
            // Each count is one frame of Engine.step seconds, and waiting stops early once a
            // script quits.
            case "wait": for (int i = int.Parse(words[1]); i > 0 && !Application.quitCalled; i--) Engine.Frame(); break;
            case "show": Show(Named(string.Join(" ", words.Skip(1)))); break;
            case null: break;
            default: Console.WriteLine("Commands: hold, release, press, mouse, click, wait, show"); break;
        }
    }

    /// <summary>
    /// Unlike GameObject.Find, this also finds inactive objects, taking the first in creation
    /// order; prefabs are no longer in Engine.objects, so they are not found.
    /// </summary>
    static GameObject Named(string name) => Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

    static void Show(GameObject o)
    {
        var (body, text, sprite) = (o.GetComponent<Rigidbody2D>(), o.GetComponent<TMP_Text>(), o.GetComponent<SpriteRenderer>());
        var (camera, animator) = (o.GetComponent<Camera>(), o.GetComponent<Animator>());
        Console.WriteLine(string.Join(" ", new[] { o.name, "at " + o.transform.position, "scale " + o.transform.localScale, "active " + o.activeInHierarchy,
            body == null ? null : "velocity " + body.velocity, text == null ? null : "text '" + text.text.Replace("\n", " | ") + "'",
            sprite == null ? null : "sprite " + sprite.sprite, camera == null ? null : "size " + camera.orthographicSize,
            animator == null ? null : "Speed " + animator.GetFloat("Speed") }.Where(part => part != null)));
        // Only public fields are listed, so private fields filled through Set do not show.
        foreach (var b in o.components.OfType<MonoBehaviour>())
            Console.WriteLine("  " + b.GetType().Name + ": " + string.Join(", ", b.GetType().GetFields().Select(f => f.Name + " " + f.GetValue(b))));
    }

    /// <summary>A level, the same for scenes 1 to 4; the README gives its layout.</summary>
    static void Level()
    {
        // Prefabs are built first and then taken out of the scene by AsPrefab; the layer set on
        // the portal goes into every copy, since Instantiate copies the layer.
        var portal = Collectable("advancePortal", 0).With<EndingScript>().AsPrefab();
        portal.layer = 6;
        var enemyBullet = Obj("EnemyBullet", 0, 0, "EMissile").Box(0.3f, 0.3f).Body(0).With<EnemyBuller>().AsPrefab();
        var enemy = Enemy(0, enemyBullet).AsPrefab();

        // The gun starts at (0.6, 0) with no parent; SetParent below keeps that as its local
        // offset, so it stands 0.6 right of the player, or 0.6 left once the player's x scale is
        // -1.
        var gun = Obj("Gun", 0.6f, 0);
        var player = Obj("Player", 0, 0, "Player").Box(1, 1).Body(3).With<Animator>().With<SpriteRenderer>(s => s.sprite = new Sprite { name = "player" })
            .With<PlayerMovement>(p =>
            {
                // jumpParticle is public; the private serialized fields are filled by reflection
                // through Set.
                p.jumpParticle = Particles("JumpParticle");
                Set(p, "pauseSprite", new Sprite { name = "pause" });
                Set(p, "shootingPlacement", gun);
                Set(p, "bulletOB", Obj("PlayerBullet", 0, 0, "PMissile").Box(0.3f, 0.3f).Body(0).With<PlayerBullet>().AsPrefab());
            });
        gun.transform.SetParent(player.transform);
        Obj("Main Camera", 0, 0, "MainCamera").With<Camera>().With<CameraMovement>(c => Set(c, "locationOb", player));
        // 130 wide round x 50, the ground spans x -15 to 115 with its top at y -0.5, so the 1-high
        // player rests with its centre at y 0.
        Obj("Ground", 50, -5.5f, "Ground").Box(130, 10);
        // The trigger lies at y -20 across x -100 to 200, so anything that falls past either end
        // of the ground meets it.
        Obj("DeathFall", 50, -20).Box(300, 2, true).With<DeathFall>();
        Obj("HealthText", 0, 0).With<TextMeshProUGUI>().With<editHealthText>();
        Obj("StatsText", 0, 0).With<TextMeshPro>().With<ChangeTeextScript>();
        Obj("MouseFollower", 0, 0).With<FollowMouse>();
        // The mask and filter are made inactive at once, so GameObject.Find misses them until
        // something activates them.
        Obj("RevealMask", 0, 0).With<RevealMask>(r => { r.maskOB = Obj("Mask", 0, 0).Hidden(); r.filterOB = Obj("Filter", 0, 0).Hidden(); });

        var canvas = Obj("GearCanvas", 0, 0).Hidden();
        Collectable("Gear", 5).With<GearScript>(g => g.canvas = canvas);
        Collectable("ParkourEnding", 10).With<EndingScript>(e => e.advancedPortal = portal);
        Collectable("EndGoal", 15);
        var box = Obj("Box", 20, 3).Box(2, 1).Hidden();
        Obj("BoxTrigger", 20, 0).Box(1, 2, true).With<BoxTriggerEvents>(b => b.boxAppear = box);
        Obj("ZoomZone", 25, 0).Box(2, 4, true).With<ChangeCamera>(c => c.newValue = 8);

        Obj("Dest1", 36, 0);
        Obj("Dest2", 44, 0);
        Enemy(40, enemyBullet);
        Obj("EnemySpawner", 40, 0).With<EnemySpawnerScript>(s =>
        {
            s.maxStageEnemies = 2;
            s.timeDeffer = 5;
            s.objectSpawn = enemy;
            s.spawnPos = new[] { new Vector3(38, 0), new Vector3(42, 0) };
        });

        var arenaWall = Obj("ArenaWall", 57, 1.5f).Box(1, 4).Hidden();
        Obj("ArenaTrigger", 60, 0).Box(2, 4, true).With<ArenaStartScript>(a =>
        {
            a.maxStageEnemies = a.totalEnemies = 3;
            a.timeDeffer = 1;
            a.spawnPos = new[] { new Vector3(63, 0), new Vector3(66, 0) };
            a.ob = enemy;
            a.wallPlacement = arenaWall;
            a.arenaWin = Win("ArenaWinObject", portal);
            a.dodgeWinLocation = new Vector3(64, 0);
        });
        Obj("ArenaCounter", 0, 0).With<TextMeshProUGUI>().With<ArenaTextUpdate>();

        var speedWall = Obj("SpeedWall", 77, 1.5f).Box(1, 4).Hidden();
        Obj("SpeedArena", 80, 0).Box(2, 4, true).With<SpeedArenaGame>(s =>
        {
            s.totalEnemies = 5;
            s.timeDeffer = 0.5f;
            s.spawnPos = new[] { new Vector3(82, 8), new Vector3(88, 8) };
            s.ob = Obj("FallingObject", 0, 0).Box(0.5f, 0.5f).Body(1).With<FallingObjectScript>().AsPrefab();
            s.wallPlacement = speedWall;
            s.arenaWin = Win("SpeedWinObject", portal);
            s.speedWinLocation = new Vector3(85, 0);
        });
    }

    /// <summary>
    /// Two colliders: a solid 1 by 1 box and a 12 by 3 trigger round it;
    /// GetComponent&lt;Collider2D&gt; returns the solid one, added first, and Physics2D never pairs
    /// the two, as they share one object.
    /// </summary>
    static GameObject Enemy(float x, GameObject bullet) => Obj("Enemy", x, 0, "Enemy").Box(1, 1).Box(12, 3, true).Body(1).With<EnemyScript>(e =>
    {
        e.enemyHealth = 25;
        e.enemySpeed = 5;
        e.bulletOB = bullet;
        e.deathParticles = Particles("DeathParticles");
    });

    static GameObject Win(string name, GameObject portal) => Collectable(name, 0).With<EndingScript>(e => e.advancedPortal = portal).AsPrefab();

    /// <summary>Collected with E by a player within 1.5 units.</summary>
    static GameObject Collectable(string name, float x) => Obj(name, x, 0, "Collectable").Box(2, 2, true);

    static GameObject Particles(string name) => Obj(name, 0, 0).With<ParticleSystem>().With<ParticlePlay>().With<SelfDestroy>(s => s.timeDestroy = 0.5f).AsPrefab();

    /// <summary>
    /// The GameObject constructor adds the object to Engine.objects, so each call puts it in the
    /// scene being built.
    /// </summary>
    static GameObject Obj(string name, float x, float y, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y);
        return o;
    }

    /// <summary>
    /// Adds a component even if the object already has one of that type, which is how Enemy gets
    /// two colliders, runs the optional setter on it and returns the object for chaining.
    /// </summary>
    static GameObject With<T>(this GameObject o, Action<T> set = null) where T : Component, new()
    {
        var component = o.AddComponent<T>();
        set?.Invoke(component);
        return o;
    }

    static GameObject Box(this GameObject o, float width, float height, bool trigger = false) => o.With<Collider2D>(c => { c.size = new Vector2(width, height); c.isTrigger = trigger; });

    static GameObject Body(this GameObject o, float gravity) => o.With<Rigidbody2D>(b => b.gravityScale = gravity);

    static GameObject Hidden(this GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    /// <summary>Sets a private [SerializeField] field, as Unity's scene loader does.</summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}

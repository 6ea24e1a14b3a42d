// The start, in Unity's place: lays out the scenes, turns typed lines into key presses, prints the screen.
using System;
using System.Linq;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Builds and prints scene 0, then treats each line read from standard input as one command and
    /// prints the scene after it; the loop ends when input runs out and ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Start();
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Play(line);
            Show();
        }
    }

    public static void Start()
    {
        // Host.Load calls buildScene, so the hook must be set before Load; later scene changes
        // made in Host.Frame use the same hook.
        Host.buildScene = Build;
        Host.Load(0);
    }

    // One typed line, as the README tells.
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // Horizontal is reset on every line, so a direction lasts only for that line's frames.
        // Keys added to Host.pressed are cleared after the first frame, so "jump 30" presses jump
        // once and then runs 30 frames.
        Host.horizontal = 0;
        // Title exists only outside scene 1. Because of ?., a null title skips the whole call,
        // including int.Parse(words[++i]), so in scene 1 "click 1" leaves the 1 to be read as a
        // frame count.
        var title = GameObject.Find("Title")?.GetComponent<Title>();
        for (int i = 0; i < words.Length; i++)
        {
            switch (words[i])
            {
                case "left": Host.horizontal = -1; break;
                case "right": Host.horizontal = 1; break;
                case "jump": Host.pressed.Add(KeyCode.Space); break;
                case "e": Host.pressed.Add(KeyCode.E); break;
                case "q": Host.pressed.Add(KeyCode.Q); break;
                case "r": Host.pressed.Add(KeyCode.R); break;
                case "click": title?.SceneSwitch(int.Parse(words[++i])); break;
                case "score": title?.ModifiedScore(int.Parse(words[++i])); break;
                // Any other word that parses as an integer sets the frame count, and the last one
                // wins; other words are ignored. For example, "right jump 30" sets horizontal 1,
                // presses Space and runs 30 frames.
                default: frames = int.TryParse(words[i], out var n) ? n : frames; break;
            }
        }
        // A count of zero or less runs no frame.
        for (int f = 0; f < frames; f++)
        {
            Host.Frame();
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Host.scene);
        foreach (var o in Host.objects)
        {
            Vector2 p = o.transform.position;
            var sprite = o.GetComponent<SpriteRenderer>();
            var anim = o.GetComponent<Animator>();
            var mesh = o.GetComponent<TextMesh>();
            Console.WriteLine($"  {o.name} ({p.x:0.00}, {p.y:0.00})" + (sprite != null ? " flipX=" + sprite.flipX : "")
                + string.Concat(anim?.bools.Select(b => $" {b.Key}={b.Value}") ?? new string[0]) + (mesh != null ? " text=" + mesh.text : ""));
        }
    }

    /// <summary>
    /// Every scene other than 1 holds only a Title with text: scene 0 shows "click 1 to play" and
    /// any other scene shows "you win". Scene 1 is the level, laid out between the walls at x -10
    /// and 90.
    /// </summary>
    public static void Build(int scene)
    {
        if (scene != 1)
        {
            var title = Add("Title", 0, 0, 0, 0).AddComponent<Title>();
            title.scoretext = title.gameObject.AddComponent<TextMesh>();
            title.scoretext.text = scene == 0 ? "click 1 to play" : "you win";
            return;
        }
        // The ground is centred at x 40 with width 102, so it spans -11 to 91 with its top at y 0.
        // Layer 8 is the only bit in the player's mask (1 << 8), so a Linecast with that mask
        // meets only the ground.
        Add("Ground", 40, -1, 102, 2, "ground").layer = 8;
        Add("Wall", -10, 5, 1, 12, "Wall");
        Add("Wall", 90, 5, 1, 12, "Wall");

        // With height 2 at y 1, the player's bottom rests on the ground top at y 0.
        var player = Add("Player", 0, 1, 1, 2, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        var control = player.AddComponent<Player>();
        control.speed = 5;
        control.jumpheight = 600;
        control.mask = 1 << 8;
        var gun = player.AddComponent<GUUUN>();
        gun.bulletRParent = Add("Muzzle R", 1, 0, 0, 0);
        gun.bulletLParent = Add("Muzzle L", -1, 0, 0, 0);
        // Add placed the muzzles while they had no parent, so their local offsets are (1, 0) and
        // (-1, 0), and they follow the player one unit to either side.
        gun.bulletRParent.transform.parent = gun.bulletLParent.transform.parent = player.transform;
        // Both bullets are prefabs kept out of Host.objects, so only their clones fly. The speed
        // set below is copied into each clone.
        gun.bulletR = Bullet("BulletR").AddComponent<BulletR>().gameObject;
        gun.bulletL = Bullet("BulletL").AddComponent<BulletL>().gameObject;
        gun.bulletR.GetComponent<BulletR>().bulletSpeed = gun.bulletL.GetComponent<BulletL>().bulletSpeed = 8;

        Add("Main Camera", 0, 0, 0, 0).AddComponent<MainCamera>();
        // As a trigger, the hazard sends OnTriggerEnter2D and never pushes the player out.
        Add("Hazard", 8, 0.25f, 1, 0.5f, "Hazard").GetComponent<Collider2D>().isTrigger = true;

        var spawner = Add("Enemy Spawner", 25, 1, 0, 0).AddComponent<EnemySpawner>();
        spawner.respawnTime = 2;
        // The template leaves the scene before its Rigidbody2D and Enemy are added; Instantiate
        // still copies them because it copies the component list as it stands at that time.
        spawner.Enemy = Add("Enemy", 25, 1, 1, 2, "Enemy").Prefab();
        spawner.Enemy.AddComponent<Rigidbody2D>();
        spawner.Enemy.AddComponent<Enemy>().speed = 2;
        Add("Door 1", 30, 5, 1, 12, "Door 1");

        var boss = Add("Boss", 50, 1.5f, 2, 3, "Enemy");
        // Its trigger collider means Step never pushes the boss out of other colliders, and
        // gravity 0 keeps it at y 1.5.
        boss.GetComponent<Collider2D>().isTrigger = true;
        boss.AddComponent<Rigidbody2D>().gravityScale = 0;
        boss.AddComponent<SpriteRenderer>();
        var script = boss.AddComponent<Boss>();
        script.speed = 1;
        script.doorToDestroy = Add("Door", 70, 5, 1, 12, "Door");
        Add("Door 2", 80, 1, 1, 2, "Door 2").GetComponent<Collider2D>().isTrigger = true;
    }

    // An object at (x, y); a width and height give it a box collider.
    static GameObject Add(string name, float x, float y, float width, float height, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        // A width of zero gives no collider, as used for the muzzles, camera, spawner and title.
        if (width > 0)
        {
            o.AddComponent<Collider2D>().size = new Vector2(width, height);
        }
        return o;
    }

    static GameObject Bullet(string name)
    {
        var bullet = Add(name, 0, 0, 0.5f, 0.5f, "bullet").Prefab();
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        return bullet;
    }
}

/*
 * Drives the game from a console: Main prints the scene that Start returns, then passes each input
 * line to Run and prints its reply. Start keeps the target points, hands Build to Engine as the
 * loader, loads scene 0 and runs one frame. Build runs again on every reload and refills the
 * static fields. Run turns one command into a click, a direct InfectPatients call or a wait,
 * advances whole frames and returns Scene, which reads what Build stored. Start must come before
 * Run or Scene, since both read those fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example start: builds in code the level that a scene would hold, with blank placeholders for
/// art, and feeds the player's commands to the engine stand-in's frame loop.
/// </summary>
public static class Program
{
    const float FrameTime = 0.02f;
    static string[] targets;
    static List<GameObject> characters = new List<GameObject>();
    static GameObject arrow;
    static GameObject titleText;

    public static void Main(string[] args)
    {
        Console.WriteLine(Start(args));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Targets at the given "x,z" points (none given: 2,0 4,3 12,0); builds scene 0 and runs its
    /// first frame.
    /// </summary>
    public static string Start(params string[] args)
    {
        // Kept in a field because Build runs again on every reload of the level, and each reload
        // must place the same targets.
        targets = args.Length > 0 ? args : new[] { "2,0", "4,3", "12,0" };
        Engine.Loader = Build;
        Engine.Load(0);
        Engine.Frame(FrameTime);
        return Scene();
    }

    /// <summary>
    /// One command: "click X Z", "detonate" (the level's detonate button) or "wait S".
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // seconds starts at one frame, so click and detonate advance a single frame; only a wait
        // command overwrites it.
        float x, z, seconds = FrameTime;
        // The stub camera maps screen (x, y) to ground (x, z), so Z goes in the y slot: "click 3
        // 4" aims at ground x 3, z 4. A click with unreadable numbers falls through to the error
        // below.
        if (words.Length == 3 && words[0] == "click" && Number(words[1], out x) && Number(words[2], out z))
        {
            Engine.Click(new Vector3(x, z, 0));
        }
        else if (words.Length == 1 && words[0] == "detonate")
        {
            ((GameController)UnityEngine.Object.FindObjectOfType(typeof(GameController))).InfectPatients();
        }
        else if (words.Length != 2 || words[0] != "wait" || !Number(words[1], out seconds))
        {
            // No frame runs when the command can't be read.
            return "can't read: " + line;
        }
        // Rounds to whole frames: "wait 2.5" gives 125 frames, "wait 0.01" rounds to 0 and runs
        // none, and a negative wait runs none.
        for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; --frames)
        {
            Engine.Frame(FrameTime);
        }
        return Scene();
    }

    static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// The loader that SceneManager calls: every build index gets the same level.
    /// </summary>
    static void Build(int buildIndex)
    {
        // Centred at y -0.5 and 1 high, the ground's top is at y 0 and it spans x and z from -50
        // to 50; a click at 200 200 hits nothing.
        GameObject ground = new GameObject("Ground");
        ground.tag = "Ground";
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        follow.Offset = new Vector3(0, 10, -6);
        follow.speed = 5;
        // The camera starts at its offset from patient zero at the origin; its height of 10 is
        // where click rays start.
        cam.transform.position = follow.Offset;

        new GameObject("GameController").AddComponent<GameController>();

        GameObject explosion = new GameObject("explosion");
        explosion.AddComponent<Attack>();
        for (int i = 0; i < 3; ++i)
        {
            new GameObject("blank").transform.SetParent(explosion.transform);
        }
        // Taken out of the live scene, this explosion's Attack is not run itself; only copies made
        // from it by Instantiate join the frame loop.
        Engine.Prefab(explosion);
        GameObject radius = Engine.Prefab(new GameObject("radius"));

        characters.Clear();
        Patient0 patient = Character("Patient0", Vector3.zero).AddComponent<Patient0>();
        patient.explosion = explosion;
        patient.radius = radius;
        foreach (string xz in targets)
        {
            // Each point must be "x,z": a point with no comma or an unreadable number throws here,
            // inside Engine.Load.
            string[] point = xz.Split(',');
            CultureInfo c = CultureInfo.InvariantCulture;
            GameObject go = Character("Target " + xz, new Vector3(float.Parse(point[0], c), 0, float.Parse(point[1], c)));
            go.tag = "Target";
            Target target = go.AddComponent<Target>();
            target.explosion = explosion;
            target.radius = radius;
        }

        arrow = new GameObject("TargetingArrow");
        arrow.tag = "TargetingArrow";
        arrow.AddComponent<TargetingArrow>();
        arrow.AddComponent<Animator>();

        titleText = new GameObject("Title");
        titleText.AddComponent<Text>().color = new Color(1, 1, 1, 1);
        titleText.AddComponent<title>().FUNKY = new GameObject("FUNKY");
    }

    /// <summary>
    /// Builds one character with its components and a model child that carries the highlight, and
    /// adds it to the list Scene prints in creation order, patient zero first.
    /// </summary>
    static GameObject Character(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box spans y 0 to 2 over a 1 by 1 square, so a click ray at a character's x, z meets
        // its top at y 2 before the ground: the click lands on the character.
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        go.AddComponent<SpriteRenderer>();
        GameObject model = new GameObject("model");
        // SetParent keeps world positions, so the model is placed first; from then on, moving the
        // character moves the model with it.
        model.transform.position = position;
        model.transform.SetParent(go.transform);
        model.AddComponent<SkinnedMeshRenderer>();
        model.AddComponent<HighlightCountdown>();
        characters.Add(go);
        return go;
    }

    /// <summary>
    /// The scene as the player sees it, a line for patient zero and each target that is left.
    /// </summary>
    public static string Scene()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + SceneManager.GetActiveScene().buildIndex);
        Vector3 cam = Camera.main.transform.position;
        s.AppendLine("camera " + Fixed(cam.x) + " " + Fixed(cam.y) + " " + Fixed(cam.z));
        foreach (GameObject go in characters)
        {
            if (!go)
            {
                continue;
            }
            s.Append(go.name + " " + Point(go.transform.position) + " " + go.tag);
            Target target = go.GetComponent<Target>();
            if (target)
            {
                s.Append(target.IsHealthy() ? " healthy" : target.isHost() ? " host" : " infected");
            }
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                // Instantiate adds "(Clone)" to the radius prefab's name, so this finds a copied
                // ring among the children.
                if (go.transform.GetChild(i).gameObject.name == "radius(Clone)")
                {
                    s.Append(" ring");
                }
            }
            foreach (string state in new[] { "Zombie", "DeathN", "DeathE" })
            {
                if (go.GetComponent<Animator>().GetBool(state))
                {
                    s.Append(" " + state);
                }
            }
            HighlightCountdown highlight = go.GetComponentInChildren<HighlightCountdown>();
            if (highlight.StartHighlight)
            {
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                highlight.GetComponent<Renderer>().GetPropertyBlock(block);
                Color outline = block.GetColor("_OutlineColor");
                s.Append(" outline " + Fixed(outline.r) + " " + Fixed(outline.g) + " " + Fixed(outline.b));
            }
            s.AppendLine();
        }
        // A trigger stays set in the stub animator, so "rotated" can show long after the click
        // that set it.
        s.AppendLine("arrow " + Point(arrow.transform.position) + (arrow.GetComponent<Animator>().GetBool("RotateArrows") ? " rotated" : ""));
        bool funky = titleText.GetComponent<title>().FUNKY.activeSelf;
        s.Append("title FUNKY " + (funky ? "shown" : "hidden") + " alpha " + Fixed(titleText.GetComponent<Text>().color.a));
        return s.ToString();
    }

    static string Point(Vector3 v)
    {
        return Fixed(v.x) + " " + Fixed(v.z);
    }

    static string Fixed(float value)
    {
        // Two decimals in invariant culture: 0.5 prints as "0.50", -6 as "-6.00".
        return value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}

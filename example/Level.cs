// The engine's part of a scene, which Unity would load from the editor: builds a level from the
// game's own classes with their serialized fields set, and runs it frame by frame.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the key objects of the built scene for the commands and for the printed state. Only one
/// level can run at a time, because the constructor calls Engine.Clear, which empties the shared
/// scene and restarts the clock.
/// </summary>
public class Level
{
    /// <summary>
    /// Seconds of game time per frame at timeScale 1. Wait divides by this, so one second is 50
    /// frames.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Lane positions from bottom to top. Index 2 (y 0) is the middle lane, where the live player
    /// starts, and NewSpawners reuses each y with x set to 12.
    /// </summary>
    public static readonly Vector2[] Lanes = { new Vector2(-6, -4), new Vector2(-6, -2), new Vector2(-6, 0), new Vector2(-6, 2), new Vector2(-6, 4) };

    public GameObject Camera;
    public GameObject Player;
    public GameManager Manager;
    public GameObject Background;
    public Text Health;
    public Text Points;
    public Text Message;
    public GameObject CubeItem;
    public GameObject CircleItem;
    public GameObject TriangleItem;
    /// <summary>
    /// The tutorial's: the spawners and blow-up that messagesManager switches; the Impossible level's: its spawners.
    /// </summary>
    public GameObject[] Switched;
    public GameObject SpawnPosition;
    /// <summary>
    /// Counts the Engine.Events entries already printed, so PrintEvents only writes the new ones.
    /// </summary>
    int _printed;

    Level(float pPointsGoal, float pHealthDrain)
    {
        // Must come first: this empties the scene, events, timers, clock and random seed, so
        // nothing from an earlier level keeps running.
        Engine.Clear();
        // The MainCamera tag is what lets Camera.main find this object.
        Camera = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera.AddComponent<Camera>();
        // shakeCamera gets the camera's own Animator as its _camShake.
        Engine.Set(Camera.AddComponent<shakeCamera>(), "_camShake", Camera.AddComponent<Animator>());
        GameObject painLight = new GameObject("Pain Light");
        painLight.transform.parent = Camera.transform;
        // The light is a child of the camera and starts switched off.
        painLight.AddComponent<Light>().enabled = false;

        Background = new GameObject("Background");
        Background.AddComponent<SpriteRenderer>().color = new Color(0.3f, 0.2f, 0.5f);
        VarIntensity intensity = Background.AddComponent<VarIntensity>();
        Engine.Set(intensity, "_redMin", 0.2f);
        Engine.Set(intensity, "_redMax", 0.6f);
        Engine.Set(intensity, "_alphaMin", 0.5f);
        Engine.Set(intensity, "_alphaMax", 1f);

        Manager = new GameObject("GameManager").AddComponent<GameManager>();
        Engine.Set(Manager, "_healthText", Health = NewText("Health"));
        Engine.Set(Manager, "_pointsText", Points = NewText("Points"));
        Points.text = "0";
        Message = NewText("Message");
        Engine.Set(Manager, "_pointsGoal", pPointsGoal);
        // One particle prefab is shared by the particleMove field of all four players.
        GameObject particle = new GameObject("particleMove", true);
        // These are the three prefabs GameManager copies when the player changes shape. Passing
        // true keeps them out of the frame loop.
        Engine.Set(Manager, "_playerCube", NewPlayer("PlayerCube", "cube", pHealthDrain, particle, true));
        Engine.Set(Manager, "_playerCircle", NewPlayer("PlayerCircle", "circle", pHealthDrain, particle, true));
        Engine.Set(Manager, "_playerTriangle", NewPlayer("PlayerTriangle", "triangle", pHealthDrain, particle, true));
        // This is the only live player at the start: a cube that is not a prefab. It is placed in
        // the middle lane, and its lane index is set to match.
        Player = NewPlayer("PlayerCube", "cube", pHealthDrain, particle, false);
        Player.transform.position = Lanes[2];
        Player.GetComponent<PlayerController>()._PositionActual = 2;

        // Items are prefabs too, so only the copies that spawners make will play.
        CubeItem = NewItem("cube");
        CircleItem = NewItem("circle");
        TriangleItem = NewItem("triangle");
    }

    public static Level Tutorial()
    {
        // Passes 0 as the points goal, which GameManager reads as no goal, and 0 as the
        // _iHealth2Update of every player.
        Level level = new Level(0, 0);
        messagesManager manager = level.NewMessages<messagesManager>();
        level.Switched = new[]
        {
            NewSpawners("Cubes", 2, 0.5f, 0, level.CubeItem),
            NewSpawners("Circles", 3, 0.8f, 0, level.CircleItem),
            NewSpawners("Triangles", 3.5f, 0.6f, 0, level.TriangleItem),
            NewSpawners("ColumnCircles", 4, 0, 0, level.CircleItem),
            new GameObject("BlowUp"),
        };
        // These names are in the same order as Switched. Each object starts inactive and is handed
        // to the messagesManager field of the same name, so the two lists must stay aligned.
        string[] fields = { "spawnCubes", "spawnCircles", "spawnTriangles", "spawnColumnCircles", "blowUp" };
        for (int i = 0; i < fields.Length; i++)
        {
            level.Switched[i].SetActive(false);
            Engine.Set(manager, fields[i], level.Switched[i]);
        }

        // A prefab whose transfomObject2 turns the player into a circle, with flash on.
        GameObject transformer = new GameObject("Transformer", true);
        transformer.AddComponent<Collider2D>();
        transfomObject2 transform = transformer.AddComponent<transfomObject2>();
        Engine.Set(transform, "_transformInto", "circle");
        Engine.Set(transform, "_flash", true);
        GameObject luz = new GameObject("luz");
        luz.transform.parent = transformer.transform;
        // The luz child of the transformer starts inactive.
        luz.SetActive(false);
        level.SpawnPosition = new GameObject("SpawnPosition");
        level.SpawnPosition.transform.position = Lanes[3];
        // The spawn point sits at lane 3 (y 2) and holds the transformer prefab as its item.
        level.SpawnPosition.AddComponent<SpawnPosition>()._floatingItem = transformer;
        return level;
    }

    public static Level Impossible()
    {
        // Sets a points goal of 800 and gives -1 to the _iHealth2Update of every player.
        Level level = new Level(800, -1);
        // Connects the messages to GameManager, so point updates, game over and victory reach
        // them.
        Engine.Set(level.Manager, "_messagesImpossible", level.NewMessages<MessagesImpossible>());
        // One set of spawners with all three items, active from the start. For example, lane 0
        // gets interval 4 s and lane 4 gets 4 + 4 × 0.5 = 6 s, each with _increaseSpawn 0.05.
        level.Switched = new[] { NewSpawners("Items", 4, 0.5f, 0.05f, level.CubeItem, level.CircleItem, level.TriangleItem) };
        return level;
    }

    static Text NewText(string pName) => new GameObject(pName).AddComponent<Text>();

    /// <summary>
    /// Reads Message, so it must run after the constructor has made that Text, as both levels do.
    /// </summary>
    T NewMessages<T>() where T : MonoBehaviour, new()
    {
        GameObject messages = new GameObject("Messages");
        // The messages object plays its sound from a clip named ding.
        messages.AddComponent<AudioSource>().clip = new AudioClip { name = "ding" };
        T script = messages.AddComponent<T>();
        Engine.Set(script, "myMessage", Message);
        return script;
    }

    static GameObject NewPlayer(string pName, string pCharacter, float pHealthDrain, GameObject pParticle, bool pPrefab)
    {
        // The Player tag lets ToString find the live player. Prefabs are never live, so
        // FindWithTag skips them.
        GameObject player = new GameObject(pName, pPrefab) { tag = "Player" };
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        PlayerController controller = player.AddComponent<PlayerController>();
        Engine.Set(controller, "_positionsAvailable", Lanes);
        Engine.Set(controller, "_actualCharacter", pCharacter);
        Engine.Set(controller, "_speed", 10f);
        Engine.Set(controller, "_iHealth2Update", pHealthDrain);
        // The heal and hurt clips show up in Engine.Events by these names when played.
        Engine.Set(controller, "_playMoreHealth", new AudioClip { name = "heal" });
        Engine.Set(controller, "_playLessHealth", new AudioClip { name = "hurt" });
        Engine.Set(controller, "particleMove", pParticle);
        return player;
    }

    static GameObject NewItem(string pTag)
    {
        // Name and tag are both the shape word, such as "cube".
        GameObject item = new GameObject(pTag, true) { tag = pTag };
        item.AddComponent<Collider2D>();
        item.AddComponent<FloatingItem>();
        return item;
    }

    /// <summary>
    /// One spawner a lane, right of the screen, each lane's interval longer by pStagger.
    /// </summary>
    static GameObject NewSpawners(string pName, float pInterval, float pStagger, float pIncrease, params GameObject[] pItems)
    {
        // Example for the tutorial's Cubes (interval 2, stagger 0.5): children Cubes0 to Cubes4
        // get intervals 2, 2.5, 3, 3.5 and 4 s. All five children share the same pItems array.
        GameObject spawners = new GameObject(pName);
        for (int lane = 0; lane < Lanes.Length; lane++)
        {
            GameObject child = new GameObject(pName + lane);
            child.transform.parent = spawners.transform;
            child.transform.position = new Vector2(12, Lanes[lane].y);
            Spawner spawner = child.AddComponent<Spawner>();
            spawner.floatingItemPatterns = pItems;
            Engine.Set(spawner, "_timeBetweenItems", pInterval + lane * pStagger);
            Engine.Set(spawner, "_increaseSpawn", pIncrease);
        }
        return spawners;
    }

    public void Frame()
    {
        // Advances one frame, then prints the events that frame produced.
        Engine.Frame(FrameTime);
        PrintEvents();
    }

    public void Wait(float pSeconds)
    {
        // Math.Round rounds halves to even. For example, 0.05 s is 2.5 frames and runs 2. A value
        // under 0.01 s, or a negative one, runs no frames.
        for (int i = 0; i < Math.Round(pSeconds / FrameTime); i++)
        {
            Frame();
        }
    }

    /// <summary>
    /// One touch in the upper or lower half of the screen.
    /// </summary>
    public void Tap(bool pUp)
    {
        // On a 1080-high screen the touch lands at 810 or 270. Engine.Frame clears it at the end
        // of the frame, so it counts only once.
        Engine.Touch(Screen.height * (pUp ? 0.75f : 0.25f));
        Frame();
    }

    public void Escape()
    {
        // The key counts as pressed only during the frame run next.
        Engine.Key(KeyCode.Escape);
        Frame();
    }

    /// <summary>
    /// As the camera's animation event would.
    /// </summary>
    public void Shake()
    {
        // Runs no frame, so the clock stays put and only the events this call added get printed.
        Camera.GetComponent<shakeCamera>().camShake();
        PrintEvents();
    }

    void PrintEvents()
    {
        // Each event is printed once, stamped with the time after its frame rather than the moment
        // it happened.
        for (; _printed < Engine.Events.Count; _printed++)
        {
            Console.WriteLine($"{Time.time:0.00}s {Engine.Events[_printed]}");
        }
    }

    public override string ToString()
    {
        // Returns the first live Player in scene order. When none is live, both name and lane
        // print as "-".
        GameObject player = GameObject.FindWithTag("Player");
        string lane = player == null ? "-" : player.GetComponent<PlayerController>()._PositionActual.ToString();
        return $"{Time.time:0.00}s {Manager._gameStatus} player {player?.name ?? "-"} lane {lane} health {Health.text} points {Points.text}"
            + $" message \"{Message.text}\" background {Background.GetComponent<SpriteRenderer>().color}";
    }
}

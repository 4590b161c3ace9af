// The two scenes as code, the way the engine's scene files would hold them: objects, names,
// components, serialized values, layers and animation events. Nothing here decides a result.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// Program replaces this before the first Load; each Load hands the current value to the
        /// new ConnectionManager.
        /// </summary>
        public static string ServerURL = "http://localhost:5080";
        public static int PlayerID = 1;
        /// <summary>
        /// The names that Program's bare show command checks for.
        /// </summary>
        public static readonly string[] Panels = { "Tutorial", "CountDown", "WinResult", "LoseResult", "ComicPanel" };

        public static void Load(string scene)
        {
            // Old objects go first, and reseeding with 7 makes every load replay the same random
            // sequence; any name other than Minigame1 builds Minigame2, and EngineLoop.Load comes
            // last, once every object and field is set.
            EngineLoop.Unload();
            UnityEngine.Random.InitState(7);
            Add<PlayerInputManager>(Obj("PlayerInputManager"));
            if (scene == "Minigame1") Minigame1(); else Minigame2();
            EngineLoop.Load();
        }

        static void Minigame1()
        {
            GameObject sound = Obj("SoundManager");
            Add<AudioSource>(sound);
            Add<SoundManager>(sound);
            Add<ConnectionManager>(Obj("ConnectionManager"), "serverURL", ServerURL);
            Add<UserSessionData>(Obj("UserSessionData"), "userID", PlayerID);
            // Both stay empty until the end, where their managers need objects made in between.
            GameObject ui = Obj("UI"), manager = Obj("GameManager");

            GameObject player = Obj("Player", null, 0, 0, "Player");
            Body(player, true, 0);
            Box(player, 2, 0.4f);
            // SetTrigger("Defeat") on the player's Animator sends ResetBalls to the player one
            // second later.
            Anim(player, ("Defeat", 1, "ResetBalls", null));
            Add<Zone1.PlayerController>(player, "acceleration", 8f);
            Anim(Obj("Shield", player));

            // The ball sits under Balls at local y 0.5 on the Balls layer, with collider
            // bounciness 1 and its four colours set by field name.
            GameObject ball = Obj("Ball", Obj("Balls"), 0, 0.5f, "Balls");
            Body(ball, true, 0.005f);
            Box(ball, 0.4f, 0.4f, false, 1);
            Anim(ball);
            Add<SpriteRenderer>(ball);
            Add<Zone1.BallController>(ball, "baseSpeed", 6f, "speedMultiplayer", 1f, "normal", Color.white, "ultra", new Color(1, 0.5f, 0),
                "clon", new Color(0, 1, 1), "lenta", new Color(0.5f, 0, 1), "trailGradient", new Gradient());
            Add<ParticleSystem>(Obj("Trail", ball));

            GameObject robot = Obj("Robot", null, 0, 8, "Target");
            Box(robot, 2, 1.5f);
            // A Hit trigger sends ActivateAllWalls to the robot itself after 1.5 seconds; its
            // Shield starts inactive, one unit below.
            Anim(robot, ("Hit", 1.5f, "ActivateAllWalls", null));
            Add<SpriteRenderer>(robot);
            Add<Zone1.EnemyController>(robot);
            Box(Obj("Shield", robot, 0, -1, null, false), 3, 0.3f);

            // Four WallTypes, hits 1 to 4, stacked over the kick's line.
            int[][] waves = { new[] { 0, 1 }, new[] { 2 }, new[] { 3 }, new[] { 0, 0 }, new[] { 1 } };
            // Every wave starts inactive, so its bricks, though active themselves, are not active
            // in the hierarchy until their wave is switched on. Brick b of wave w is named
            // Wall{w+1}-{b+1} at y 3 + 1.2b: Wave1 holds Wall1-1 at 3 and Wall1-2 at 4.2. Add
            // turns the int type into the field's enum.
            GameObject waveRoot = Obj("Waves");
            for (int w = 0; w < waves.Length; w++)
            {
                GameObject wave = Obj("Wave" + (w + 1), waveRoot, 0, 0, null, false);
                for (int b = 0; b < waves[w].Length; b++)
                {
                    GameObject brick = Obj("Wall" + (w + 1) + "-" + (b + 1), wave, 0, 3 + 1.2f * b);
                    Box(brick, 2, 0.5f);
                    // A Destroyed trigger sends Delete to the brick after half a second.
                    Anim(brick, ("Destroyed", 0.5f, "Delete", null));
                    Add<Zone1.BrickController>(brick, "type", waves[w][b]);
                }
            }
            // The side walls span y -3 to 11 at x -9 and 9, the top wall sits at y 10, BottomLimit
            // is a trigger at y -2 with its controller, and LeftLimit and RightLimit are bare
            // markers at x -8 and 8.
            Box(Obj("LeftWall", null, -9, 4), 1, 14);
            Box(Obj("RightWall", null, 9, 4), 1, 14);
            Box(Obj("TopWall", null, 0, 10), 20, 1);
            Box(Obj("BottomLimit", null, 0, -2), 20, 1, true).gameObject.AddComponent<Zone1.BottomLimitController>();
            Obj("LeftLimit", null, -8, 0);
            Obj("RightLimit", null, 8, 0);

            // The parent is inactive, so the four drops stay inactive in the hierarchy while they
            // are handed to the spawner as its prefabs; their type is i + 1, so Ultra 1, Clon 2,
            // Lento 3, Ancho 4.
            GameObject prefabs = Obj("PowerUps", null, 0, 0, null, false);
            string[] kinds = { "Ultra", "Clon", "Lento", "Ancho" };
            var drops = new GameObject[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                drops[i] = Obj("PowerUp" + kinds[i], prefabs);
                Body(drops[i], false, 0);
                Box(drops[i], 0.5f, 0.5f, true);
                Add<Zone1.PowerUpController>(drops[i], "type", i + 1, "speed", 2f);
            }
            GameObject spawner = Obj("PowerUpSpawner", null, 0, 6, null, false);
            Add<Zone1.PowerUpSpawner>(spawner, "prefabs", drops, "minSecondsPerPowerUp", 4f, "maxSecondsPerPowerUp", 6f);
            // The spawner component is added on the line before, because this line hands it to
            // GameManager.
            Add<Zone1.GameManager>(manager, "startingLives", 3, "startingTime", 60f, "powerUpGenerator", spawner.GetComponent<Zone1.PowerUpSpawner>());

            GameObject door = Obj("Door", null, -6, 8);
            Anim(door);
            Add<Zone1.DoorController>(door);
            GameObject panel = Obj("Panel", null, 6, 8);
            Anim(panel);
            Add<Zone1.PanelController>(panel);

            Text lives = Label(ui, "Lives"), timer = Label(ui, "Timer"), stage = Label(ui, "Stage"), touches = Label(ui, "Touches");
            GameObject countDown = Obj("CountDown", ui, 0, 0, null, false);
            // Three seconds after CountDown's Animator is enabled, StartGame and Disable go to
            // CountDown and ActivateAllWalls goes to the robot.
            Anim(countDown, ("entry", 3, "StartGame", null), ("entry", 3, "ActivateAllWalls", robot), ("entry", 3, "Disable", null));
            Add<Zone1.TimerController>(countDown);
            GameObject win = Result(ui, "WinResult"), lose = Result(ui, "LoseResult");
            // Add returns the PressHandler, whose object then also gets a TwitterShare.
            Add<TwitterShare>(Add<PressHandler>(Obj("Share", win)).gameObject);
            // The tutorial shows Page1 first; ComicPanel starts closed, and its ComicController
            // shows only the first of the three pages each time it is enabled.
            GameObject tutorial = Obj("Tutorial", ui);
            Obj("Page1", tutorial);
            Obj("Page2", tutorial, 0, 0, null, false);
            GameObject comic = Obj("Comic", Obj("ComicPanel", ui, 0, 0, null, false));
            for (int i = 1; i <= 3; i++) Obj("Page" + i, comic);
            // The win and lose logos are found through each Result object's Logo child, and Arrows
            // starts inactive.
            Add<Zone1.UIManager>(ui, "lives", lives, "timer", timer, "stage", stage, "touches", touches, "countDown", countDown.transform,
                "winResult", win.transform, "loseResult", lose.transform, "arrows", Obj("Arrows", ui, 0, 0, null, false).transform,
                "tutoriales", tutorial.transform, "comic", Add<ComicController>(comic),
                "winLogo", win.transform.Find("Logo").GetComponent<PressHandler>(), "loseLogo", lose.transform.Find("Logo").GetComponent<PressHandler>());
        }

        static void Minigame2()
        {
            // This scene has no sound, connection or session objects, and its result panels are
            // bare, without score labels.
            GameObject manager = Obj("GameManager"), ui = Obj("UI");
            Add<Zone2.GameManager>(manager, "startingLives", 3, "startingTime", 60f);
            Add<Zone2.UIManager>(ui, "lives", Label(ui, "Lives"), "timer", Label(ui, "Timer"), "stage", Label(ui, "Stage"),
                "touches", Label(ui, "Touches"), "winResult", Obj("WinResult", ui, 0, 0, null, false).transform,
                "loseResult", Obj("LoseResult", ui, 0, 0, null, false).transform);
            // Unlike in Minigame1, CountDown starts active here.
            GameObject countDown = Obj("CountDown", ui);
            Anim(countDown, ("entry", 3, "StartGame", null), ("entry", 3, "Disable", null));
            Add<Zone2.TimerController>(countDown);

            GameObject player = Obj("Player", null, 0, 0, "Player");
            // The player is not kinematic and falls with gravity 1 between the floor at y -1 and
            // the ceiling at y 5.
            Body(player, false, 1);
            Box(player, 1, 1);
            Anim(player);
            Add<Zone2.PlayerController>(player, "jumpHeight", 2f, "jumpDistance", 5f, "gravityJump", 2f, "floorThreshold", 0.05f, "immunityTime", 1f);
            Box(Obj("Floor", null, 0, -1), 60, 1);
            Box(Obj("Ceiling", null, 0, 5), 60, 1);

            // The three parallax layers move at factors 0.2, 0.5 and 1; the enemies at x 8 and 20
            // and the coin at x 14 are children of Ground, so they move with it.
            Layer("Sky", 6, 0.2f);
            Layer("Hills", 2, 0.5f);
            GameObject ground = Layer("Ground", 0, 1);
            foreach (float x in new[] { 8f, 20f })
                Box(Obj("Enemy", ground, x, 0), 0.8f, 0.8f, true).gameObject.AddComponent<Zone2.EnemyController>();
            GameObject coin = Obj("Coin", ground, 14, 0, "Collectibles");
            Box(coin, 0.6f, 0.6f, true);
            Anim(coin);
        }

        static GameObject Layer(string name, float y, float factor)
        {
            GameObject layer = Obj(name, null, 0, y);
            // Sprite extents of (10, 5) give an area 20 wide and 10 high.
            Add<SpriteRenderer>(layer, "sprite", new Sprite { bounds = new Bounds { extents = new Vector3(10, 5) } });
            Add<Zone2.ParalaxMovement>(layer, "speed", factor);
            Add<Zone2.ParalaxRestart>(layer);
            return layer;
        }

        static GameObject Result(GameObject ui, string name)
        {
            GameObject result = Obj(name, ui, 0, 0, null, false);
            Label(Obj("Puntaje", result), "Value");
            Label(Obj("Record", result), "Value");
            Add<PressHandler>(Obj("Logo", result));
            return result;
        }

        static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string layer = null, bool active = true)
        {
            // activeSelf is set directly; a null layer means layer 0, and any other name goes
            // through LayerMask.NameToLayer.
            var o = new GameObject(name) { activeSelf = active, layer = layer == null ? 0 : LayerMask.NameToLayer(layer) };
            if (parent != null) o.transform.SetParent(parent.transform);
            // This is set after parenting, so x and y are relative to the parent.
            o.transform.localPosition = new Vector3(x, y);
            return o;
        }

        /// <summary>Adds the component and sets its fields, private ones too, by name.</summary>
        static T Add<T>(GameObject o, params object[] fields) where T : Component
        {
            T c = o.AddComponent<T>();
            // The fields come as name, value pairs. GetField finds T's own private fields and
            // inherited public ones, but not a base class's private ones. An unknown name leaves f
            // null, so SetValue throws NullReferenceException, and an odd count runs past the
            // array.
            for (int i = 0; i < fields.Length; i += 2)
            {
                FieldInfo f = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // An int meant for an enum field is converted first, because SetValue will not
                // take a plain int for an enum field: "type", 2 becomes the member whose value is
                // 2.
                f.SetValue(c, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, fields[i + 1]) : fields[i + 1]);
            }
            return c;
        }

        static Text Label(GameObject parent, string name) { return Add<Text>(Obj(name, parent)); }

        static void Body(GameObject o, bool kinematic, float gravityScale)
        {
            // isKinematic and gravityScale must be fields of Rigidbody2D, since Add looks them up
            // with GetField.
            Add<Rigidbody2D>(o, "isKinematic", kinematic, "gravityScale", gravityScale);
        }

        static BoxCollider2D Box(GameObject o, float width, float height, bool trigger = false, float bounce = 0)
        {
            // Each collider gets its own new PhysicsMaterial2D, with bounciness 0 unless one is
            // given.
            return Add<BoxCollider2D>(o, "size", new Vector2(width, height), "isTrigger", trigger, "sharedMaterial", new PhysicsMaterial2D { bounciness = bounce });
        }

        static void Anim(GameObject o, params (string, float, string, GameObject)[] events)
        {
            // Each event is (when, delay, function, target); a null target means the animator's
            // own object.
            Add<Animator>(o).events.AddRange(events);
        }
    }
}

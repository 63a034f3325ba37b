/*
 * The scene is built in code so the game scripts find every reference they read. Each object goes
 * through Make, which records it in objects; Panel also records roots in panels, and Slider
 * registers a handler in sliders. Host then looks objects up by name through Find and Under. The
 * constructor builds managers, camera, three boards with pieces and strikers, then the panels with
 * their controls, and finally hands the references to the GameManager. Order matters:
 * Find("strike") and Texts' lookup of turnBox only work after Controls and the turnBox have been
 * made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the engine's inspector would set it: managers, camera, panels,
/// the three boards with their pieces and strikers, and every reference the scripts read.
/// </summary>
public class Scene
{
    /// <summary>
    /// Every object Make creates, in creation order; Find and Show search this list.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// Root objects made through Panel, boards included, in creation order.
    /// </summary>
    public readonly List<GameObject> panels = new List<GameObject>();

    /// <summary>The handler each slider is wired to.</summary>
    public readonly Dictionary<Slider, Action> sliders = new Dictionary<Slider, Action>();

    /// <summary>
    /// Host.Show reads ads removal from this manager.
    /// </summary>
    public readonly GameManager manager;
    public readonly SoundManager sound;
    public readonly Camera camera;

    /// <summary>
    /// Both match-vs-match boards share the same offline board: practice and two-player use one
    /// piece set, each with its own striker.
    /// </summary>
    public Scene()
    {
        GameObject managerObject = Make("GameManager", null, tag: "GameManager");
        manager = managerObject.AddComponent<GameManager>();
        GameStats stats = managerObject.AddComponent<GameStats>();
        // Both sound settings start on.
        stats.IsSoundOn = stats.IsMusicOn = true;
        managerObject.AddComponent<InAppPurchases>();
        manager.p1Name = "Player 1";
        manager.p2Name = "Player 2";

        GameObject soundObject = Make("SoundManager", null);
        sound = soundObject.AddComponent<SoundManager>();
        sound.BGM = Make("music", soundObject).AddComponent<AudioSource>();
        sound.oneshot = Make("effects", soundObject).AddComponent<AudioSource>();
        sound.loop = Make("loop", soundObject).AddComponent<AudioSource>();
        sound.toggle1 = sound.toggle2 = true;
        // The clips are blank placeholders: the stand-in engine plays nothing, it logs the name.
        foreach (string clip in new[] { "mainMenuBGM", "gamePlayBGM", "button_Click", "strike", "pocket", "foul", "game_Win", "game_lose" })
        {
            // Each name must be a public field of SoundManager. The clip carries the same word as
            // its name.
            typeof(SoundManager).GetField(clip).SetValue(sound, new AudioClip { name = clip });
        }

        // Orthographic, looking down at the boards: screen y runs along the board's z.
        GameObject cameraObject = Make("MainCamera", null, new Vector3(0, 10, 0), tag: "MainCamera");
        // A 90-degree turn about x points the camera straight down.
        cameraObject.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 2.5 shows 5 world units from bottom to top.
        camera.orthographicSize = 2.5f;
        // Field of view starts at the menu value, 70. FieldOfView switches between 60 for games
        // and 70 for menus.
        camera.fieldOfView = 70;
        FieldOfView fieldOfView = cameraObject.AddComponent<FieldOfView>();
        fieldOfView.gameView = 60;
        fieldOfView.menuView = 70;

        Make("EventSystem", null).AddComponent<EventSystem>();
        Make("dragger", null).AddComponent<Drag>();
        // The token is tagged Player and has a 0.3-unit cube collider.
        Make("token", null, new Vector3(2.2f, 0.5f, 2.2f), tag: "Player").AddComponent<Collider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        Make("rotator", null, new Vector3(-2.2f, 0, 2.2f)).AddComponent<CameraRotate>();

        GameObject offlineBoard = Board("board", out GameObject rails, out GameObject[] pockets);
        GameObject[] pieces = Pieces<Piece>(offlineBoard, rails);
        GameObject freeStriker = Striker<Striker>(offlineBoard, rails);
        // Only the two offline-board strikers get DragRotatation.
        freeStriker.AddComponent<DragRotatation>();
        GameObject offlineStriker = Striker<Striker>(offlineBoard, rails);
        offlineStriker.AddComponent<DragRotatation>();

        // The online board's pockets are discarded; only the AI gameplay receives its board's
        // pockets.
        GameObject onlineBoard = Board("onlineBoard", out GameObject onlineRails, out _);
        GameObject[] onlinePieces = Pieces<OnlinePiece>(onlineBoard, onlineRails);
        GameObject onlineStriker = Striker<OnlineStriker>(onlineBoard, onlineRails);

        GameObject aiBoard = Board("aiBoard", out GameObject aiRails, out GameObject[] aiPockets);
        GameObject[] aiPieces = Pieces<AIPiece>(aiBoard, aiRails);
        GameObject aiStriker = Striker<AIStriker>(aiBoard, aiRails);

        GameObject mainMenu = Panel("mainMenu");
        // MainMenu's panel is its child "buttons", not the mainMenu object itself.
        mainMenu.AddComponent<MainMenu>().panel = Make("buttons", mainMenu);
        Panel("quit").AddComponent<Quit>();
        Panel("settings");
        Panel("instructions").AddComponent<Instructions>();
        Panel("rateUs");
        Panel("pause").AddComponent<Pause>();
        GameObject characterSelection = Panel("characterSelection");
        CharacterSelection selection = characterSelection.AddComponent<CharacterSelection>();
        selection.ai = Make("aiChoice", characterSelection);
        selection.multiplayer = Make("multiplayerChoice", characterSelection);
        selection.Anim = characterSelection.AddComponent<Animation>();

        GameObject practice = Panel("practice");
        Gameplay gameplay = practice.AddComponent<Gameplay>();
        gameplay.pieces = pieces;
        gameplay.striker = freeStriker;
        // Controls returns the pause Button. Practice stores its GameObject, while AI and online
        // store the Button.
        gameplay.pause = Controls(practice, freeStriker).gameObject;
        // The reset button is made after Controls, so it is a sibling of the sliders under
        // practice.
        Button("reset", practice, new Rect(0, 900, 100, 100));

        GameObject twoPlayer = Panel("twoPlayer");
        OfflineGameplay offline = twoPlayer.AddComponent<OfflineGameplay>();
        offline.pieces = pieces;
        offline.striker = offlineStriker;
        offline.board = offlineBoard;
        // The turnBox is made inactive before Texts runs, which puts turnChange under it.
        offline.turnBox = Make("turnBox", twoPlayer, active: false);
        Controls(twoPlayer, offlineStriker);
        Texts(twoPlayer, offline);

        GameObject computer = Panel("computer");
        AIGameplay ai = computer.AddComponent<AIGameplay>();
        ai.pieces = aiPieces;
        ai.striker = aiStriker;
        ai.offlineStriker = aiStriker.GetComponent<AIStriker>();
        ai.board = aiBoard;
        ai.pockets = aiPockets;
        ai.turnBox = Make("turnBox", computer, active: false);
        ai.pause = Controls(computer, aiStriker);
        // This lookup works only because Controls already made a "strike" button under computer.
        ai.strike = Find("strike", computer).GetComponent<Button>();
        Texts(computer, ai);

        GameObject online = Panel("online");
        OnlineGameplay onlineGameplay = online.AddComponent<OnlineGameplay>();
        onlineGameplay.pieces = onlinePieces;
        onlineGameplay.striker = onlineStriker;
        onlineGameplay.board = onlineBoard;
        // The online sliders sit under a CanvasGroup, so Host.Slide refuses them whenever that
        // group is not interactable.
        GameObject controls = Make("controls", online);
        onlineGameplay.controls = controls.AddComponent<CanvasGroup>();
        onlineGameplay.pause = Controls(controls, onlineStriker);
        onlineGameplay.restart = Button("restart", online, new Rect(800, 900, 100, 100));
        // Texts skips turnChange here, because this panel is named "online" and has no turnBox.
        Texts(online, onlineGameplay);

        manager.mainMenu = mainMenu;
        manager.quit = Find("quit");
        manager.settings = Find("settings");
        manager.instructions = Find("instructions");
        manager.rateUs = Find("rateUs");
        manager.pause = Find("pause");
        manager.characterSelection = characterSelection;
        manager.gameplay = practice;
        manager.offlineGameplay = twoPlayer;
        manager.aiGameplay = computer;
        manager.onlineGameplay = online;
        // gameOver is the last panel made and holds no objects.
        manager.gameOver = Panel("gameOver");
        manager.offlineBoard = offlineBoard;
        manager.onlineBoard = onlineBoard;
        manager.aiBoard = aiBoard;
        manager.freeStriker = freeStriker;
        manager.offlineStriker = offlineStriker;
        manager.aiStriker = aiStriker;
    }

    /// <summary>The object of that name, the shown one first.</summary>
    public GameObject Find(string name, GameObject under = null)
    {
        // When under is given, only objects at or below it count.
        IEnumerable<GameObject> named = objects.Where(o => o.name == name && (under == null || Under(o, under)));
        // The active match is preferred, then the earliest made. All four strikers are named
        // "striker"; with none shown, Find("striker") returns the practice striker, made first. No
        // match at all throws ArgumentException.
        return named.FirstOrDefault(o => o.activeInHierarchy) ?? named.FirstOrDefault() ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>Whether the object is the ancestor or stands under it.</summary>
    public static bool Under(GameObject o, GameObject ancestor)
    {
        // The walk starts at o itself, so Under(x, x) is true.
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            if (t.gameObject == ancestor)
            {
                return true;
            }
        }
        return false;
    }

    GameObject Make(string name, GameObject parent, Vector3 position = default, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag };
        // A null parent leaves the object at the root.
        o.transform.parent = parent?.transform;
        o.transform.position = position;
        // Activation is set after parenting, so a child made inactive starts hidden however its
        // parent stands.
        o.SetActive(active);
        objects.Add(o);
        return o;
    }

    GameObject Panel(string name)
    {
        // Every panel, boards included, starts hidden.
        GameObject panel = Make(name, null, active: false);
        panels.Add(panel);
        return panel;
    }

    /// <summary>A board with its rails, four pockets at the corners and a bound (no box: never hit).</summary>
    GameObject Board(string name, out GameObject rails, out GameObject[] pockets)
    {
        GameObject board = Panel(name);
        // The rails stand at (2, 0, 0), beyond the pockets at ±1.5. Show treats a piece standing
        // there as pocketed.
        rails = Make("rails", board, new Vector3(2.0f, 0, 0));
        // Pockets: pocket1 (-1.5, 1.5), pocket2 (1.5, 1.5), pocket3 (-1.5, -1.5), pocket4 (1.5,
        // -1.5).
        pockets = new[] { (-1.5f, 1.5f), (1.5f, 1.5f), (-1.5f, -1.5f), (1.5f, -1.5f) }
            .Select((p, i) => Make("pocket" + (i + 1), board, new Vector3(p.Item1, 0, p.Item2), "Pocket")).ToArray();
        foreach (GameObject pocket in pockets)
        {
            pocket.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        }
        // The bound's collider keeps its default size.
        Make("bound", board, tag: "Bound").AddComponent<Collider>();
        return board;
    }

    /// <summary>Nineteen pieces in rings round the centre: pieces[0] the red (50), nine white (20), nine black (10).</summary>
    GameObject[] Pieces<T>(GameObject board, GameObject rails) where T : MonoBehaviour
    {
        GameObject[] pieces = new GameObject[19];
        for (int i = 0; i < 19; i++)
        {
            // Indices 1 to 6 step 60 degrees on the inner ring; indices 7 to 18 step 30 degrees on
            // the outer ring.
            double angle = i < 7 ? i * Math.PI / 3 : (i - 7) * Math.PI / 6;
            // Radius 0 puts the red at the centre, with 6 pieces at 0.12 and 12 at 0.24.
            float radius = i == 0 ? 0 : i < 7 ? 0.12f : 0.24f;
            // Odd i gives white (i+1)/2 and even i gives black i/2, so i=1 is white1, i=17 white9,
            // i=2 black1 and i=18 black9.
            string name = i == 0 ? "red" : i % 2 == 1 ? "white" + (i + 1) / 2 : "black" + i / 2;
            GameObject piece = Make(name, board, new Vector3(radius * (float)Math.Cos(angle), 0, radius * (float)Math.Sin(angle)), "ActivePiece");
            piece.AddComponent<Rigidbody>();
            piece.AddComponent<MeshCollider>().size = new Vector3(0.1f, 0.05f, 0.1f);
            // The script is dynamic, so rails and points bind by name at run time on whichever
            // piece type T is.
            dynamic script = piece.AddComponent<T>();
            Online<T>(piece);
            script.rails = rails;
            // Totals: 50 + 9×20 + 9×10 = 320 points on a board.
            script.points = i == 0 ? 50 : i % 2 == 1 ? 20 : 10;
            pieces[i] = piece;
        }
        return pieces;
    }

    GameObject Striker<T>(GameObject board, GameObject rails) where T : MonoBehaviour
    {
        // Each striker starts hidden at (0, 0.02, -1.2), tagged Striker.
        GameObject striker = Make("striker", board, new Vector3(0, 0.02f, -1.2f), "Striker", active: false);
        striker.AddComponent<Rigidbody>().useGravity = false;
        striker.AddComponent<MeshCollider>().size = new Vector3(0.15f, 0.05f, 0.15f);
        dynamic script = striker.AddComponent<T>();
        Online<T>(striker);
        script.rails = rails;
        script.knob = Make("knob", striker);
        script.aimAssist = Make("aimAssist", striker, active: false);
        script.positionAssist = Make("positionAssist", striker);
        return striker;
    }

    /// <summary>The online board's striker and pieces are networked objects.</summary>
    static void Online<T>(GameObject o)
    {
        // Only the online piece and striker types get a PhotonView.
        if (typeof(T) == typeof(OnlinePiece) || typeof(T) == typeof(OnlineStriker))
        {
            o.AddComponent<PhotonView>();
        }
    }

    /// <summary>
    /// The power, position and rotation sliders wired to the striker, its strike button and the pause
    /// button, along the bottom and the top of the screen; returns the pause button.
    /// </summary>
    Button Controls(GameObject panel, GameObject striker)
    {
        // The sliders and handler methods bind by name through dynamic dispatch, and the handlers
        // call back into this same script.
        dynamic script = striker.GetComponent<MonoBehaviour>();
        // The three sliders run along the bottom at left 0, 350 and 700, each 300 wide and 100
        // high.
        script.power = Slider("power", panel, 0, () => script.SetThrustValue());
        script.position = Slider("position", panel, 350, () => script.SetPositionValue());
        script.rotation = Slider("rotation", panel, 700, () => script.SetRotation());
        // The strike button sits above the row at (850, 150); pause takes the top-right corner at
        // (900, 900).
        Button("strike", panel, new Rect(850, 150, 150, 100));
        return Button("pause", panel, new Rect(900, 900, 100, 100));
    }

    Slider Slider(string name, GameObject panel, float left, Action handler)
    {
        Slider slider = Make(name, panel).AddComponent<Slider>();
        slider.screenRect = new Rect(left, 0, 300, 100);
        // This registration is what Host.Slide calls after setting the value.
        sliders[slider] = handler;
        return slider;
    }

    Button Button(string name, GameObject panel, Rect rect)
    {
        Button button = Make(name, panel).AddComponent<Button>();
        button.screenRect = rect;
        return button;
    }

    void Texts(GameObject panel, dynamic gameplay)
    {
        gameplay.p1 = Make("p1", panel).AddComponent<Text>();
        gameplay.p2 = Make("p2", panel).AddComponent<Text>();
        gameplay.p1.text = "Player 1 Points: 0";
        gameplay.p2.text = "Player 2 Points: 0";
        // Online has no turnBox; Find would throw there.
        if (panel.name != "online")
        {
            gameplay.turnChange = Make("turnChange", Find("turnBox", panel)).AddComponent<Text>();
        }
    }
}

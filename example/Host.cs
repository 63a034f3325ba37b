/*
 * Host builds the engine and the network server from a fresh state and loads the scene, then turns
 * each typed line into one action on scene objects found by name. Run splits a line into words and
 * hands them to a helper: Click calls a method by reflection, Slide moves a slider and calls its
 * handler, and Leave sends a trigger exit as physics would. Run then steps one frame. Wait steps
 * many frames, and Show prints the screen as text. Bad names, missing words and unparsable numbers
 * are printed as host errors, and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: loads the scene, steps the frame loop and turns typed commands into the
/// engine's input and into what its physics would report.
/// </summary>
public class Host
{
    /// <summary>
    /// Run prints this text for any unknown command word.
    /// </summary>
    public const string Commands = @"commands:
  click OBJECT METHOD [ARG]   a button or toggle: that public method of OBJECT or of one of its components
  slide SLIDER VALUE          moves a shown slider (power, position, rotation) and calls its handler
  key escape                  the back key, for one frame
  touch PHASE X Y             one finger for one frame (began, moved, ended); mouse X Y moves the pointer
  pocket OBJECT / out OBJECT  OBJECT leaves through a pocket / over the board's bound
  wait SECONDS                game time passes, frame by frame
  open / join                 another player opens a room / joins this player's room
  show                        the screen";

    public readonly Scene scene;

    /// <summary>Loads the scene and runs its first frame.</summary>
    public Host()
    {
        // Both resets come before new Scene, so the objects and components the scene creates start
        // from the reset state. The Step after them runs the first frame.
        Engine.Reset();
        PhotonServer.Reset();
        scene = new Scene();
        Engine.Step();
    }

    /// <summary>Runs one command; every command but wait and show is followed by one frame.</summary>
    public void Run(string line)
    {
        // Split drops empty entries, so "click  a  b" with doubled spaces still gives three words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line or a line starting with # does nothing, not even a frame.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                // With fewer than three words, words[2] throws IndexOutOfRangeException, which the
                // filter below reports. A fourth word, when present, becomes the single argument.
                case "click": Click(scene.Find(words[1]), words[2], words.Length > 3 ? words[3] : null); break;
                case "slide": Slide(scene.Find(words[1]).GetComponent<Slider>(), Number(words[2])); break;
                // Every word after key is ignored; the command always presses Escape.
                case "key": Engine.PressKey(KeyCode.Escape); break;
                // Parsing ignores case, so "Began" and "began" both work. An unknown phase throws
                // ArgumentException, which is reported.
                case "touch": Engine.Touch(Enum.Parse<TouchPhase>(words[1], true), new Vector2(Number(words[2]), Number(words[3]))); break;
                case "mouse": Engine.MovePointer(new Vector2(Number(words[1]), Number(words[2]))); break;
                case "pocket": Leave(scene.Find(words[1]), "Pocket"); break;
                case "out": Leave(scene.Find(words[1]), "Bound"); break;
                case "open": PhotonServer.OpenRoom(); break;
                case "join": PhotonServer.JoinRoom(); break;
                // wait and show return here and skip the single Step at the end.
                case "wait": Wait(Number(words[1])); return;
                case "show": Console.WriteLine(Show()); return;
                default: Console.WriteLine(Commands); return;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Console.WriteLine("host: " + e.Message);
            return;
        }
        // The frame after the action lets the scripts react before the next command.
        Engine.Step();
    }

    public void Wait(float seconds)
    {
        // Frames run = seconds / FrameTime, rounded to even at a midpoint. If FrameTime were 0.02,
        // "wait 1" would run 50 frames. The loop stops early once the game asks to quit.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.QuitRequested; i++)
        {
            Engine.Step();
        }
    }

    static float Number(string word)
    {
        // Invariant culture makes "0.5" parse the same in every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Click(GameObject target, string methodName, string arg)
    {
        // No argument matches only parameterless methods; one argument matches only one-parameter
        // methods.
        object[] args = arg == null ? new object[0] : new object[] { arg };
        // The GameObject itself is searched first, then its components in the order GetComponents
        // returns them.
        foreach (object o in new object[] { target }.Concat(target.GetComponents<Component>()))
        {
            // Only public methods are found, and of those with the same name and parameter count,
            // the first one wins.
            MethodInfo method = o.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                // The string is converted to the parameter's type, so "3" becomes int 3 for an int
                // parameter. A bad format throws FormatException, which Run reports.
                object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                method.Invoke(o, values);
                return;
            }
        }
        // Reached only when neither the object nor any of its components has a matching method.
        throw new ArgumentException(target.name + " has no method " + methodName);
    }

    /// <summary>A hidden slider, or one in a group that takes no input, does not move.</summary>
    void Slide(Slider slider, float value)
    {
        // Under counts the slider itself as well as its ancestors. Any CanvasGroup with
        // interactable false on that chain blocks the slide.
        bool blocked = scene.objects.Any(o => Scene.Under(slider.gameObject, o) && o.GetComponent<CanvasGroup>() is CanvasGroup g && !g.interactable);
        if (!slider.gameObject.activeInHierarchy || !slider.interactable || blocked)
        {
            throw new ArgumentException("slider " + slider.name + " is not shown or takes no input");
        }
        // The handler comes from Scene.sliders, filled by Scene.Slider, so only sliders created
        // there can be slid.
        slider.value = value;
        scene.sliders[slider]();
    }

    /// <summary>What the physics reports: the object leaves a pocket or the bound of its own board.</summary>
    void Leave(GameObject obj, string tag)
    {
        // The board is the root (parentless) ancestor of the object.
        GameObject board = scene.objects.First(o => o.transform.parent == null && Scene.Under(obj, o));
        // The first object with the tag under that board is picked, so "pocket" always reports
        // pocket1, the first one Board made.
        GameObject trigger = scene.objects.First(o => o.tag == tag && Scene.Under(o, board));
        // SendMessage calls OnTriggerExit on the object's scripts with the trigger's collider as
        // the argument.
        obj.SendMessage("OnTriggerExit", trigger.GetComponent<Collider>());
    }

    /// <summary>The shown panels with their texts, buttons and sliders, the strikers, camera, sound and ads.</summary>
    public string Show()
    {
        string screen = "";
        // Panels are roots, so activeSelf is all that decides whether one is shown.
        foreach (GameObject panel in scene.panels.Where(o => o.activeSelf))
        {
            // Panels with no script component, such as the boards, also print their turn about y.
            // The board's turn is where the two-player turn animation shows.
            screen += panel.name + (panel.GetComponent<MonoBehaviour>() == null ? string.Format(" (turned {0:F0})", panel.transform.rotation.eulerAngles.y) : "") + ":";
            // Children are listed in creation order. Inactive ones, and those under an inactive
            // parent, are skipped.
            foreach (GameObject o in scene.objects.Where(o => o != panel && o.activeInHierarchy && Scene.Under(o, panel)))
            {
                // Only the first matching case prints, so an object with a Text is always shown as
                // text.
                if (o.GetComponent<Text>() is Text text)
                {
                    screen += string.Format(" {0}=\"{1}\"({2})", o.name, text.text, text.color);
                }
                else if (o.GetComponent<Slider>() is Slider slider)
                {
                    screen += string.Format(" {0}={1}", o.name, slider.value.ToString(CultureInfo.InvariantCulture));
                }
                else if (o.GetComponent<Button>() is Button button)
                {
                    screen += " [" + o.name + (button.interactable ? "]" : " off]");
                }
                else if (o.tag == "Striker")
                {
                    screen += string.Format(" striker at {0} aim {1:F0}", o.transform.position, o.transform.rotation.eulerAngles.y);
                }
                else if (o.GetComponent<CanvasGroup>() is CanvasGroup group)
                {
                    screen += group.interactable ? " controls:" : " controls (locked):";
                }
                else if (o.GetComponent<Rigidbody>() != null && o.transform.position == scene.Find("rails", panel).transform.position)
                {
                    screen += " " + o.name + " pocketed";
                }
                else if (o.name == "turnBox" || o.name == "aimAssist")
                {
                    screen += " " + o.name;
                }
            }
            screen += "\n";
        }
        AudioSource music = scene.sound.BGM;
        // The token and rotator lines print whatever panels are shown.
        screen += string.Format("token at {0}; rotator turned {1:F0}\n", scene.Find("token").transform.position, scene.Find("rotator").transform.rotation.eulerAngles.z);
        return screen + string.Format("camera: field of view {0}; music: {1}{2} volume {3}; effects volume {4}; ads removed: {5}; time scale {6}",
            scene.camera.fieldOfView, music.clip?.name, music.isPlaying ? " playing" : "", music.volume, scene.sound.oneshot.volume, scene.manager.AdsRemoved, Time.timeScale);
    }
}

// The start: a short host that does the engine's part for the game's scripts. It loads a scene, then
// reads one command a line from standard input and prints the scene after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Loads the scene named by the first argument, or Login when there is none, then runs each
    /// line of standard input until it ends. Both go through Run, so each prints the scene.
    /// </summary>
    public static void Main(string[] args)
    {
        // Application.Quit only raises this event, so exiting here is what lets a script's Quit
        // end the run.
        Application.quitting += () => Environment.Exit(0);
        Run("load " + (args.Length > 0 ? args[0] : "Login"));
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Run(line);
        }
    }

    /// <summary>
    /// Runs one command, then loads any scene it asked for. An exception is printed as its message,
    /// and the scene is shown in every case. For example, an empty line leaves words empty, so
    /// words[0] throws and is caught here.
    /// </summary>
    public static void Run(string line)
    {
        try
        {
            Do(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // A loop, because the Awake or Start of a loaded scene may ask for yet another scene.
            for (string scene; (scene = Application.levelToLoad) != null; )
            {
                // Cleared before Load, so that a request made while the scene loads is seen on the
                // next pass instead of being lost.
                Application.levelToLoad = null;
                Scenes.Load(scene);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        Console.WriteLine(Show());
    }

    static void Do(string[] words)
    {
        // GameObject.Find skips hidden objects, so a hidden panel cannot be the target.
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        // Only these three commands need an object. load, tap and touch run with target null.
        if (target == null && (words[0] == "press" || words[0] == "click" || words[0] == "drag"))
        {
            // With no name given, ElementAtOrDefault gives null and the message ends after "object
            // ".
            Console.WriteLine("no active object " + words.ElementAtOrDefault(1));
            return;
        }
        switch (words[0])
        {
            case "load":
                Application.LoadLevel(words[1]);
                break;
            case "press":
                // SendMessage with no options requires a receiver, so a method that no component
                // has is logged as an error.
                target.SendMessage(words[2]);
                break;
            case "click":
                // As with the engine's clicks, an object with no enabled collider gets no OnClick.
                // A BoxCollider counts, since it derives from Collider.
                Collider collider = target.GetComponent<Collider>();
                if (collider != null && collider.enabled)
                {
                    target.SendMessage("OnClick");
                }
                break;
            case "drag":
                // One press, one drag of DX DY and a release: "drag A 0 -1" sends OnDrag (0, -1)
                // between OnPress true and OnPress false.
                target.SendMessage("OnPress", true);
                target.SendMessage("OnDrag", new Vector2(Number(words[2]), Number(words[3])));
                target.SendMessage("OnPress", false);
                break;
            case "tap":
                // The button goes down, is held for another frame, then comes up.
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                // mouseButtonDown is true only in the first of the three frames, and mouseButtonUp
                // only in the last.
                Input.mouseButton = Input.mouseButtonDown = true;
                Frame();
                Input.mouseButtonDown = false;
                Frame();
                Input.mouseButton = false;
                Input.mouseButtonUp = true;
                Frame();
                Input.mouseButtonUp = false;
                break;
            case "touch":
                // The engine also reports a new touch as the left button going down.
                Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(words[1]), Number(words[2])) } };
                // The touch lasts one frame, in phase Began, at the same point as the mouse.
                Input.mousePosition = Input.touches[0].position;
                Input.mouseButton = Input.mouseButtonDown = true;
                Frame();
                // Cleared so that later frames see no touch.
                Input.touches = new Touch[0];
                Input.mouseButton = Input.mouseButtonDown = false;
                break;
            default:
                Console.WriteLine("commands: load SCENE, press OBJECT METHOD, click OBJECT, drag OBJECT DX DY, tap X Y, touch X Y");
                break;
        }
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.19" parse the same on every machine. Text that is not a
        // number throws FormatException, which Run prints.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static void Frame()
    {
        // A snapshot, so that objects made during an Update do not change the list while it is
        // walked.
        foreach (GameObject go in GameObject.all.ToList())
        {
            go.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
        }
    }

    static T[] Active<T>() where T : class
    {
        // Only objects whose parents are also shown count, and each gives at most its first
        // component of type T.
        return GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    // What the player sees: the scene, a board's blocks or the puzzle's tiles a row a line, the
    // labels, the level buttons and the panels that show.
    public static string Show()
    {
        StringBuilder text = new StringBuilder("== " + Application.loadedLevelName + "\n");
        foreach (HuaRong board in Active<HuaRong>())
        {
            HuaRongItem[] items = Active<HuaRongItem>();
            for (int row = 0; row < board.height; row++)
            {
                // Cell i is row * wight + column: with wight 4, row 1 covers cells 4 to 7. A block
                // on the cell prints its object's name, its letter, and a free cell prints '.'.
                // Unused pos slots hold -1 and match no cell.
                text.AppendLine(string.Concat(Enumerable.Range(row * board.wight, board.wight).Select(i =>
                    items.FirstOrDefault(t => new[] { t.pos1, t.pos2, t.pos3, t.pos4 }.Contains(i))?.gameObject.name ?? ".")));
            }
            text.AppendLine("steps " + board.currentNum.text + ", best " + board.minNum.text);
        }
        foreach (Puzzle puzzle in Active<Puzzle>())
        {
            PuzzleItem[] tiles = Active<PuzzleItem>();
            for (int row = 0; row < puzzle.height; row++)
            {
                text.AppendLine(string.Concat(Enumerable.Range(row * puzzle.wight, puzzle.wight).Select(i =>
                    tiles.FirstOrDefault(t => t.position == i)?.selfCount.ToString() ?? ".")));
            }
        }
        foreach (Level level in Active<Level>())
        {
            // One entry per level button, with its name and button state.
            text.AppendLine(string.Join(", ", level.levels.Select(b => "level " + b.gameObject.name + " " + b.state)));
        }
        foreach (string panel in new[] { "Vectory", "SystemSet", "Dialogue", "Win" })
        {
            GameObject go = GameObject.Find(panel);
            if (go != null)
            {
                UILabel label = go.GetComponent<UILabel>();
                text.AppendLine("shows " + panel + (label != null ? " " + label.text : ""));
            }
        }
        return text.ToString();
    }
}

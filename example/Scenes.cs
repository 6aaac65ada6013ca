// The game's scenes, built in code as the engine would load them from their scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dialogue;

public static class Scenes
{
    // A board a row of text a line: each letter is a block's cell, '.' a free cell. The 2x2 block is
    // the goal; capital letters are roles, with the ids and voice lines of Roles.
    static readonly Dictionary<string, string[]> boards = new Dictionary<string, string[]>
    {
        { "HuaRong0", new[] { "HH..", "...A", ".GGA", ".GG.", ".s.." } },
        { "HuaRong1", new[] { "AGGB", "AGGB", "CHHD", "CstD", "u..v" } },
    };

    /// <summary>
    /// A letter's index here plus one is its roleId: G gives 1 and D gives 6. A lowercase letter is
    /// not found, so IndexOf gives -1 and its roleId is 0.
    /// </summary>
    const string Roles = "GHABCD";
    /// <summary>
    /// In the same order as Roles, one voice source each.
    /// </summary>
    static readonly string[] roleNames = { "曹操", "关羽", "张飞", "赵云", "马超", "黄忠" };

    /// <summary>
    /// A cell's size in world units. Block boxes are whole multiples of it.
    /// </summary>
    const float Length = 120;

    public static void Load(string name)
    {
        Action build = name == "Login" ? () => new GameObject("Login").AddComponent<Login>()
            : name == "Main" ? LevelSelect
            : name == "Puzzle" ? Puzzle
            : () => Board(boards[name]);
        // Every new GameObject adds itself to all, so clearing first leaves only the new scene's
        // objects.
        GameObject.all.Clear();
        Application.loadedLevelName = name;
        build();
        // Awake goes to every object before any Start, as the engine orders them. SendMessage
        // skips hidden objects, so one hidden while building, such as the Dialogue panel, gets
        // neither call. One that hides itself in Awake, such as SystemSet, gets no Start.
        foreach (GameObject go in GameObject.all.ToList())
        {
            go.SendMessage("Awake", SendMessageOptions.DontRequireReceiver);
        }
        foreach (GameObject go in GameObject.all.ToList())
        {
            go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
        }
    }

    static void LevelSelect()
    {
        Level level = new GameObject("Level").AddComponent<Level>();
        // One button per board, named by the part after "HuaRong": HuaRong0 gives button "0". Each
        // button has a BoxCollider so that a click command reaches it.
        level.levels = boards.Keys.Select(scene => new GameObject(scene.Substring("HuaRong".Length))).Select(button =>
        {
            button.AddComponent<BoxCollider>();
            return button.AddComponent<UIButton>();
        }).ToArray();
        Settings();
    }

    static void Board(string[] rows)
    {
        // The width is taken from the first row, so every row must have that length.
        int wight = rows[0].Length, height = rows.Length;
        GameObject board = new GameObject("HuaRong");
        HuaRong huaRong = board.AddComponent<HuaRong>();
        huaRong.wight = wight;
        huaRong.height = height;
        huaRong.length = Length;
        huaRong.item = Template("Cell", board, Length, 0);
        huaRong.sound = new GameObject("Move").AddComponent<AudioSource>();
        huaRong.currentNum = new GameObject("Step").AddComponent<UILabel>();
        huaRong.minNum = new GameObject("MinStep").AddComponent<UILabel>();
        // Distinct keeps the order in which letters first appear. Each letter becomes one block.
        foreach (char letter in string.Concat(rows).Distinct().Where(c => c != '.'))
        {
            // The block's cells in ascending order. In HuaRong0 with wight 4, G gives 9, 10, 13
            // and 14.
            int[] cells = Enumerable.Range(0, wight * height).Where(i => rows[i / wight][i % wight] == letter).ToArray();
            GameObject block = new GameObject(letter.ToString());
            block.transform.parent = board.transform;
            HuaRongItem item = block.AddComponent<HuaRongItem>();
            item.root = huaRong;
            item.roleId = Roles.IndexOf(letter) + 1;
            // Two cells side by side differ by 1, as H in HuaRong0 does with 0 and 1, so they make
            // a horizontal block. Cells one row apart differ by wight, as A does with 7 and 11, so
            // they make a vertical one.
            item.posNum = cells.Length == 4 ? HuaRong.ItemType.FourGrid : cells.Length == 1 ? HuaRong.ItemType.OneGrid
                : cells[1] - cells[0] == 1 ? HuaRong.ItemType.HorizontalGrid : HuaRong.ItemType.VerticalGrid;
            // Padded with -1, so a block of fewer than 4 cells has -1 in its last pos fields.
            int[] pos = cells.Concat(new[] { -1, -1, -1 }).ToArray();
            item.pos1 = pos[0];
            item.pos2 = pos[1];
            item.pos3 = pos[2];
            item.pos4 = pos[3];
            if (cells.Length == 4)
            {
                // The exit: the middle two cells of the bottom two rows.
                item.targetPos1 = (height - 2) * wight + wight / 2 - 1;
                // On the 4-wide, 5-high boards, targetPos1 is 3 * 4 + 2 - 1 = 13, so the exit is
                // cells 13, 14, 17 and 18.
                item.targetPos2 = item.targetPos1 + 1;
                item.targetPos3 = item.targetPos1 + wight;
                item.targetPos4 = item.targetPos1 + wight + 1;
            }
            // In front of the cells, so that a tap on a block hits the block.
            block.AddComponent<BoxCollider>().size = new Vector3(cells.Select(i => i % wight).Distinct().Count() * Length,
                cells.Select(i => i / wight).Distinct().Count() * Length, 2);
            block.AddComponent<TweenPosition>();
            item.leftScale = block.AddComponent<TweenScale>();
            // leftScale starts 0.9 wide and downScale 0.9 high, and both end at full size.
            item.leftScale.from = new Vector3(0.9f, 1, 1);
            item.leftScale.to = Vector3.one;
            item.downScale = block.AddComponent<TweenScale>();
            item.downScale.from = new Vector3(1, 0.9f, 1);
            item.downScale.to = Vector3.one;
        }
        Camera();
        GameObject playSound = new GameObject("PlaySound");
        PlayWords words = playSound.AddComponent<PlayWords>();
        // Each source is named for its role, so a played line prints "sound" and that name. Each
        // role gets a count of 3.
        words.audios = roleNames.Select(role => new GameObject(role).AddComponent<AudioSource>()).ToArray();
        words.nums = roleNames.Select(role => 3).ToArray();
        new GameObject("Vectory").AddComponent<Vectory>();
        Settings();
        GameObject talk = new GameObject("Dialogue");
        DialogueObject dialogue = talk.AddComponent<DialogueObject>();
        dialogue.label = talk.AddComponent<UILabel>();
        dialogue.lines = new[] { "曹操被困，只有一条出路。", "移开挡路的人，把曹操送到出口。" };
        talk.AddComponent<BoxCollider>();
        // Hidden before Load sends Awake, so the panel gets no Awake or Start. huaRong keeps the
        // reference, since Find cannot reach a hidden object.
        talk.SetActive(false);
        huaRong.dialogue = dialogue;
    }

    static void Puzzle()
    {
        GameObject go = new GameObject("Puzzle");
        Puzzle puzzle = go.AddComponent<Puzzle>();
        puzzle.wight = 3;
        puzzle.height = 3;
        puzzle.item = Template("Cell", go, 100, 0);
        // A tile box is 2 deep and a cell box 0 deep. At equal z, the tile's front face (-1) is
        // nearer than the cell's (0), so a tap on a tile hits the tile and not the cell under it.
        puzzle.tu = Template("Tile", go, 100, 2);
        puzzle.tu.AddComponent<PuzzleItem>();
        puzzle.win = new GameObject("Win");
        // Hidden until the puzzle shows it.
        puzzle.win.SetActive(false);
        Camera();
    }

    // A cell or tile to clone: a child Label and a box of that size and depth.
    static GameObject Template(string name, GameObject parent, float size, float depth)
    {
        GameObject template = new GameObject(name);
        template.transform.parent = parent.transform;
        // The Label is its own object in all, and reaches the template only as a child.
        new GameObject("Label").AddComponent<UILabel>().transform.parent = template.transform;
        template.AddComponent<BoxCollider>().size = new Vector3(size, size, depth);
        return template;
    }

    static void Camera()
    {
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CamEvent>();
    }

    static void Settings()
    {
        GameObject panel = new GameObject("SystemSet");
        // The label is on the panel object itself, so the panel's text shows in Program.Show.
        panel.AddComponent<SystemSet>().label = panel.AddComponent<UILabel>();
    }
}

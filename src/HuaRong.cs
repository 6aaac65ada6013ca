/*
 * Builds a clickable grid for a sliding-block puzzle, tracks which cells are taken, and moves the
 * selected piece by one cell's worth when a free neighbouring cell is clicked or when MoveItem is
 * called. Awake clones one cell per grid position, numbers the cells row by row, and stores a Unit
 * for each in _posDic. OnClickPos and the MoveItem overloads check a piece's shape (posNum) and
 * its cell numbers against the target cells, then play a sound or a spoken line, hand the new
 * cells to the piece, and send a scale animation message to every child cell. The SetPosition
 * overloads here take old and new cells, update occupancy in _posDic and count Step, which OnWin
 * compares with the best count stored for the level.
 */
using UnityEngine;
using Dialogue.State;
using Dialogue;
using System.Collections.Generic;

// 定义单元项物体的类型
// 第一种是4格的
// 第二种是横着的2格
// 第三种横着的两个2格
// 第四种是1格
// 随后，5个单元格，就是一个二维的数组，有横横，竖竖横竖，等
public class HuaRong : MonoBehaviour {
    // 分多少行，多少列
    public int wight = 5;
    /// <summary>
    /// Rows of the grid. Awake makes wight × height cells, so the default 5 × 5 gives cells
    /// numbered 0 to 24.
    /// </summary>
    public int height = 5;

    // 每个格子的长度
    public float length = 120f;
    /// <summary>
    /// Template cell that Awake clones once per grid position and then deactivates; it must have a
    /// child named "Label" holding a UILabel.
    /// </summary>
    public GameObject item;
    public GameObject tu;
    /// <summary>
    /// Plays on every move accepted in OnClickPos, and in CheckPlaySound when no spoken line is
    /// played.
    /// </summary>
    public AudioSource sound;
    public string title;
    /// <summary>
    /// Started once in Start when it is assigned.
    /// </summary>
    public Dialogue.DialogueObject dialogue;
    /// <summary>
    /// 最小步数
    /// </summary>
    public UILabel minNum;
    /// <summary>
    /// 当前步数
    /// </summary>
    public UILabel currentNum;

    /// <summary>
    /// Raised by the SetPosition overloads whenever a piece's first cell changes, shown through
    /// ShowStep, and compared with the stored best in OnWin.
    /// </summary>
    private int Step = 0;    // 移动的步数

    // 这是用来保存每个格子的位置信息的
    private int[,] pos;
    
    // 保存当前已经站有的位置
    public Dictionary<int, Unit> _posDic = new Dictionary<int, Unit>();

    // 记住当前选择的可移动物体的位置
    private HuaRongItem _currentItem;

    /// <summary>
    /// How many times in a row the same role has been picked. CheckPlaySound passes it on to choose
    /// a line, and sets it back to 0 once a line has played.
    /// </summary>
    private int _sameRoleCount;

    // 每个格子的占用信息
    public class Unit
    {
        /// <summary>
        /// True while some piece covers this cell. All move checks in this class read this flag
        /// before they let a piece enter the cell.
        /// </summary>
        public bool isHave;
        /// <summary>
        /// The cell's own clone of the template.
        /// </summary>
        public GameObject obj;

        public Unit(GameObject _go, bool _have)
        {
            obj = _go;
            isHave = _have;
        }
    }

    // 根据不同的item的类型来设置不同的位置信息
    public enum ItemType
    {
        /// <summary>
        /// Compared with a piece's posNum to choose the cell arithmetic in OnClickPos. The two-cell
        /// MoveItem treats any type other than HorizontalGrid as a vertical piece.
        /// </summary>
        FourGrid = 0,
        HorizontalGrid ,
        VerticalGrid ,
        OneGrid,
    }

    /// <summary>
    /// Builds the grid before any Start runs, so _posDic is filled before pieces or Start use it.
    /// </summary>
    void Awake()
    {
        // Indexed [column, row], so the first index runs over wight and the second over height.
        pos = new int[wight, height];

        int i = 0;
        for (int row = 0; row < height; ++row)
        {
            for (int column = 0; column < wight; ++column)
            {
                // The cell number is row * wight + column. With wight 5, cell 7 is row 1, column
                // 2, and a step of wight moves one row down.
                pos[column, row] = i;
                GameObject go = GameObject.Instantiate(item) as GameObject;
                if (go != null)
                {
                    go.transform.parent = gameObject.transform;
                    go.transform.localScale = Vector3.one;
                    // Centres the grid on this object. With wight 5 and length 120, column 0 gives
                    // x = -(2.5 - 0 - 0.5) * 120 = -240 and column 4 gives +240. Row 0 gives y =
                    // +240, so numbers grow left to right and top to bottom.
                    float x = -(wight * 0.5f - column - 0.5f) * length;
                    float y = (height * 0.5f - row - 0.5f) * length;
                    go.transform.localPosition = new Vector3(x, y, 0f);
                    // OnClickPos reads the cell number back from this name with int.Parse, so the
                    // name must stay a plain integer.
                    go.name = i.ToString();
                    UILabel label = go.transform.Find("Label").GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.text = i.ToString();
                        label.text = "";
                    }
                    // 给每个格子增加一个Unit的属性，让他们知道他们是否站有人了
                    if (_posDic.ContainsKey(i) == false)
                    {
                        // Every cell starts out free. A cell becomes occupied only through the
                        // SetPosition overloads.
                        _posDic.Add(i, new Unit(go, false));
                    }

                    // 给每个格子挂上点击响应的方法
                    UIEventListener.Get(go).onClick = OnClickPos;
                }
                // Counts up even when the clone is null, so the numbers stay row * wight + column
                // for every position.
                i++;
            }
        }

        if (item != null)
        {
            // Hides the template after cloning so it does not appear as an extra cell. The clones
            // were made while it was still active.
            item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Resets the repeat counter and the step count, starts the level's dialogue, and shows the
    /// stored best for this level.
    /// </summary>
    void Start()
    {
        _sameRoleCount = 0;
        // Step starts at 0. A block's first placement passes the same old and new cells, so it adds none.
        Step = 0;
        if (dialogue != null)
        {
            dialogue.StartDialogue();
        }

        // The best is keyed by the loaded level's name. OnWin treats a stored 0 as no record yet.
        int min = GameData.GetStep(Application.loadedLevelName);
        minNum.text = string.Format("{0}步", min);
    }

    /// <summary>
    /// Called at the end of each SetPosition overload, so the label follows every counted move.
    /// </summary>
    void ShowStep()
    {
        currentNum.text = string.Format("{0}步", Step);
    }

    // 胜利
    public void OnWin()
    {
        // Shows the victory panel, then keeps the lower of the stored best and the current Step.
        Debug.Log("胜利");
        Vectory.GetInstance().gameObject.SetActive(true);
        Vectory.GetInstance().Show();

        // 要判断是否是最优化的结果
        int min = GameData.GetStep(Application.loadedLevelName);
        // Saves when there is no record (0) or the new count is lower. With min 0 and Step 30, 30
        // is saved. With min 25 and Step 30, 25 is kept.
        if (Step < min || min==0)
        {
            GameData.SaveStep(Application.loadedLevelName, Step);
        }
    }

    /// <summary>
    /// Opens the settings panel through its singleton.
    /// </summary>
    public void OnSet()
    {
        SystemSet.GetInstance().gameObject.SetActive(true);
        SystemSet.GetInstance().Show();
    }

    /// <summary>
    /// 单格物体移动后更新格子的占用情况
    /// </summary>
    public void SetPosition(int fromPos, int toPos)
    {
        // Occupancy changes only when toPos is a known, free cell. For a first placement with
        // equal cells, for example (7, 7), cell 7 is first freed and then marked taken, which
        // registers the piece. No step is counted for it.
        if (_posDic.ContainsKey(toPos) && _posDic[toPos].isHave == false)
        {
            if (_posDic.ContainsKey(fromPos))
            {
                _posDic[fromPos].isHave = false;
            }
            if (_posDic.ContainsKey(toPos))
            {
                _posDic[toPos].isHave = true;
            }
        }
        // Every overload counts a move whose cells changed, even when no occupancy changed.
        if (fromPos != toPos) Step++;
        ShowStep();
    }

    /// <summary>
    /// 两格物体移动后更新格子的占用情况
    /// </summary>
    public void SetPosition(int fromPos1, int fromPos2, int toPos1, int toPos2)
    {
        // Both target cells must exist, but they are not checked for being free. Old cells are
        // freed before new ones are marked, so a cell shared by both, such as 7 in a move from 6,7
        // to 7,8, stays taken.
        if (_posDic.ContainsKey(toPos1) && _posDic.ContainsKey(toPos2))
        {
            if (_posDic.ContainsKey(fromPos1))
            {
                _posDic[fromPos1].isHave = false;
            }
            if (_posDic.ContainsKey(fromPos2))
            {
                _posDic[fromPos2].isHave = false;
            }
            if (_posDic.ContainsKey(toPos1))
            {
                _posDic[toPos1].isHave = true;
            }
            if (_posDic.ContainsKey(toPos2))
            {
                _posDic[toPos2].isHave = true;
            }
        }
        // Only the first cells are compared, so any move that changes the first cell counts as one
        // step.
        if (fromPos1 != toPos1) Step++;
        ShowStep();
    }

    /// <summary>
    /// 四格物体移动后更新格子的占用情况
    /// </summary>
    public void SetPosition(int fromPos1, int fromPos2, int fromPos3, int fromPos4, int toPos1, int toPos2, int toPos3, int toPos4)
    {
        // Frees all four old cells before marking the new ones. In a move from 0,1,5,6 to 1,2,6,7,
        // cells 1 and 6 end up taken and 0 and 5 end up free.
        if (_posDic.ContainsKey(fromPos1))
        {
            _posDic[fromPos1].isHave = false;
        }
        if (_posDic.ContainsKey(fromPos2))
        {
            _posDic[fromPos2].isHave = false;
        }
        if (_posDic.ContainsKey(fromPos3))
        {
            _posDic[fromPos3].isHave = false;
        }
        if (_posDic.ContainsKey(fromPos4))
        {
            _posDic[fromPos4].isHave = false;
        }
        if (_posDic.ContainsKey(toPos1))
        {
            _posDic[toPos1].isHave = true;
        }
        if (_posDic.ContainsKey(toPos2))
        {
            _posDic[toPos2].isHave = true;
        }
        if (_posDic.ContainsKey(toPos3))
        {
            _posDic[toPos3].isHave = true;
        }
        if (_posDic.ContainsKey(toPos4))
        {
            _posDic[toPos4].isHave = true;
        }
        if (fromPos1 != toPos1) Step++;
        ShowStep();
    }

    /// <summary>
    /// 点击了物体进入可移动的状态
    /// </summary>
    /// <param name="obj"></param>
    public void OnSelectItem(GameObject obj)
    {
        // When GetControllType returns 1, selecting by click is ignored. OnClickPos uses the same
        // guard.
        if (GameData.GetControllType() == 1)
        {
            return;
        }
        // Only objects that carry a HuaRongItem can be selected. Other objects leave _currentItem
        // as it was.
        HuaRongItem item = obj.GetComponent<HuaRongItem>();
        if (item != null)
        {
            // Selecting the same role again counts up _sameRoleCount, which picks which line
            // CheckPlaySound plays. Selecting a different role restarts the count at 1.
            if (_currentItem != null && _currentItem.roleId == item.roleId)
            {
                _sameRoleCount++;
            }
            else
            {
                _sameRoleCount = 1;
                _currentItem = item;
            }
            // Every selection of a piece, including a repeat, may play a line or the fallback
            // sound.
            CheckPlaySound(item.roleId, _sameRoleCount);
        }
    }

    /// <summary>
    /// 点击格子的回调函数
    /// </summary>
    /// <param name="obj"></param>
    void OnClickPos(GameObject obj)
    {
        // Clicks on cells do nothing while GetControllType returns 1.
        if (GameData.GetControllType() == 1)
        {
            return;
        }
        // Turns the clicked cell's name, set in Awake, back into its number.
        int srcPos = int.Parse(obj.name);

        // 1、如果有选择可移动物体没有，如果没有就不变换
        if (_currentItem != null)
        {
            // 2、然后找到物体对应的类型
            if (_currentItem.posNum == ItemType.OneGrid)
            {
                // 3、对不同的类型进行操作
                if (((Mathf.Abs(srcPos - _currentItem.pos1) == 1 && srcPos / wight == _currentItem.pos1 / wight) || Mathf.Abs(srcPos - _currentItem.pos1) == wight) && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                {
                    // 表示可以移动的
                    // 同时，因为位置左右们是反常的，先判断特殊情况
                    // 这两个位置同行的话否则这两个相等
                    // 1 2 3 4 5
                    // 6 7 8 9 10

                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        // Reached only for a free cell in the same row with a difference of 1
                        // (equal srcPos / wight), or a difference of exactly wight. With wight 5,
                        // a piece at 4 and a click on 5 differ by 1 but sit in rows 0 and 1, so
                        // they are turned away. A difference of 1 sends PlayLeftScale to every
                        // child cell; otherwise PlayDownScale is sent.
                        if (Mathf.Abs(_currentItem.pos1 - srcPos) == 1)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    sound.Play();
                    // The return that follows ends the click, so no other shape branch is tried
                    // once a move has been accepted.
                    _currentItem.SetPosition(srcPos);
                    return;
                }
            }
            else if(_currentItem.posNum == ItemType.HorizontalGrid)
            {
                // Taking the max and min makes the checks below independent of which of pos1 or
                // pos2 is the left cell. For a piece on 6,7, smallnumber is 6 and bignumber is 7.
                int bignumber = Mathf.Max(_currentItem.pos1, _currentItem.pos2);
                int smallnumber = Mathf.Min(_currentItem.pos1, _currentItem.pos2);

                // The click is just right of the piece when srcPos = bignumber + 1 = smallnumber +
                // 2. For a piece on 6,7 that is cell 8.
                if ((srcPos - bignumber) ==1 && (srcPos - smallnumber) ==2)
                {
                    // ___pos│pos___  右侧
                    Debug.Log("右侧");
                    if (_posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        // Turns away a click on the first cell of the next row. With wight 5, a
                        // piece on 3,4 and a click on 5 gives (4 + 1) % 5 == 0 and 5 % 5 == 0, so
                        // the click returns.
                        if ((bignumber + 1) % wight == 0 && srcPos % wight == 0)
                        {
                            return;
                        }
                        sound.Play();
                        // The new cells are the piece's old right cell and the clicked cell, for
                        // example 7,8 from 6,7.
                        _currentItem.SetPosition(srcPos - 1, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((smallnumber - srcPos) ==1 && (bignumber - srcPos) ==2)
                {
                    // Click just left of the piece (srcPos = smallnumber - 1). The (srcPos + 1) %
                    // wight check below turns away a click at the end of the row above: a piece on
                    // 5,6 and a click on 4 gives (4 + 1) % 5 == 0.
                    Debug.Log("左侧");
                    // pos│pos___
                    if (_posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false && (srcPos + 1) % wight != 0)
                    {

                        sound.Play();
                        _currentItem.SetPosition(srcPos, srcPos + 1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((smallnumber - srcPos) ==wight && (bignumber - srcPos )==(wight + 1) && _posDic[srcPos + 1].isHave == false)
                {
                    // pos___|pos
                    // ______|pos
                    Debug.Log("上左");
                    // Click directly above the left cell (srcPos = smallnumber - wight). With
                    // wight 5, a piece on 11,12 and a click on 6 moves the piece up to 6,7, so
                    // both cells must exist and be free.
                    if (_posDic.ContainsKey(srcPos +1) && _posDic[srcPos+1].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {

                        sound.Play();
                        _currentItem.SetPosition(srcPos, srcPos + 1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((smallnumber - srcPos) ==(wight - 1) && (bignumber - srcPos )==(wight ) && _posDic[srcPos - 1].isHave == false)
                {
                    // ______|pos
                    // pos___|pos
                    Debug.Log("上右");
                    // Click directly above the right cell (srcPos = bignumber - wight). With wight
                    // 5, a piece on 11,12 and a click on 7 moves the piece up to 6,7.
                    if (_posDic.ContainsKey(srcPos - 1) && _posDic[srcPos-1].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - 1, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((srcPos - smallnumber ) == wight && (srcPos - bignumber) == (wight -1) && _posDic[srcPos + 1].isHave == false)
                {
                    // pos|pos
                    // pos___
                    Debug.Log("下左");
                    // Click directly below the left cell (srcPos = smallnumber + wight). With
                    // wight 5, a piece on 6,7 and a click on 11 moves the piece down to 11,12.
                    if (_posDic.ContainsKey(srcPos + 1) && _posDic[srcPos + 1].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos , srcPos+1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((srcPos - smallnumber) == (wight +1) && (srcPos - bignumber) == (wight) && _posDic[srcPos - 1].isHave == false)
                {
                    // pos|pos
                    // ___pos
                    Debug.Log("下右");
                    // Click directly below the right cell (srcPos = bignumber + wight). With wight
                    // 5, a piece on 6,7 and a click on 12 moves the piece down to 11,12.
                    if (_posDic.ContainsKey(srcPos - 1) && _posDic[srcPos - 1].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - 1, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
            }
            else if(_currentItem.posNum == ItemType.VerticalGrid)
            {
                // For a vertical piece, bignumber is the lower cell and smallnumber is the upper
                // cell, one wight apart. For example, 6 and 11 with wight 5.
                int bignumber = Mathf.Max(_currentItem.pos1, _currentItem.pos2);
                int smallnumber = Mathf.Min(_currentItem.pos1, _currentItem.pos2);

                // The click is right of the bottom cell, so the piece shifts right into
                // srcPos-wight and srcPos, and the cell above srcPos must also be free. A click
                // across a row's edge is not beside the piece, here and in the branches below.
                if ((srcPos - bignumber) == 1 && (srcPos - smallnumber) == (wight + 1) && srcPos % wight != 0)
                {
                    // pos|____
                    // pos|pos
                    Debug.Log("右下");
                    if (_posDic.ContainsKey(srcPos - wight) && _posDic[srcPos - wight].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        // With wight 5, a piece on 6,11 and a click on 12 moves the piece to 7,12.
                        _currentItem.SetPosition(srcPos - wight, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }

                }
                else if ((smallnumber -srcPos) == 1 && (bignumber - srcPos) == (wight + 1) && (srcPos + 1) % wight != 0)
                {
                    // _pos|pos
                    // _pos|___
                    Debug.Log("左上");
                    // Click left of the upper cell (srcPos = smallnumber - 1), which also needs
                    // the cell below the click to be free. With wight 5, a piece on 7,12 and a
                    // click on 6 moves the piece to 6,11.
                    if (_posDic.ContainsKey(srcPos + wight) && _posDic[srcPos + wight].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos, srcPos + wight);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((srcPos - smallnumber) == (wight - 1) && (bignumber - srcPos) == 1 && (srcPos + 1) % wight != 0 && _posDic[srcPos - wight].isHave == false)
                {
                    // ___|pos
                    // pos|pos
                    Debug.Log("左下");
                    // Click left of the lower cell (srcPos = bignumber - 1), which also needs the
                    // cell above the click to be free. With wight 5, a piece on 7,12 and a click
                    // on 11 moves the piece to 6,11.
                    if (_posDic.ContainsKey(srcPos - wight) && _posDic[srcPos - wight].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - wight, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((srcPos - smallnumber) == 1 && (bignumber - srcPos) == (wight - 1) && srcPos % wight != 0 && _posDic[srcPos + wight].isHave == false)
                {
                    // ___pos
                    // pos|pos
                    Debug.Log("上右");
                    // Click right of the upper cell (srcPos = smallnumber + 1), which also needs
                    // the cell below the click to be free. With wight 5, a piece on 6,11 and a
                    // click on 7 moves the piece to 7,12.
                    if (_posDic.ContainsKey(srcPos + wight) && _posDic[srcPos + wight].isHave == false && _posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos, srcPos + wight);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }else if ((srcPos - smallnumber) == (wight * 2) && (srcPos - bignumber) == wight && _posDic[srcPos].isHave == false)
                {
                    // _pos
                    // _pos
                    // _pos
                    Debug.Log("下");
                    // Click below the piece (srcPos = bignumber + wight). Only srcPos is checked,
                    // because the other new cell is the piece's own lower cell. With wight 5, a
                    // piece on 6,11 and a click on 16 moves the piece to 11,16.
                    if (_posDic.ContainsKey(srcPos) && _posDic[srcPos].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - wight, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((smallnumber - srcPos) == wight && (bignumber - srcPos) == (wight * 2) && _posDic[srcPos].isHave == false)
                {
                    // _pos
                    // _pos
                    // _pos
                    Debug.Log("上");
                    // Click above the piece (srcPos = smallnumber - wight). With wight 5, a piece
                    // on 6,11 and a click on 1 moves the piece to 1,6.
                    sound.Play();
                    _currentItem.SetPosition(srcPos, srcPos + wight);
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }
            else if (_currentItem.posNum == ItemType.FourGrid)
            {
                // For the 2 × 2 piece, bignumber is the bottom-right cell and smallnumber is the
                // top-left cell. For a piece on 0,1,5,6 with wight 5, they are 6 and 0.
                int bignumber = Mathf.Max(_currentItem.pos1, _currentItem.pos2, _currentItem.pos3, _currentItem.pos4);
                int smallnumber = Mathf.Min(_currentItem.pos1, _currentItem.pos2, _currentItem.pos3, _currentItem.pos4);

                // bignumber - wight is the top-right cell, so this is a click just right of the
                // top row. The piece moves right, and srcPos and the cell below it must be free. A
                // click across a row's edge is not beside the piece, here and in the branches below.
                if (srcPos - (bignumber - wight) == 1 && (srcPos - smallnumber == 2) && srcPos % wight != 0)
                {
                    // ___pos|pos___
                    // ___pos|pos___
                    Debug.Log("右上");
                    // With wight 5, a piece on 0,1,5,6 and a click on 2 gives 2 - (6 - 5) == 1 and
                    // 2 - 0 == 2. Cells 2 and 7 must be free, and the piece moves to 1,2,6,7.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos+wight].isHave==false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - 1, srcPos, srcPos + wight - 1, srcPos + wight);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }

                }
                else if (srcPos - bignumber == 1 && (srcPos - smallnumber) - wight == 2 && srcPos % wight != 0)
                {   // _______pos|pos______
                    // pos______pos|_____
                    Debug.Log("右下");
                    // Click right of the bottom row (srcPos = bignumber + 1). A piece on 0,1,5,6
                    // and a click on 7 gives 7 - 6 == 1 and 7 - 0 - 5 == 2. Cells 7 and 2 must be
                    // free, and the piece moves to 1,2,6,7.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos - wight].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - wight - 1, srcPos - wight, srcPos - 1, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((smallnumber - srcPos) == 1 && (bignumber - srcPos) - wight == 2 && (srcPos + 1) % wight != 0)
                {
                    // pos______pos|_____
                    // _______pos|pos______
                    Debug.Log("左上");
                    // Click left of the top row (srcPos = smallnumber - 1). A piece on 1,2,6,7 and
                    // a click on 0 gives 7 - 0 - 5 == 2. Cells 0 and 5 must be free, and the piece
                    // moves to 0,1,5,6.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos + wight].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos, srcPos + 1, srcPos+ wight, srcPos + wight + 1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((smallnumber - (srcPos-wight) == 1) && (bignumber - srcPos == 2) && (srcPos + 1) % wight != 0 && _posDic[srcPos - wight].isHave == false)
                {
                    // ______pos|pos_______
                    // pos______|pos______
                    Debug.Log("左下");
                    // Click left of the bottom row (srcPos = smallnumber + wight - 1). A piece on
                    // 1,2,6,7 and a click on 5 gives 1 - 0 == 1 and 7 - 5 == 2. Cells 5 and 0 must
                    // be free, and the piece moves to 0,1,5,6.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos - wight].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - wight, srcPos - wight+1, srcPos, srcPos + 1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if (smallnumber - srcPos == wight - 1 && (bignumber - srcPos) ==(2*wight) && _posDic[srcPos-1].isHave == false)
                {
                    //   ______
                    //   pos___
                    // ___pos
                    // pos|pos
                    Debug.Log("上右");
                    // Click above the right column (srcPos = smallnumber - wight + 1). A piece on
                    // 5,6,10,11 and a click on 1 gives 5 - 1 == 4 and 11 - 1 == 10. Cells 1 and 0
                    // must be free, and the piece moves up to 0,1,5,6.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos - 1].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos-1, srcPos, srcPos-1+ wight, srcPos + wight);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if (smallnumber - srcPos == wight && (bignumber - srcPos) ==(2*wight + 1) && _posDic[srcPos+1].isHave == false)
                {
                    // ______|pos
                    // pos___|pos
                    // pos|___
                    //     ___
                    Debug.Log("上左");
                    // Click above the left column (srcPos = smallnumber - wight). A piece on
                    // 5,6,10,11 and a click on 0 gives 5 and 11. Cells 0 and 1 must be free, and
                    // the piece moves up to 0,1,5,6.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos + 1].isHave == false)
                    {
                        sound.Play();
                               _currentItem.SetPosition(srcPos, srcPos + 1, srcPos + wight, srcPos+wight+1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((srcPos - smallnumber) == (wight * 2) && (srcPos - bignumber) == wight - 1 && _posDic[srcPos + 1].isHave == false)
                {
                    // ___pos|pos
                    // pos_______|
                    // pos|______
                    // ___pos
                    Debug.Log("下左");
                    // Click below the left column (srcPos = smallnumber + 2 * wight). A piece on
                    // 0,1,5,6 and a click on 10 gives 10 and 4. Cells 10 and 11 must be free, and
                    // the piece moves down to 5,6,10,11.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos + 1].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos-wight, srcPos-wight + 1, srcPos, srcPos + 1);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
                else if ((srcPos - smallnumber) == (2*wight + 1) && (srcPos - bignumber) == (wight) && _posDic[srcPos - 1].isHave == false)
                {
                    //   ____
                    //pos|____
                    //___pos|pos
                    //   ____
                    Debug.Log("下右");
                    // Click below the right column (srcPos = bignumber + wight). A piece on
                    // 0,1,5,6 and a click on 11 gives 11 and 5. Cells 11 and 10 must be free, and
                    // the piece moves down to 5,6,10,11.
                    if (_posDic[srcPos].isHave == false && _posDic[srcPos - 1].isHave == false)
                    {
                        sound.Play();
                        _currentItem.SetPosition(srcPos - wight-1, srcPos - wight , srcPos-1, srcPos);
                        for (int i = 0; i < transform.childCount; ++i)
                        {
                            transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves a one-cell piece to pos when pos is a known, free cell. Unlike OnClickPos, it also
    /// makes the piece the current one and may play a spoken line.
    /// </summary>
    public void MoveItem(HuaRongItem item,int pos)
    {
        if (_posDic.ContainsKey(pos) && _posDic[pos].isHave == false)
        {
            // Turns away a move that would wrap to another row. With wight 5, going from 4 to 5
            // (last column to column 0) or from 5 to 4 returns without change.
            if ((item.pos1 + 1) % wight == 0 && pos % wight == 0 || item.pos1 % wight == 0 && (pos + 1) % wight == 0)
                return;
            for (int i = 0; i < transform.childCount; ++i)
            {
                // A difference of 1 counts as sideways and sends PlayLeftScale; any other
                // difference sends PlayDownScale to every child cell.
                if (Mathf.Abs(item.pos1 - pos) == 1)
                {
                    transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                }
            }


            if (_currentItem != null && _currentItem.roleId == item.roleId)
            {
                _sameRoleCount++;
            }
            else
            {
                _sameRoleCount = 1;
                _currentItem = item;
            }

            CheckPlaySound(item.roleId, _sameRoleCount);
            // The piece receives its new cell only after the sound or line has been started.
            item.SetPosition(pos);
            
        }
    }
    public void MoveItem(HuaRongItem item,int pos1,int pos2)
    {
        // Rejects a new left cell in the last column when the piece starts in column 0, or in
        // column 0 when it starts in the last column, because that would be a wrap to another row.
        if(item.pos1 % wight == 0 && (pos1 + 1) % wight == 0 || (item.pos1 + 1) % wight == 0 && pos1 % wight == 0)
        {
            return;
        }
        // Pieces of type HorizontalGrid take the first set of cases; any other type takes the
        // vertical cases in the else.
        if (item.posNum == ItemType.HorizontalGrid)
        {
            // Shift by one toward lower numbers: pos2 is the piece's current pos1, so only pos1
            // must be free. For example, 6,7 to 5,6.
            if (item.pos1 - pos1 == 1 && pos2 == item.pos1)
            {
                if (_posDic.ContainsKey(pos1) && _posDic[pos1].isHave == false)
                {
                    if (_currentItem != null && _currentItem.roleId == item.roleId)
                    {
                        _sameRoleCount++;
                    }
                    else
                    {
                        _sameRoleCount = 1;
                        _currentItem = item;
                    }
                    CheckPlaySound(item.roleId, _sameRoleCount);
                    item.SetPosition(pos1, pos2);
                    for (int i = 0; i < transform.childCount; ++i)
                    {

                        transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }
            else if (pos1 != item.pos1    && pos1 != item.pos2  && pos2 != item.pos1    && pos2 != item.pos2)
            {
                // Neither new cell overlaps the piece, as in a row change such as 6,7 to 11,12, so
                // both cells must exist and be free. PlayDownScale is sent.
                if (_posDic.ContainsKey(pos1) && _posDic[pos1].isHave == false && _posDic.ContainsKey(pos2) && _posDic[pos2].isHave == false)
                {
                    if (_currentItem != null && _currentItem.roleId == item.roleId)
                    {
                        _sameRoleCount++;
                    }
                    else
                    {
                        _sameRoleCount = 1;
                        _currentItem = item;
                    }
                    CheckPlaySound(item.roleId, _sameRoleCount);
                    item.SetPosition(pos1, pos2);
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }
            else if (pos1 - item.pos1 == 1 && pos1 == item.pos2)
            {
                // Shift by one toward higher numbers, where pos1 is the piece's current pos2. It
                // returns when pos2 is already in the last column: with wight 5, a piece on 3,4
                // cannot move right.
                if ((item.pos2 + 1) % wight == 0)
                {
                    return;
                }
                // Only pos2 is new, so only pos2 must be free.
                if (_posDic.ContainsKey(pos2) && _posDic[pos2].isHave == false)
                {
                    if (_currentItem != null && _currentItem.roleId == item.roleId)
                    {
                        _sameRoleCount++;
                    }
                    else
                    {
                        _sameRoleCount = 1;
                        _currentItem = item;
                    }
                    CheckPlaySound(item.roleId, _sameRoleCount);
                    item.SetPosition(pos1, pos2);
                    for (int i = 0; i < transform.childCount; ++i)
                    {

                        transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }
        }
        else
        {
            // One row down: both cells move by wight, and only pos2 must be free. With wight 5,
            // 6,11 moves to 11,16.
            if (pos1 - item.pos1 == wight && pos2 == item.pos2 + wight)
            {
                if (_posDic.ContainsKey(pos2) && _posDic[pos2].isHave == false)
                {
                    if (_currentItem != null && _currentItem.roleId == item.roleId)
                    {
                        _sameRoleCount++;
                    }
                    else
                    {
                        _sameRoleCount = 1;
                        _currentItem = item;
                    }
                    CheckPlaySound(item.roleId, _sameRoleCount);
                    item.SetPosition(pos1, pos2);
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }
            else if (pos1 != item.pos1 && pos1 != item.pos2 && pos2 != item.pos1 && pos2 != item.pos2)
            {
                // Neither new cell overlaps the piece, as in a sideways move such as 6,11 to 7,12,
                // so both cells must be free. PlayLeftScale is sent.
                if (_posDic.ContainsKey(pos1) && _posDic[pos1].isHave == false && _posDic.ContainsKey(pos2) && _posDic[pos2].isHave == false)
                {
                    if (_currentItem != null && _currentItem.roleId == item.roleId)
                    {
                        _sameRoleCount++;
                    }
                    else
                    {
                        _sameRoleCount = 1;
                        _currentItem = item;
                    }
                    CheckPlaySound(item.roleId, _sameRoleCount);
                    item.SetPosition(pos1, pos2);
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                    }
                    return;
                }
            }
            else if (item.pos1 - pos1 == wight && pos2 == item.pos1)
            {
                // One row up: pos2 is the piece's current pos1, and only pos1 must be free. With
                // wight 5, 6,11 moves to 1,6.
                if (_posDic.ContainsKey(pos1) && _posDic[pos1].isHave == false)
                {
                    if (_currentItem != null && _currentItem.roleId == item.roleId)
                    {
                        _sameRoleCount++;
                    }
                    else
                    {
                        _sameRoleCount = 1;
                        _currentItem = item;
                    }
                    CheckPlaySound(item.roleId, _sameRoleCount);
                    item.SetPosition(pos1, pos2);
                    for (int i = 0; i < transform.childCount; ++i)
                    {
                        transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        
    }
    /// <summary>
    /// The checks treat pos1 and pos2 as the top row, pos3 and pos4 as the bottom row, and pos1 and
    /// pos3 as the left column. Each direction checks only the two cells the piece enters.
    /// </summary>
    public void MoveItem(HuaRongItem item,int pos1,int pos2,int pos3,int pos4)
    {
        // Turns away a piece in column 0 whose new pos1 lands in the last column, which would be a
        // wrap to the row above.
        if (item.pos1 % wight == 0 && (pos1 + 1) % wight == 0)
        {
            return;
        }
        // One cell left. The new left column pos1 and pos3 must be free. For example, 1,2,6,7
        // moves to 0,1,5,6 and checks 0 and 5.
        if (item.pos1 - pos1 == 1)
        {

            if (_posDic.ContainsKey(pos1) && _posDic.ContainsKey(pos3) && _posDic[pos1].isHave == false && _posDic[pos3].isHave == false)
            {
                if (_currentItem != null && _currentItem.roleId == item.roleId)
                {
                    _sameRoleCount++;
                }
                else
                {
                    _sameRoleCount = 1;
                    _currentItem = item;
                }
                CheckPlaySound(item.roleId, _sameRoleCount);
                item.SetPosition(pos1, pos2, pos3, pos4);
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
        }
        else if (pos2 - item.pos2 == 1 && (pos1 + 1) % wight != 0)
        {
            // One cell right, unless the new pos1 is in the last column. The new right column pos2
            // and pos4 must be free. For example, 0,1,5,6 moves to 1,2,6,7 and checks 2 and 7.
            if (_posDic.ContainsKey(pos2) && _posDic.ContainsKey(pos4) && _posDic[pos2].isHave == false && _posDic[pos4].isHave == false)
            {
                if (_currentItem != null && _currentItem.roleId == item.roleId)
                {
                    _sameRoleCount++;
                }
                else
                {
                    _sameRoleCount = 1;
                    _currentItem = item;
                }
                CheckPlaySound(item.roleId, _sameRoleCount);
                item.SetPosition(pos1, pos2, pos3, pos4);
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).SendMessage("PlayLeftScale", SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
        }
        else if (item.pos1 - pos1 == wight)
        {
            // One row up. The new top row pos1 and pos2 must be free. For example, 5,6,10,11 moves
            // to 0,1,5,6 and checks 0 and 1.
            if (_posDic.ContainsKey(pos1) && _posDic.ContainsKey(pos2) && _posDic[pos1].isHave == false && _posDic[pos2].isHave == false)
            {
                if (_currentItem != null && _currentItem.roleId == item.roleId)
                {
                    _sameRoleCount++;
                }
                else
                {
                    _sameRoleCount = 1;
                    _currentItem = item;
                }
                CheckPlaySound(item.roleId, _sameRoleCount);
                item.SetPosition(pos1, pos2, pos3, pos4);
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
        }
        else if (pos3 - item.pos3 == wight)
        {
            // One row down. The new bottom row pos3 and pos4 must be free. For example, 0,1,5,6
            // moves to 5,6,10,11 and checks 10 and 11.
            if (_posDic.ContainsKey(pos3) && _posDic.ContainsKey(pos4) && _posDic[pos3].isHave == false && _posDic[pos4].isHave == false)
            {
                if (_currentItem != null && _currentItem.roleId == item.roleId)
                {
                    _sameRoleCount++;
                }
                else
                {
                    _sameRoleCount = 1;
                    _currentItem = item;
                }
                CheckPlaySound(item.roleId, _sameRoleCount);
                item.SetPosition(pos1, pos2, pos3, pos4);
                for (int i = 0; i < transform.childCount; ++i)
                {
                    transform.GetChild(i).SendMessage("PlayDownScale", SendMessageOptions.DontRequireReceiver);
                }
                return;
            }
        }
    }

    /// <summary>
    /// 如果是NPC的，就会进行说话，否则就是自己说话
    /// </summary>
    /// <param name="roleId"></param>
    /// <param name="num"></param>
    void CheckPlaySound(int roleId,int num)
    {
        // Roles 0 and -1 never speak. They get the plain sound only while GetControllType returns
        // 1, and no sound otherwise.
        if (roleId == 0 || roleId == -1)
        {
            if (GameData.GetControllType() == 1)
            {
                sound.Play();
            }
        }
        else
        {
            // For any other role, the count picks the line. If no line plays, the plain sound is
            // the fallback.
            if (PlayWords.GetInstance().PlayWord(roleId, num) == false)
            {
                sound.Play();
            }
            else
            {
                // After a line plays, the count drops to 0, so the next pick of the same role
                // passes 1 again.
                _sameRoleCount = 0;
            }
        }
    }
}

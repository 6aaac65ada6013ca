/*
 * Drives one piece of a sliding-block puzzle on the grid held by root, whose cells are numbered
 * row by row, so a cell plus root.wight is the cell below it. In NGUI, OnPress and OnDrag turn a
 * release after a drag into a left, right, up or down move. The move helpers work out the cells
 * the piece would cover and pass them to root.MoveItem. The SetPosition overloads report the old
 * and new cells to root, mark the new cells in root._posDic, place the piece on screen and then
 * run CheckWin, which tells root about a win and slides the piece out.
 */
using UnityEngine;

public class HuaRongItem : MonoBehaviour {
    public HuaRong root;

    /// <summary>
    /// Cells the piece covers: pos1 is its top-left cell and pos2 to pos4 follow in reading order;
    /// -1 means the slot is unused by this shape.
    /// </summary>
    public int pos1 = -1;
    public int pos2 = -1;
    public int pos3 = -1;
    public int pos4 = -1;

    /// <summary>
    /// Goal cells for a win; a targetPos1 of -1 means CheckWin never reports this piece.
    /// </summary>
    public int targetPos1 = -1;
    public int targetPos2 = -1;
    public int targetPos3 = -1;
    public int targetPos4 = -1;

    public TweenScale leftScale;
    public TweenScale downScale;

    public int roleId;

    /// <summary>
    /// Shape of the piece; it picks the SetPosition overload and the cell arithmetic used in every
    /// move helper.
    /// </summary>
    public HuaRong.ItemType posNum = HuaRong.ItemType.OneGrid;

    /// <summary>
    /// Holds only the latest drag step, scaled by 5, and is not summed across frames; a press
    /// clears it.
    /// </summary>
    private Vector2 dragDelta;

    private bool isDraging = true;

    // Use this for initialization
    void Start () {
        if (posNum == HuaRong.ItemType.OneGrid){
            SetPosition(pos1);
        }else if(posNum == HuaRong.ItemType.HorizontalGrid || posNum == HuaRong.ItemType.VerticalGrid){
            SetPosition(pos1,pos2);
        }else if(posNum == HuaRong.ItemType.FourGrid){
            SetPosition(pos1,pos2,pos3,pos4);
        }

        // The start cells are recorded after the first snap, so Reset returns the piece to exactly
        // where the scene placed it.
        _startPos1 = pos1;
        _startPos2 = pos2;
        _startPos3 = pos3;
        _startPos4 = pos4;
    }

    private int _startPos1;
    private int _startPos2;
    private int _startPos3;
    private int _startPos4;

    /// <summary>
    /// Moves the piece back to the cells recorded in Start, going through the same SetPosition
    /// path, so root's occupancy and the win check are updated too.
    /// </summary>
    void Reset(){
        if (posNum == HuaRong.ItemType.OneGrid){
            SetPosition(_startPos1);
        }else if(posNum == HuaRong.ItemType.HorizontalGrid || posNum == HuaRong.ItemType.VerticalGrid){
            SetPosition(_startPos1,_startPos2);
        }else if(posNum == HuaRong.ItemType.FourGrid){
            SetPosition(_startPos1,_startPos2,_startPos3,_startPos4);
        }
    }

    public void OnPress(bool pressed){
        // On release, the dominant axis of the last drag step picks the direction, and that axis
        // must exceed 1. For example, a step of (0.3, 0.1) scales to (1.5, 0.5) and moves right,
        // while equal axes move nothing.
        if (!pressed){
            // Control type 0 turns swipes off, so moves then come only from root after OnClick.
            if (GameData.GetControllType() == 0){
                return;
            }

            if (dragDelta == Vector2.zero){
                return;
            }

            //向右移动
            if (dragDelta.x > 1f && Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y)){
                Debug.Log("向右");
                OnRight();
                return;
            }

            //向左移动
            if (dragDelta.x < -1f && Mathf.Abs(dragDelta.x) > Mathf.Abs(dragDelta.y)){
                Debug.Log("向左");
                OnLeft();
                return;
            }

            //向上移动
            //dy>0比向上移动,dy<0向下移动
            if (dragDelta.y > 1 && Mathf.Abs(dragDelta.x) < Mathf.Abs(dragDelta.y)){
                Debug.Log("向上");
                OnUp();
                return;
            }

            //向下移动
            if (dragDelta.y < -1 && Mathf.Abs(dragDelta.x) < Mathf.Abs(dragDelta.y)){
                Debug.Log("向下");
                OnDown();
                return;
            }

        }else{
            dragDelta = Vector2.zero;
        }
    }

    /// <summary>
    /// Also reached through SendMessage from the camera raycast in CamEvent; hands selection to
    /// root.
    /// </summary>
    public void OnClick(){
        if (root != null){
            root.OnSelectItem(this.gameObject);
        }
        
    }

    public void OnDrag(Vector2 delta){
        // Steps of 0.2 or less are ignored, so jitter does not overwrite a real swipe direction
        // before release.
        if (delta.magnitude <= 0.2f){
            return;
        }
        
        dragDelta = delta * 5;

        Debug.Log(delta);
    }

    /// <summary>
    /// Each helper lists the cells the piece would cover after a one-cell move, in the same order
    /// as pos1 to pos4, and leaves the decision to root.MoveItem.
    /// </summary>
    private void OnLeft(){
        if (posNum == HuaRong.ItemType.OneGrid){
            root.MoveItem(this, pos1 - 1);
        }else if(posNum == HuaRong.ItemType.HorizontalGrid){
            root.MoveItem(this, pos1 - 1,pos1);
        }else if(posNum == HuaRong.ItemType.VerticalGrid){
            root.MoveItem(this, pos1 - 1,pos1 - 1 + root.wight);
        }else if(posNum == HuaRong.ItemType.FourGrid){
            // For a 2x2 piece at 1, 2, 5, 6 with wight 4, this passes 0, 1, 4, 5; the old left
            // column is reused as the new right column.
            root.MoveItem(this, pos1 - 1, pos1,pos1 - 1 + root.wight, pos3);
        }
    }

    private void OnDown(){
        if (posNum == HuaRong.ItemType.OneGrid){
            root.MoveItem(this, pos1 + root.wight);
        }else if(posNum == HuaRong.ItemType.HorizontalGrid){
            root.MoveItem(this, pos1 + root.wight, pos1 + root.wight + 1);
        }else if(posNum == HuaRong.ItemType.VerticalGrid){
            root.MoveItem(this, pos1 + root.wight, pos1 + 2 * root.wight);
        }else if(posNum == HuaRong.ItemType.FourGrid){
            // For a 2x2 piece at 1, 2, 5, 6 with wight 4, moving down passes 5, 6, 9, 10.
            root.MoveItem(this, pos1 + root.wight, pos2 + root.wight, pos1 + 2 * root.wight, pos2 + 2*root.wight);
        }
    }

    private void OnUp(){
        if (posNum == HuaRong.ItemType.OneGrid){
            root.MoveItem(this, pos1 - root.wight);
        }else if(posNum == HuaRong.ItemType.HorizontalGrid){
            root.MoveItem(this, pos1 - root.wight, pos1 - root.wight + 1);
        }else if(posNum == HuaRong.ItemType.VerticalGrid){
            root.MoveItem(this, pos1 - root.wight, pos1);
        }else if(posNum == HuaRong.ItemType.FourGrid){
            root.MoveItem(this, pos1 - root.wight, pos2 - root.wight, pos1, pos2);
        }
    }

    private void OnRight(){
        if (posNum == HuaRong.ItemType.OneGrid){
            root.MoveItem(this, pos1 + 1);
        }else if(posNum == HuaRong.ItemType.HorizontalGrid){
            root.MoveItem(this, pos1 + 1,pos1 + 2);
        }else if(posNum == HuaRong.ItemType.VerticalGrid){
            root.MoveItem(this, pos1 + 1, pos1 + 1 + root.wight);
        }else if(posNum == HuaRong.ItemType.FourGrid){
            root.MoveItem(this, pos1 + 1, pos1 + 2, pos1 + 1 + root.wight, pos1 + 2 + root.wight);
        }
    }

    public void SetPosition(int pos){
        // root is told the old pos1 before the field is overwritten, so it can free the old cell
        // and take the new one; in Start both are the same cell.
        root.SetPosition(pos1, pos);
        this.pos1 = pos;
        if (root._posDic.ContainsKey(pos)){
            root._posDic[pos].isHave = true;
            // The piece snaps to the local position of the cell object, so the cell objects and
            // the piece must share a parent space for this to line up.
            this.transform.localPosition = root._posDic[pos].obj.transform.localPosition;
        }
        
        CheckWin();
    }

    public void SetPosition(int _pos1,int _pos2){
        root.SetPosition(pos1, pos2,_pos1,_pos2);
        this.pos1 = _pos1;
        this.pos2 = _pos2;
        if (root._posDic.ContainsKey(_pos1) && root._posDic.ContainsKey(_pos2)){
            root._posDic[_pos1].isHave = true;
            root._posDic[_pos2].isHave = true;

            // A two-cell piece sits halfway between its cells: half a length down when _pos2 is
            // directly below, half up when it is directly above, and otherwise half a length to
            // the right.
            if (_pos2 - _pos1 == root.wight){
                this.transform.localPosition = root._posDic[_pos1].obj.transform.localPosition + new Vector3(0, -root.length / 2, 0);
            }else if(_pos1 - _pos2 == root.wight){
                this.transform.localPosition = root._posDic[_pos1].obj.transform.localPosition + new Vector3(0, root.length / 2, 0);
            }else{
                this.transform.localPosition = root._posDic[_pos1].obj.transform.localPosition + new Vector3(root.length / 2, 0, 0);
            }
        }

        CheckWin();
    }

    public void SetPosition(int _pos1,int _pos2,int _pos3,int _pos4){
        root.SetPosition(pos1, pos2,pos3,pos4,_pos1,_pos2,_pos3,_pos4);
        this.pos1 = _pos1;
        this.pos2 = _pos2;
        this.pos3 = _pos3;
        this.pos4 = _pos4;
        if (root._posDic.ContainsKey(_pos1) && root._posDic.ContainsKey(_pos2)){
            root._posDic[_pos1].isHave = true;
            root._posDic[_pos2].isHave = true;
            root._posDic[_pos3].isHave = true;
            root._posDic[_pos4].isHave = true;
            // A 2x2 piece is centred half a length right of and below its top-left cell.
            this.transform.localPosition = root._posDic[_pos1].obj.transform.localPosition + new Vector3(root.length / 2, -root.length / 2, 0);
        }

        CheckWin();
    }

    private void CheckWin(){
        // A win needs every used target to match. Only OneGrid, HorizontalGrid and FourGrid are
        // checked, and the slide-out needs a TweenPosition on this object.
        if (targetPos1 != -1){
            if (posNum == HuaRong.ItemType.OneGrid){
                if (targetPos1 == pos1){
                    root.OnWin();
                    TweenPosition tp = this.transform.GetComponent<TweenPosition>();
                    tp.from = this.transform.localPosition;
                    // Slides the piece one cell length down over half a second from where it
                    // stands.
                    tp.to = this.transform.localPosition + new Vector3(0, -root.length,0);
                    tp.duration = 0.5f;
                    tp.ResetToBeginning();
                    tp.PlayForward();
                }
            }else if(posNum == HuaRong.ItemType.HorizontalGrid){
                if (targetPos1 == pos1 && targetPos2 == pos2){
                    root.OnWin();
                    TweenPosition tp = this.transform.GetComponent<TweenPosition>();
                    tp.from = this.transform.localPosition;
                    tp.to = this.transform.localPosition + new Vector3(0, -root.length,0);
                    tp.duration = 0.5f;
                    tp.ResetToBeginning();
                    tp.PlayForward();
                }
            }else if(posNum == HuaRong.ItemType.FourGrid){
                if (targetPos1 == pos1 && targetPos2 == pos2 && targetPos3 == pos3 && targetPos4 == pos4){
                    root.OnWin();
                    TweenPosition tp = this.transform.GetComponent<TweenPosition>();
                    tp.from = this.transform.localPosition;
                    tp.to = this.transform.localPosition + new Vector3(0, -root.length,0);
                    tp.duration = 0.5f;
                    tp.ResetToBeginning();
                    tp.PlayForward();
                }
            }
        }
    }

    private void PlayLeftScale(){
        if (leftScale != null){
            leftScale.ResetToBeginning();
            leftScale.PlayForward();
        }
    }

    private void PlayDownScale(){
        if (downScale != null){
            downScale.ResetToBeginning();
            downScale.PlayForward();
        }
    }
}

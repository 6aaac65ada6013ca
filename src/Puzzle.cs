using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Number-tile puzzle: wight*height cells with one fewer tiles, which leaves one gap.
/// </summary>
public class Puzzle : MonoBehaviour {

    public int wight = 5;

    public int height = 5;

    public GameObject item;

    public GameObject tu;

    public GameObject win;

    private Dictionary<int, GameObject> _posDic = new Dictionary<int, GameObject>();

    private int[,] pos;

    private List<GameObject> _tuList = new List<GameObject>();

    private PuzzleItem _currentItem;

	// Use this for initialization
	void Start () {
        // pos is indexed [column,row], and the cell number is row*wight + column.
        pos = new int[wight,height];

        int count = 0;

        for (int i = 0; i < height; i++){
            for (int j = 0; j < wight; j++){
                
                pos[j, i] = count;

                GameObject obj = GameObject.Instantiate(item) as GameObject;

                if (obj != null){
                    obj.transform.parent = this.gameObject.transform;

                    obj.transform.localScale = Vector3.one;

                    // Cells are 100 units apart and centred on this object. With wight 5, column 0
                    // sits at x -200 and column 4 at 200. Row 0 is at the top, y 200.
                    float posX = -(wight * 0.5f - j - 0.5f) * 100;

                    float posY = (height * 0.5f -  i - 0.5f) * 100;

                    obj.transform.localPosition = new Vector3(posX, posY, 0);

                    obj.name = count.ToString();

                    UILabel label = obj.transform.Find("Label").GetComponent<UILabel>();

                    if (label != null){
                        label.text = count.ToString();
                    }

                    if (!_posDic.ContainsKey(count)){
                        _posDic.Add(count,obj);
                    }

                    UIEventListener.Get(obj).onClick = this.OnClickPos;
                }

                // No tile is made for the last cell. Tiles are shuffled only over cells
                // 0..count-2, so the last cell always starts empty.
                if (count != wight * height - 1){
                    GameObject tuObj = GameObject.Instantiate(tu) as GameObject;

                    if (tuObj != null){
                        tuObj.transform.parent = this.gameObject.transform;

                        tuObj.transform.localScale = Vector3.one;

                        tuObj.GetComponent<PuzzleItem>().selfCount = count;
                        _tuList.Add(tuObj);
                        UILabel label = tuObj.transform.Find("Label").GetComponent<UILabel>();

                        if (label != null){
                            label.text = count.ToString();
                        }

                        UIEventListener.Get(tuObj).onClick = this.OnSelectItem;
                    }
                }

                count ++;
            }
        }

        // The templates are hidden after cloning so they don't show as an extra cell or tile.
        if (item != null){
            item.gameObject.SetActive(false);
        }

        List<int> freeCells = new List<int>();

        for (int i = 0; i < count-1; i++){
            freeCells.Add(i);
        }

        // Each draw removes its cell from freeCells, so no two tiles ever share a starting cell.
        // A tile drawn at index n of the cells left comes before n smaller cells that later
        // tiles take, so the draws add up to the order's inversions. With the gap on the last cell
        // only an even sum can be slid home, so the last free draw makes the sum even.
        int inversions = 0;
        for (int i = 0; i < _tuList.Count; i++){
            int index = Random.Range(0,freeCells.Count);
            if (freeCells.Count == 2){
                index = inversions % 2;
            }
            inversions += index;

            _tuList[i].gameObject.GetComponent<PuzzleItem>().SetPosition(freeCells[index]);

            if (_posDic.ContainsKey(freeCells[index])){
                _tuList[i].transform.localPosition = _posDic[freeCells[index]].gameObject.transform.localPosition;
            }

            freeCells.RemoveAt(index);
        }

        if (tu != null){
            tu.SetActive(false);
        }
    }

    void OnSelectItem(GameObject obj){
        PuzzleItem puzzleItem = obj.GetComponent<PuzzleItem>();
        if(puzzleItem != null){
            _currentItem = puzzleItem;
        }
    }

    void OnClickPos(GameObject obj){
        int count = int.Parse(obj.name);

        if (_currentItem != null){
            
            // A move is accepted only when no tile holds the clicked cell and its number differs
            // from the tile's by wight, or by 1 in the same row.
            if (((Mathf.Abs(_currentItem.position - count) == wight) || (Mathf.Abs(_currentItem.position - count) == 1 && _currentItem.position / wight == count / wight))
                && !_tuList.Exists(tile => tile.GetComponent<PuzzleItem>().position == count)){
                _currentItem.SetPosition(count);
                _currentItem.gameObject.transform.localPosition = obj.transform.localPosition;
            }
        }

        // The win condition is checked after every cell click. Every tile must sit on its own
        // numbered cell.
        bool isWin = true;
        for (int i = 0; i < _tuList.Count; i++){
            if (_tuList[i].gameObject.GetComponent<PuzzleItem>().isReset == false){
                isWin = false;
            }
        }

        if (isWin){
            Debug.Log("胜利");
            win.SetActive(true);
        }

    }

    // Update is called once per frame
    void Update () {
	
	}
}

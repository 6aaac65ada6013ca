using UnityEngine;

/// <summary>
/// Numbered tile whose isReset flag shows whether it sits on its home cell selfCount; Puzzle reads
/// the flag to check for a win.
/// </summary>
public class PuzzleItem : MonoBehaviour {

    public int position = -1;

    public int selfCount;

    public bool isReset;

    void Start () {
	
	}
	
	void Update () {
	
	}

    public void SetPosition(int pos){
        position = pos;
        if (pos == selfCount){
            isReset = true;
        }else{
            isReset = false;
        }
    }
}

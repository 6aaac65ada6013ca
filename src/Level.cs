using UnityEngine;
using System.Collections;

/// <summary>
/// Builds the level select screen. Levels below the stored progress are unlocked, and a click loads
/// the puzzle scene named after the button.
/// </summary>
public class Level : MonoBehaviour {

    public UIButton[] levels;

    private bool isLock;
	// Use this for initialization
	void Start () {
        isLock = false;

        for (int i = 0; i < levels.Length; i++){
            UIEventListener.Get(levels[i].gameObject).onClick = OnClickLevel;
            // With GetLevel() returning 3, buttons 0, 1 and 2 are active and the rest are greyed
            // out with their colliders off, so they cannot be clicked.
            if (GameData.GetLevel() > i){
                levels[i].SetState(UIButtonColor.State.Normal,true);
                levels[i].GetComponent<Collider>().enabled = true;
            }else{
                levels[i].SetState(UIButtonColor.State.Disabled,true);
                levels[i].GetComponent<Collider>().enabled = false;
            }
        }
    }

    //进入设置
    public void OnSet(){
        SystemSet.GetInstance().gameObject.SetActive(true);
        SystemSet.GetInstance().Show();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickLevel(GameObject obj){
        isLock = true;
        StartCoroutine(LoadLevel(obj.name));
    }

    IEnumerator LoadLevel(string name){
        // The scene name comes from the button object's name, so a button named "2" loads
        // "HuaRong2".
        Application.LoadLevel("HuaRong" + name);
        yield return null;
    }
}

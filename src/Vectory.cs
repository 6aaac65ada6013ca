using UnityEngine;

/// <summary>
/// The win panel. It registers itself in Awake and hides until HuaRong.OnWin shows it.
/// </summary>
public class Vectory : MonoBehaviour {

    private static Vectory _instance;

    public static Vectory GetInstance(){
        // GameObject.Find skips hidden objects, so the hidden panel is reached only through Awake.
        return _instance;
    }

    void Awake(){
        _instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Winning scene "HuaRong" + N unlocks level N and the one after it, so the saved level becomes at
    /// least N + 2. It is never lowered.
    /// </summary>
    public void Show(){
        int level = int.Parse(Application.loadedLevelName.Substring("HuaRong".Length)) + 2;
        if (GameData.GetLevel() < level){
            GameData.SetLevel(level);
        }
    }

    //返回选关
    public void OnBack(){
        Application.LoadLevel("Main");
    }
}

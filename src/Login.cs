using UnityEngine;
using System.Collections;

/// <summary>
/// Entry screen: new players with level 0 go straight to the first puzzle scene, and everyone else
/// goes to Main.
/// </summary>
public class Login : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void EnterGame(){
        StartCoroutine(LoginGame());
    }

    IEnumerator LoginGame(){
        int level = GameData.GetLevel();
        if (level == 0){
            Application.LoadLevel("HuaRong0");
        }else{
            Application.LoadLevel("Main");
        }

        yield return null;
    }

    public void ExitGame(){
        Application.Quit();
    }
}

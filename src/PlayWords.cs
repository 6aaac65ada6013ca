using UnityEngine;

/// <summary>
/// Plays a role's voice line once a count reaches that role's threshold. It is reached through a
/// singleton.
/// </summary>
public class PlayWords : MonoBehaviour {

    public AudioSource[] audios;

    public int[] nums;

    private static PlayWords _instance;

    public static PlayWords GetInstance(){
        if (_instance == null){
            // This fallback is only used before Awake has run, and it needs an object named
            // "PlaySound" in the scene.
            _instance = GameObject.Find("PlaySound").gameObject.GetComponent<PlayWords>();
        }

        return _instance;
    }

    void Awake(){
        _instance = this;
    }

    public bool PlayWord(int roleId,int num){
        // roleId is 1-based. If nums[0] is 3, roleId 1 with num 2 returns false without playing,
        // and num 3 plays.
        if (nums[roleId - 1] <= num){
            audios[roleId - 1].Play();
            return true;
        }

        return false;
    }
}

using UnityEngine;

/// <summary>
/// The settings panel: shows and switches the control type. It registers itself in Awake and hides
/// until OnSet shows it.
/// </summary>
public class SystemSet : MonoBehaviour {

    public UILabel label;

    private static SystemSet _instance;

    public static SystemSet GetInstance(){
        return _instance;
    }

    void Awake(){
        _instance = this;
        gameObject.SetActive(false);
    }

    public void Show(){
        label.text = GameData.GetControllType() == 0 ? "点击" : "滑动";
    }

    //点击控制
    public void OnTap(){
        GameData.SetControllType(0);
        Show();
    }

    //滑动控制
    public void OnSwipe(){
        GameData.SetControllType(1);
        Show();
    }

    public void OnClose(){
        gameObject.SetActive(false);
    }
}

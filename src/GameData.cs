using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs.
/// </summary>
public class GameData {

    /// <summary>
    /// How far the player has come: Level unlocks button i when this is above i. 0 for a new player.
    /// </summary>
    public static int GetLevel(){
        return PlayerPrefs.GetInt("Level");
    }

    public static void SetLevel(int level){
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 0: tap a block, then a free cell beside it. 1: swipe a block. 0 for a new player.
    /// </summary>
    public static int GetControllType(){
        return PlayerPrefs.GetInt("ControllType");
    }

    public static void SetControllType(int type){
        PlayerPrefs.SetInt("ControllType", type);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The best step count for a scene. 0 means no record yet.
    /// </summary>
    public static int GetStep(string scene){
        return PlayerPrefs.GetInt("Step" + scene);
    }

    public static void SaveStep(string scene, int step){
        PlayerPrefs.SetInt("Step" + scene, step);
        PlayerPrefs.Save();
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the player: the on-screen points text and the counters the quests read.
/// </summary>
public class GamePlay : MonoBehaviour {

    public static GamePlay GP;
    public static int CheckPoint;
    public static int EatCount;
    public Text currentPointsText;
    public bool picked;
    public bool Action;

    void Awake()
    {
        GP = this;
    }
}

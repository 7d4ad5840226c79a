/*
 * Holds the player's life and publishes the last awakened instance.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player instance;

    public int life;

    void Awake()
    {
        instance = this;
    }

    //复活
    public void SetPlayerRevive()
    {
        // Refills life from the role table row for the current role at its saved level, then
        // resumes play.
        life = ConfigData.Instance().roleConfigData[DataManager.Instance.curPlayerI][DataManager.Instance._savePlayers.level].life;
        GameManager.instance.gamestate = GameState.Playing;
    }
}

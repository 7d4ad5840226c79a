/*
 * Keeps the current level's enemies and reports whether any is still alive. loadGameLevel resets
 * the level flags, sets Playing and opens the game panel. It then starts loading the scene named
 * "Level" plus the chapter number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;

    public bool isGameOver;
    public bool isLastEnemyCreatOver;
    public List<GameObject> enemys = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public bool isAllEnemyDead()
    {
        for (int i = 0; i < enemys.Count; i++)
        {
            // Destroyed (null) and inactive enemies count as dead, so an empty list returns true.
            if (enemys[i] != null && enemys[i].activeSelf)
            {
                return false;
            }
        }
        return true;
    }

    public void loadGameLevel(int chapter)
    {
        isGameOver = false;
        isLastEnemyCreatOver = false;
        GameManager.instance.gamestate = GameState.Playing;
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.GamePanel);
        // E.g. chapter 3 loads "Level3". The load is asynchronous, so the panel opens before the
        // scene is ready.
        SceneManager.LoadSceneAsync("Level" + chapter);
    }
}

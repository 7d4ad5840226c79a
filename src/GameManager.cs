/*
 * Holds the game state, UI pool, UI camera and mouse speed behind a static instance set in Awake.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public GameState gamestate;
    public ResourcePool UIPool = new ResourcePool();
    public Camera UICamera;
    public float mouseMoveSpeed = 10;

    void Awake()
    {
        instance = this;
    }
}

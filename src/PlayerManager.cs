/*
 * Spawns a copy of the award box template, made active even if the template is not.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    public GameObject awardBox;

    void Awake()
    {
        Instance = this;
    }

    //波次奖励箱
    public void CreatWaveAwardBox()
    {
        Instantiate(awardBox).SetActive(true);
    }
}

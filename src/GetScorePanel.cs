/*
 * Keeps a static reference to the last awoken instance and spawns score popups. CreatKillScore
 * clones the prefab, places it off to the left and tweens it to the right.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GetScorePanel : MonoBehaviour
{
    public static GetScorePanel instance;

    public GameObject getScorePanelPer;

    public GameObject headKill, score;

    public Text headKillNum;

    public Text scoreText;

    GameObject getScorePanel;

     void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () {
  

    }
	
	// Update is called once per frame
	void Update () {
	}
    //设置击杀 爆头.
    public void CreatKillScore()
    {
        getScorePanel = Instantiate(getScorePanelPer);
        // The clone stays hidden while its position and scale are set, then is shown at x = -700
        // and slides to x = -310 over 0.1 seconds.
        getScorePanel.SetActive(false);
        getScorePanel.transform.localPosition = new Vector3(-700, 138, 0);
        getScorePanel.transform.localScale = new Vector3(1, 1, 1);
        getScorePanel.SetActive(true);
        getScorePanel.transform.DOLocalMoveX(-310, 0.1f);
    }




}

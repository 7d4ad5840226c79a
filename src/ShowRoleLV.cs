/*
 * Shows the player's level, experience numbers and an experience bar. Experience is read from
 * PlayerPrefs once in Start, while the level is refreshed every frame from DataManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRoleLV : MonoBehaviour
{
    public GameObject ExpStrip;
    public Text lv;
    public Text totalExp;
    public float totalExpNum;
    public Text nowExp;
    public float nowExpNum;
    private float ExpLength;

    void Start()
    {
        totalExpNum = PlayerPrefs.GetInt("TotalExp");
        nowExpNum = PlayerPrefs.GetInt("NowExp");

        totalExp.text = "" + PlayerPrefs.GetInt("TotalExp");
        nowExp.text = "" + PlayerPrefs.GetInt("NowExp");
        // Bar width is 260 times now over total. For example, 50 of 200 gives a 65-wide bar, 8
        // high, in SetExpStripLenght.
        ExpLength = 260f * nowExpNum / totalExpNum;
        SetExpStripLenght();
    }

    void Update()
    {

        lv.text = "" + DataManager.Instance._savePlayers.level;
    }

    public void SetExpStripLenght()
    {
        ExpStrip.GetComponent<RectTransform>().sizeDelta = new Vector2(ExpLength, 8);
    }
}

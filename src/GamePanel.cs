/*
 * Publishes itself in Awake and writes the HUD texts from bociNum and Player.instance.life.
 * Unpausing sets the time scale back to 1 and hides the pause panel. ShowGuide opens the tutorial
 * panel and passes it the matching step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level HUD: wave, life, pause and the tutorial steps of the level.
/// </summary>
public class GamePanel : MonoBehaviour
{
    public static GamePanel instance;

    public bool resetTime;
    public float crossStarMoveSpeed;
    public int bociNum = 1;
    public bool isCanStop;
    public TeachStep[] teachSteps;
    public GameObject pausePanel;
    public Text bociText;
    public Text lifeText;

    void Awake()
    {
        instance = this;
    }

    public void SetGameNotPause()
    {
        TimeScale.SetPause(false);
        pausePanel.SetActive(false);
    }

    //波次
    public void SetBatch()
    {
        bociText.text = bociNum + "";
    }

    public void ShowRoleInit()
    {
        lifeText.text = Player.instance.life + "";
    }

    public void ShowGuide(TeachEnum teachEnum)
    {
        // Only the first step whose enum matches is passed on. With no match, the panel still
        // opens but gets no tip.
        Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelTutorial);
        for (int i = 0; i < teachSteps.Length; i++)
        {
            if (teachSteps[i].teachEnum == teachEnum)
            {
                PanelTutorial.self.ShowTip(teachSteps[i]);
                break;
            }
        }
    }
}

/*
 * Shows a loading overlay whose bar first runs a fixed fake fill to 98 percent, then starts
 * loading the named scene asynchronously and closes itself through UIManager. Each enable resets
 * the bar to 0% and picks a random tip, and Start measures how far the light marker travels. A
 * caller runs StartLoadScene as a coroutine and can yield on it to wait until the panel has
 * closed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class PanelLoading : MonoBehaviour
{
    /// <summary>
    /// 进度条
    /// </summary>
    public Image progressImg;

    public Text progressNum;

    public Text talk;

    /// <summary>
    /// 光效
    /// </summary>
    public Transform lightTf;
    /// <summary>
    /// 进度条上粒子_进度
    /// </summary>
    public Transform particle_load;
    /// <summary>
    /// 进度条上粒子_定位
    /// </summary>
    public Transform particle_end;

    private Vector3 disPoint;

    private Vector3 initPoint;

    /// <summary>
    /// 是否开始加载
    /// </summary>
    private bool isStartLoad;

    /// <summary>
    /// 展示进度条进度
    /// </summary>
    private float ProgressShow;

    public string[] talks;

    private System.Random ran = new System.Random();
  
    void OnEnable()
    {
        progressImg.fillAmount = 0;
        progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
        // Next(0, 11) returns 0 through 10, so talks needs at least 11 entries.
        int ranIndex = ran.Next(0, 11);
        talk.text = talks[ranIndex];
    }

	// Use this for initialization
	void Start () {
        initPoint = new Vector3(particle_load.position.x, particle_load.position.y, particle_load.position.z);
        // This is the local offset from the start marker to the end marker; updateParticleLoad
        // scales its x by the fill fraction to place the light.
        disPoint = particle_end.localPosition - particle_load.localPosition;
	}

    public void exitPanel()
    {
        Singleton<UIManager>.mInstance.CloseUI(EnumUIType.PanelLoading);
    }


    //异步加载
    public IEnumerator StartLoadScene(string sceneStr)
    {
        isStartLoad = false;
        ProgressShow = 0;
        // In the fake phase, ShowFakeProgress adds 0.02 per frame and sets isStartLoad at
        // 0.98, so about 49 frames pass before the real load begins.
        while (!isStartLoad)
        {
            ShowFakeProgress();
            yield return null;
        }   //显示假的进度


        float DisplayProgress = 0.0f;
        float ToProgress = 0.0f;
        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = SceneManager.LoadSceneAsync(sceneStr);
        while (!SceneAsyncOperation.isDone)
        {
            ToProgress = SceneAsyncOperation.progress;
            // Steps the shown bar up by 0.01 per frame until it reaches the reported progress, so
            // the bar climbs instead of jumping.
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;
                progressImg.fillAmount = DisplayProgress;
                updateParticleLoad();
                progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
                yield return null;
            }
            yield return null;
        }
        ToProgress = 1.0f;
        // Advances the counter by 0.02 per frame without redrawing the bar. This adds a short
        // pause before the panel closes, about 50 frames when starting from zero.
        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.02f;
            yield return null;
        }
        //进度达到100后关闭屏幕
        exitPanel();
    }

    private void ShowFakeProgress()
    {
        if (!isStartLoad)
        {
            ProgressShow += 0.02f;
            progressImg.fillAmount = ProgressShow;
            updateParticleLoad();
            progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";

            if (ProgressShow >= 0.98f)
            {
                isStartLoad = true;
            }
        }
    }

    private void updateParticleLoad()
    {
        // Only x moves. For example, with the end marker 400 units right of the start, a fill of
        // 0.5 puts the light 200 units along.
        MyTool.SetLocalPositionX(lightTf, particle_load.localPosition.x + disPoint.x * progressImg.fillAmount);
    }
}

/*
 * Shows a hurt marker that follows a point addY above an enemy. The point is projected through the
 * main camera to the screen and then through the UI camera back to world space. SetPostion must be
 * called before Start, because Start reads TF's position. After life seconds a moving marker
 * tweens upward by moveY. A static marker instead fades its image and text over destroyTime.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnemyHurtMess : MonoBehaviour
{
    public GameObject textObj;

    public float life;
    private float curLife;

    public Vector3 enemyVet;
    private float vetY;
    private float vetX;
    private float vetZ;

    public bool ishide;

    public float destroyTime;

    public bool isMove;
    private bool isStopUpdate;
    public float moveY;

    Vector3 headPoint;

    public float addY = 0.2f;

    private Transform TF;

    void Start()
    {
        isStopUpdate = false;
        curLife = life;
        ishide = true;
        headPoint = new Vector3(TF.position.x,
            TF.position.y + addY,
            TF.position.z);
        enemyVet = CameraManager.instance.mainCameraTf.WorldToScreenPoint(headPoint);
        enemyVet = GameManager.instance.UICamera.ScreenToWorldPoint(enemyVet);
        // vetY is captured once; static markers keep this height for their whole life.
        vetY = enemyVet.y;
    }

    public void SetPostion(Transform tf)
    {
        TF = tf;
    }

    void Update()
    {
        if (TF == null || CameraManager.instance == null)
            return;
        headPoint = new Vector3(TF.position.x,
            TF.position.y + addY,
            TF.position.z);
        enemyVet = CameraManager.instance.mainCameraTf.WorldToScreenPoint(headPoint);
        enemyVet = GameManager.instance.UICamera.ScreenToWorldPoint(enemyVet);
        // z is forced to 1 so the marker sits at a fixed depth for the UI camera.
        enemyVet.z = 1;
        // Any time scale other than exactly 1 switches to unscaled time. At timeScale 0 the
        // countdown still runs while the game is paused.
        if (Time.timeScale == 1)
        {
            curLife -= Time.deltaTime;
        }
        else
        {
            curLife -= Time.unscaledDeltaTime;
        }


        if (curLife < 0)
        {
            vetX = enemyVet.x;
            vetZ = enemyVet.z;
            // isStopUpdate starts the rise only once. Clearing ishide also skips the fade below,
            // so moving markers do not fade.
            if (isMove && !isStopUpdate)
            {
                isStopUpdate = true;
                ishide = false;
                transform.DOMoveY(transform.position.y + moveY, 0.5f);
            }

            if (ishide)
            {
                ishide = false;
                gameObject.GetComponent<Image>().DOFade(0, destroyTime);
                textObj.gameObject.GetComponent<Text>().DOFade(0, destroyTime);
            }
        }

        // A moving marker follows only x and z, leaving y to the tween; a static one is pinned to
        // vetY.
        if (isMove)
        {
            transform.position = new Vector3(enemyVet.x, transform.position.y, enemyVet.z);
        }
        else
        {
            transform.position = new Vector3(enemyVet.x, vetY, enemyVet.z);
        }
    }
}

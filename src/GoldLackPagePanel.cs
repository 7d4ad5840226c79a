/*
 * Holds three button references and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldLackPagePanel : MonoBehaviour
{

    public Button backBtn;
    public Button goBtn;
    public Button buyBtn;

}

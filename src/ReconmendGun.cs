/*
 * A discounted gun offer: picture, gold or diamond price, ids, name and stars.
 */
using UnityEngine;

[System.Serializable]
public class ReconmendGun
{
    public Sprite gunImg;
    public int goldPrice;
    public int daimendPrice;
    public int gunId;
    public int gunTextureId;
    public string gunName;
    public int starNum;
}

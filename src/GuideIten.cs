/*
 * A trigger volume: when the player's layer enters, it asks GamePanel to show its guide and then
 * destroys itself.
 */
using UnityEngine;

public class GuideIten : MonoBehaviour {

    //两个引导 小白引导 和高级引导

    public TeachEnum GuideType;

    bool isOntrigger=false;

    void OnTriggerEnter(Collider other)
    {
        // This flag blocks a second entry before Destroy takes effect at the end of the frame.
        if(!isOntrigger)//为了防止bug
        {
            if (other.gameObject.layer == ConstData.PlayerLayer)
            {
                isOntrigger = true;
                GamePanel.instance.ShowGuide(GuideType);
                GameObject.Destroy(gameObject);//销毁引导

            }
        }
        
    }
}

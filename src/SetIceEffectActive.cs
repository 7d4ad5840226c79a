/*
 * Fades the tint colour of each renderer's first material once life seconds pass, and restores the
 * recorded colours when disabled. OnEnable records the colours and resets the countdown, Update
 * counts down, and SetChangeColor lowers the channels every frame after that.
 */
using UnityEngine;

public class SetIceEffectActive : MonoBehaviour
{
    public MeshRenderer[] meshRenderer_Materials;
    public Color[] co;
    public float life;
    float curLife;
    public float destroyTime;
    bool isChangeColor;
    /// <summary>
    /// Shared by all renderers. OnEnable leaves them holding the last renderer's tint, and each
    /// renderer's clamp check reads them.
    /// </summary>
    float r, g, b, a;
    void OnEnable()
    {
        co = new Color[meshRenderer_Materials.Length];
        isChangeColor = false;
        curLife = life;
        for (int i = 0; i < meshRenderer_Materials.Length; i++)
        {
            // Reading .materials gives this renderer its own material instances, so the fade does
            // not change the shared material asset.
            co[i] = meshRenderer_Materials[i].materials[0].GetColor("_TintColor");
            r = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").r;
            g = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").g;
            b = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").b;
            a = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").a;
        }
    }
    void OnDisable()
    {
        for (int i = 0; i < meshRenderer_Materials.Length; i++)
        {
            meshRenderer_Materials[i].materials[0].SetColor("_TintColor", co[i]);
        }
    }
    void Update()
    {
        // At normal speed the countdown uses scaled time. At any other scale, including a pause at
        // zero, it uses real time, so life = 2 ends after about 2 real seconds either way.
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
            // The fade step runs once per renderer each frame. With 3 renderers, the colours drop
            // three times per frame.
            for (int i = 0; i < meshRenderer_Materials.Length; i++)
            {
                SetChangeColor();
            }
        }
    }
    public void SetChangeColor()
    {
        for (int i = 0; i < meshRenderer_Materials.Length; i++)
        {
            // Each channel goes down from the material's current tint and is clamped at zero once
            // the shared value reaches it. RGB drops 0.5 per second.
            if (r <= 0)
            {
                r = 0;
            }
            else
            {
                r = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").r - Time.deltaTime * 0.5f;
            }
            if (g <= 0)
            {
                g = 0;
            }
            else
            {
                g = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").g - Time.deltaTime * 0.5f;
            }
            if (b <= 0)
            {
                b = 0;
            }
            else
            {
                b = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").b - Time.deltaTime * 0.5f;
            }
            if (a <= 0)
            {
                a = 0;
            }
            else
            {
                // Alpha drops twice as fast, so a tint alpha of 1 reaches zero after about one
                // second of scaled time. At timeScale zero nothing fades.
                a = meshRenderer_Materials[i].materials[0].GetColor("_TintColor").a - Time.deltaTime;
            }
            meshRenderer_Materials[i].materials[0].SetColor("_TintColor", new Color(r, g, b, a));
        }
    }
}

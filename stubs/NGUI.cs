// Stand-in for the NGUI menu library: labels, sprites, textures, sliders, scroll bars, the grid and the
// position, scale and alpha tweens, with the plain behaviour the game's scripts read and set.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIBasicSprite : UIWidget
{
    float m_fillAmount = 1f;

    public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";

    public Vector2 localSize { get { return new Vector2(width, height); } }
    /// <summary>
    /// Does nothing here; in NGUI, MakePixelPerfect resizes the widget to the pixel size of its
    /// sprite.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIScrollBar : MonoBehaviour
{
    public float value;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * i++, 0f, 0f);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float m_factor;
    bool m_playing;

    public void ResetToBeginning()
    {
        m_factor = 0f;
        Sample(0f);
    }

    public void PlayForward()
    {
        enabled = true;
        m_playing = true;
    }

    void Update()
    {
        if (!m_playing) return;
        m_factor = duration > 0f ? Mathf.Clamp01(m_factor + Time.deltaTime / duration) : 1f;
        Sample(m_factor);
        if (m_factor >= 1f) m_playing = false;
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
    }
}

// Stand-in for NGUI (Tasharen Entertainment's GUI plug-in for Unity): the widgets the game sets (labels,
// sprites, textures, the root), the alpha tween and the button scale. Nothing is drawn; a tap is the host's
// part: it sends "OnClick" to the tapped object, as NGUI's UICamera does.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public Overflow overflowMethod = Overflow.ShrinkContent;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    protected float factor;
    bool forward = true;

    public UITweener() { enabled = false; }

    public void Play(bool forward)
    {
        this.forward = forward;
        factor = forward ? 0f : 1f;
        enabled = true;
        OnUpdate(factor);
    }

    void Update()
    {
        float step = (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / (duration > 0 ? duration : 1E-05f);
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        OnUpdate(factor);
        if (factor == (forward ? 1f : 0f))
            enabled = false;
    }

    protected virtual void OnUpdate(float factor) { }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
}

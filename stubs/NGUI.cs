// Stand-in for NGUI, the UI toolkit the game is built on: widgets keep their state (text, sprite,
// alpha, enabled buttons), tweens move their values frame by frame; nothing is drawn. Written from
// the game's calls, not from the toolkit's source.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    public float fillAmount = 1f;

    public void MakePixelPerfect()
    {
    }
}

public class UITexture : UIWidget
{
}

/// <summary>A disabled button takes no clicks.</summary>
public class UIButton : MonoBehaviour
{
    /// <summary>A button whose script is disabled takes no clicks either.</summary>
    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}

/// <summary>On a click, calls functionName on the nearest object upward that has it.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public string functionName = string.Empty;

    void OnClick()
    {
        GameObject receiver = null;
        for (Transform t = transform; receiver == null && t != null; t = t.parent)
        {
            foreach (MonoBehaviour mb in t.GetComponents<MonoBehaviour>())
            {
                if (mb.GetType().GetMethod(functionName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
                {
                    receiver = t.gameObject;
                }
            }
        }
        if (receiver != null)
        {
            receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// Moves a value from 0 to 1 over duration. A tween waits for Play; Once stops at the end, Loop
/// starts again.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Once;
    public float duration = 1f;
    public float tweenFactor;
    private float direction = 1f;

    protected virtual void Awake()
    {
        enabled = false;
    }

    public void Play()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        tweenFactor = direction > 0 ? 0f : 1f;
        OnUpdate(tweenFactor);
    }

    void Update()
    {
        tweenFactor += Time.deltaTime / duration * direction;
        if (tweenFactor > 1f || tweenFactor < 0f)
        {
            if (style == Style.Loop)
            {
                tweenFactor = Mathf.Repeat(tweenFactor, 1f);
            }
            else
            {
                tweenFactor = Mathf.Clamp01(tweenFactor);
                enabled = false;
            }
        }
        OnUpdate(tweenFactor);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 0f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = Mathf.Lerp(from, to, factor);
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset;
}

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = new Vector2(1f, 1f);
}

public class UIScrollView : MonoBehaviour
{
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>Sends clicks to widgets as OnClick, unless its event mask is cleared or the button is off.</summary>
public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();
    public static int currentTouchID = -1;
    public LayerMask eventReceiverMask = (LayerMask)(-1);

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>True when a widget holds that touch; clicks come as single events here, so never.</summary>
    public static bool UseTouch(int fingerId)
    {
        return false;
    }

    /// <summary>A disabled button takes no clicks, neither on itself nor on the widgets inside it.</summary>
    public static bool Click(GameObject go)
    {
        if ((list.Count > 0 && list[0].eventReceiverMask == 0) || !go.activeInHierarchy)
        {
            return false;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIButton button = t.GetComponent<UIButton>();
            if (button != null && !button.isEnabled)
            {
                return false;
            }
        }
        currentTouchID = -1;
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}

public static class NGUITools
{
    /// <summary>
    /// Deactivates the object alone, or activates it; its children are activated too only when
    /// none of them is active, so a child hidden on its own stays hidden.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            if (state)
            {
                Activate(go);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    private static void Activate(GameObject go)
    {
        go.SetActive(true);
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                return;
            }
        }
        foreach (Transform child in go.transform)
        {
            Activate(child.gameObject);
        }
    }
}

/// <summary>Stand-in for the iTween animation library: MoveTo moves an object over a time.</summary>
public class iTween : MonoBehaviour
{
    private Vector3 from;
    private Vector3 to;
    private bool isLocal;
    private float time;
    private float passTime;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.to = (Vector3)args["position"];
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        tween.time = args.ContainsKey("time") ? (float)args["time"] : 1f;
        tween.passTime = 0f;
        tween.enabled = true;
    }

    void Update()
    {
        passTime += Time.deltaTime;
        Vector3 p = Vector3.Lerp(from, to, time > 0 ? passTime / time : 1f);
        if (isLocal)
        {
            transform.localPosition = p;
        }
        else
        {
            transform.position = p;
        }
        if (passTime >= time)
        {
            enabled = false;
        }
    }
}

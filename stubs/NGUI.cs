// Stand-in for the NGUI kit, which can't be had here: only the members that the game's scripts, the
// start (example/) and the tests call. A click reaches UIEventListener as the OnClick message, and a
// tween sets its value at once.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state { get; private set; }

    public void SetState(State state, bool immediate)
    {
        this.state = state;
    }
}

public class UIButton : UIButtonColor
{
}

public class UIEventListener : MonoBehaviour
{
    public Action<GameObject> onClick;

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public abstract class Tween : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration;

    protected abstract void Set(Vector3 value);

    public void ResetToBeginning()
    {
        Set(from);
    }

    public void PlayForward()
    {
        Set(to);
    }
}

public class TweenPosition : Tween
{
    protected override void Set(Vector3 value)
    {
        transform.localPosition = value;
    }
}

public class TweenScale : Tween
{
    protected override void Set(Vector3 value)
    {
        transform.localScale = value;
    }
}

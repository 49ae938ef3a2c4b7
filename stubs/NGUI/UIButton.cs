// Stand-in for NGUI's UIButtonColor (a control's visual state) and UIButton (a clickable control
// that runs its onClick delegates when the UI camera sends it the OnClick message on a tap).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public State state = State.Normal;

    /// <summary>Keeps the new state (there is no tween to run, immediate or not).</summary>
    public void SetState(State state, bool immediate)
    {
        this.state = state;
    }
}

public class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick is running, for the handlers to read.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// <summary>The message a tap sends; a disabled button ignores it.</summary>
    public void OnClick()
    {
        if (!enabled) return;
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
    }
}

// Stand-in for NGUI's EventDelegate: a callback kept in a list (a button's onClick, a countdown's
// onFinished...), run by Execute.
using System;
using System.Collections.Generic;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public Callback callback;
    /// <summary>Run once, then dropped from its list.</summary>
    public bool oneShot;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    /// <summary>Runs a copy of the list, then drops the one-shot delegates that ran from it.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        EventDelegate[] run = list.ToArray();
        foreach (EventDelegate del in run)
        {
            if (del != null && del.callback != null) del.callback();
        }
        foreach (EventDelegate del in run)
        {
            if (del != null && del.oneShot) list.Remove(del);
        }
    }

    /// <summary>Appends the callback, even when the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    /// <summary>Appends the delegate, even when the list already holds it.</summary>
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        ev.oneShot = oneShot;
        list.Add(ev);
    }
}

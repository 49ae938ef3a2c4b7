// Stand-in for the smaller NGUI components the game touches: UIPanel (draw order), UIInput (text
// field), UIScrollView, UIDragScrollView (forwards drags to a scroll view) and TweenAlpha (fade
// tween, which the game only switches on).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class TweenAlpha : MonoBehaviour
{
}

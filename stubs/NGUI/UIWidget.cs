// Stand-in for NGUI's widgets: UIWidget (base of everything drawn), UILabel (text) and UISprite
// (atlas sprite). Nothing is drawn; the widgets only hold what a scene or prefab sets on them.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    /// <summary>The widget's opacity, which is the alpha of its color.</summary>
    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

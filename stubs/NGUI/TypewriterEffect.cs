// Stand-in for NGUI's TypewriterEffect: reveals the UILabel's text on the same object a few
// characters per second. Nothing is drawn; the effect only holds how many characters are shown.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    /// <summary>Whether the text is still being typed.</summary>
    public bool isActive = true;

    /// <summary>How many characters of the label's text are shown.</summary>
    public float progress;

    void Update()
    {
        if (!isActive) return;
        progress += charsPerSecond * Time.deltaTime;
        if (progress >= TextLength()) Finish();
    }

    /// <summary>Shows the whole text at once.</summary>
    public void Finish()
    {
        progress = TextLength();
        isActive = false;
    }

    /// <summary>Starts typing the text again from its first character.</summary>
    public void ResetToBeginning()
    {
        progress = 0f;
        isActive = true;
    }

    private int TextLength()
    {
        UILabel label = GetComponent<UILabel>();
        return label != null && label.text != null ? label.text.Length : 0;
    }
}

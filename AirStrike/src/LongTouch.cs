/*
 * Repeats an action while an object is held down. OnPress, sent by the UI event system, stores the
 * press state and schedules the next run one interval ahead, and Update then runs the press
 * listeners each time that interval passes. While the object is not pressed, the not-pressed
 * listeners run every frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 长按
/// 使用方法：打开Inspector界面->挂载这个脚本->设置脚本变量interval(此变量为间隔时间)->点击+号->设置onPressListeners方法>设置长按执行方法。
/// </summary>
public class LongTouch : MonoBehaviour
{
    #region Members

    // 此变量为间隔时间，在Inspector界面修改。
    public float interval = 0.0001525f;
    // 挂载这个脚本的GameObject被按下的时候生成的委托列表
    public List<EventDelegate> onPressListeners = new List<EventDelegate>();
    // 挂载这个脚本的GameObject没有被按下的时候生成的委托列表
    public List<EventDelegate> onNotPressListeners = new List<EventDelegate>();

    private bool mIsPressed = false;
    private float mNextClick = 0f;

    #endregion

    #region NONE_LIFECYCLE_FUNCTIONS

    // 挂载这个脚本的GameObject被按下的时候执行
    private void OnPress(bool isPressed)
    {
        mIsPressed = isPressed;
        mNextClick = Time.realtimeSinceStartup + interval;
    }

    #endregion

    #region LIFECYCLE_FUNCTIONS

    // Update is called once per frame
    private void Update()
    {
        // Real time ignores Time.timeScale, so repeats keep going while the game is paused; with
        // the tiny default interval, the listeners run about once per frame.
        if (mIsPressed && (Time.realtimeSinceStartup > mNextClick))
        {
            mNextClick = Time.realtimeSinceStartup + interval;
            // 执行onPressListeners列表中定义的脚本方法
            EventDelegate.Execute(this.onPressListeners);
        }
        else if (!mIsPressed)
        {
            EventDelegate.Execute(this.onNotPressListeners);
        }
    }

    #endregion
}

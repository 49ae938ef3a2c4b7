/*
 * Counts mCountDownTime down each frame, using real or scaled time, and shows the whole seconds
 * left on this object's UILabel. Once it reaches zero it runs onFinished, then re-adds only the
 * delegates that are not one-shot.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountDown : MonoBehaviour {
	
	public float countDownTime;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	
	
	private List<EventDelegate> mTemp;
	
	private float mCountDownTime;
	
	// Use this for initialization
	void Start () {
		mCountDownTime = countDownTime;
	}
	
	// Update is called once per frame
	void Update () {
		
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if(mCountDownTime > 0f)
		{
			mCountDownTime -= delta;
			// The int cast truncates toward zero, so 2.7 shows 2, and a last step that lands on
			// -0.01 shows 0.
			GetComponent<UILabel>().text = ((int)mCountDownTime).ToString();
		}
		
		// mCountDownTime stays at or below zero until ResetCountDownTime is called, so the kept
		// delegates run again on every frame.
		if( mCountDownTime <= 0f && onFinished != null )
		{
			mTemp = onFinished;
 			onFinished = new List<EventDelegate>();
			EventDelegate.Execute(mTemp);
			
			for( int i = 0; i < mTemp.Count; ++i )
			{
				EventDelegate ed = mTemp[i];
				if (ed != null && !ed.oneShot) EventDelegate.Add(onFinished, ed, ed.oneShot);
			}
			mTemp = null;
		}
	}
	
	public void ResetCountDownTime()
	{
		mCountDownTime = countDownTime;
	}
}

/*
 * Moves its object to a bottom corner of the screen once, in Start, based on type.
 */
using UnityEngine;

using System;

[Serializable]
public class bord : MonoBehaviour {
	
    public int type;
	Camera cam;
	
	public virtual void Start () {
		
        cam = GameObject.FindGameObjectWithTag("MainCamera").camera;
        // Type 1 gives the bottom-left corner and type 2 the bottom-right; any other value leaves
        // the position unchanged.
        if (type == 1)
        {
            // The z of 8 places the point eight world units in front of the camera.
            transform.position = cam.ScreenToWorldPoint(new Vector3(0, 0, 8));
        }
        else if (type == 2)
        {
            transform.position = cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 8));
        }
	}
	
	public virtual void Main () {
	}
}

/*
 * Defines a serializable MonoBehaviour whose virtual Main method does nothing.
 */
using UnityEngine;

using System;

[Serializable]
public class J_EasyButtonTemplate : MonoBehaviour {

	public virtual void Main () {
	
	}
}

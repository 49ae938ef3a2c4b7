/*
 * Requires an AIController on the same object; Start does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AIController))]
public class Plane_AI : MonoBehaviour {
	
	void Start () {
	
	}
}

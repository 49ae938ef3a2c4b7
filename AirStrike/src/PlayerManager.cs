/*
 * Links the player plane's required components: Awake caches the indicator and controller, so
 * Start, which runs after every Awake, can register each of the indicator's cockpit cameras with
 * the scene's FlightView.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(RadarSystem))]
[RequireComponent(typeof(Indicator))]
[RequireComponent(typeof(PlayerDead))]
public class PlayerManager : MonoBehaviour {
	
	[HideInInspector]
	public PlayerController PlayerControl;
	[HideInInspector]
	public Indicator Indicate;
	
	void Awake() {
		Indicate = GetComponent<Indicator>();
		PlayerControl = GetComponent<PlayerController>();
	}
	// Use this for initialization
	void Start () {
	
		FlightView flightView = (FlightView)FindObjectOfType(typeof(FlightView));
		
		if ( Indicate.CockpitCamera.Length > 0 ) {
			
			for( var i=0; i<Indicate.CockpitCamera.Length; i++ ) {
				// Null slots in the camera array are skipped, not registered.
				if ( Indicate.CockpitCamera[i] != null ) {
					flightView.AddCamera(Indicate.CockpitCamera[i].gameObject);
				}
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

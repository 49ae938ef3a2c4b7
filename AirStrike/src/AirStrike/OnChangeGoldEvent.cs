/*
 * Event named "change_gold_event" that carries an OPState and an integer amount, which default to
 * NONE and zero.
 */
using UnityEngine;

namespace AirStrike{
	public class OnChangeGoldEvent : Event
	{
		public OPState op_state;
		public int changed;
		
		public OnChangeGoldEvent (OPState op_state = OPState.NONE, int changed = 0) : base ("change_gold_event")
		{
			this.op_state = op_state;
			this.changed = changed;
		}
	}
}

/*
 * Events about the player's account and progress. Each constructor passes its name from EventName
 * to the base Event and stores the values its listeners read in public fields: an unlocked plane
 * or level id, a new pilot name, an equipped plane with its UserPlaneStatus, a sign-in change, or
 * a go-to-war signal, which carries no data.
 */
namespace AirStrike
{
	public class OnUnlockPlaneEvent : Event
	{
		public int plane_id;
		public OnUnlockPlaneEvent(int plane_id)
			:base(EventName.UNLOCK_PLANE_EVENT)
		{
			this.plane_id = plane_id;
		}
	}

	public class OnUnlockLevelEvent : Event
	{
		public int level_id;
		public OnUnlockLevelEvent(int level_id)
			:base(EventName.UNLOCK_LEVEL_EVENT)
		{
			this.level_id = level_id;
		}
	}

	public class OnChangePilotNameEvent : Event
	{
		public string pilot_name;
		public OnChangePilotNameEvent(string pilot_name)
			:base(EventName.CHANGE_PILOTNAME_EVENT)
		{
			this.pilot_name = pilot_name;
		}
	}

	public class OnEquipEvent : Event
	{
		public int plane_id;
		public UserPlaneStatus status;
		public OnEquipEvent(int plane_id, UserPlaneStatus status)
			:base(EventName.EQUIP_PLANE_EVENT)
		{
			this.plane_id = plane_id;
			this.status = status;
		}
	}

	/// <summary>
	/// status is 1 when signed in and 0 when signed out.
	/// </summary>
	public class OnSignInOutEvent : Event
	{
		public int status;
		public OnSignInOutEvent(int status)
			:base(EventName.SIGN_INOUT_EVENT)
		{
			this.status = status;
		}
	}

	public class OnGoWarEvent : Event
	{
		public OnGoWarEvent()
			:base(EventName.GO_WAR_EVENT)
		{}
	}
}

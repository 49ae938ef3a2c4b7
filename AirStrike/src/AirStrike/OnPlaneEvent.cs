namespace AirStrike
{
	/// <summary>
	/// Names and tags of the plane that killed and the one that died; an empty killer is a crash.
	/// </summary>
	public class OnPlaneDeadEvent : Event
	{
		public string killer_name;
		public string death_name;
		public string killer_tag;
		public string death_tag;
		public string death_reason;
		public OnPlaneDeadEvent(string killer_name, string death_name, string killer_tag, string death_tag, string death_reason)
			:base(EventName.PLANE_DEAD_EVENT)
		{
			this.killer_name = killer_name;
			this.death_name = death_name;
			this.killer_tag = killer_tag;
			this.death_tag = death_tag;
			this.death_reason = death_reason;
		}
	}

	public class OnPlaneDamageEvent : Event
	{
		public string damage_name;
		public int damage;
		public OnPlaneDamageEvent(string damage_name, int damage)
			:base(EventName.PLANE_DAMAGE_EVENT)
		{
			this.damage_name = damage_name;
			this.damage = damage;
		}
	}
}

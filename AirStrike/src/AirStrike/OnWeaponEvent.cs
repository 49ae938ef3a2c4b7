/*
 * Weapon events raised during a battle. Each constructor passes its EventName to the base Event
 * and leaves public fields for listeners: a missile count change by missile id, a weapon selection
 * by type and id, reload start and end, reload progress, an ammo change by weapon name, and a fire
 * request. Missile and ammo changes pair an OPState, which says how the count changed, with the
 * amount in changed.
 */
namespace AirStrike
{
	public class OnChangeMissileEvent : Event
	{
		public int missile_id;
		public OPState op_state;
		/// <summary>
		/// The size of the change; op_state gives its direction, so this holds a count and not a
		/// signed delta.
		/// </summary>
		public int changed;
		public OnChangeMissileEvent(int missile_id, OPState op_state, int changed)
			:base(EventName.CHANGE_MISSILE_EVENT)
		{
			this.missile_id = missile_id;
			this.op_state = op_state;
			this.changed = changed;
		}
	}

	public class OnSelectWeaponEvent : Event
	{
		public string selected_weapon_type;
		public int selected_weapon_id;
		public OnSelectWeaponEvent(string selected_weapon_type, int selected_weapon_id)
			:base(EventName.SELECT_WEAPON_EVENT)
		{
			this.selected_weapon_type = selected_weapon_type;
			this.selected_weapon_id = selected_weapon_id;
		}
	}

	/// <summary>
	/// DEACTIVATE when a launcher starts reloading, ACTIVATE when it is ready again.
	/// </summary>
	public class OnReloadMissileEvent : Event
	{
		public OPState op_state;
		public string weapon_name;
		public OnReloadMissileEvent(OPState op_state, string weapon_name)
			:base(EventName.RELOAD_MISSILE_EVENT)
		{
			this.op_state = op_state;
			this.weapon_name = weapon_name;
		}
	}

	/// <summary>
	/// progress runs from 0 to 1 while reloading; -1 means the reload is over.
	/// </summary>
	public class OnReloadingMissileEvent : Event
	{
		public string weapon_name;
		public float progress;
		public OnReloadingMissileEvent(string weapon_name, float progress)
			:base(EventName.RELOADING_MISSILE_EVENT)
		{
			this.weapon_name = weapon_name;
			this.progress = progress;
		}
	}

	public class OnChangeAmmoEvent : Event
	{
		public string weapon_name;
		public OPState op_state;
		public int changed;
		public OnChangeAmmoEvent(string weapon_name, OPState op_state, int changed)
			:base(EventName.CHANGE_AMMO_EVENT)
		{
			this.weapon_name = weapon_name;
			this.op_state = op_state;
			this.changed = changed;
		}
	}

	public class OnWeaponFireEvent : Event
	{
		/// <summary>
		/// In BattleTests, sending this with true while a missile row is selected fires no missile;
		/// once the gun row is selected, the same event fires the gun.
		/// </summary>
		public bool isLongTouched;
		public OnWeaponFireEvent(bool isLongTouched)
			:base(EventName.WEAPON_FIRE_EVENT)
		{
			this.isLongTouched = isLongTouched;
		}
	}
}

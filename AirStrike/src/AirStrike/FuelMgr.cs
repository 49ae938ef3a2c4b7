/*
 * Refills the user's fuel over time while it is below the maximum, adding one unit per `ratio`
 * seconds of the active fuel-tank item. A static flag and the saved start timestamp in UserData
 * hold the refill state. Start must run first to register the handler for fuel-change events, and
 * a subtract event begins the timer. Update calls CheckUpdateFuel, which sets elapsed_time, and
 * getCountDown reads that value to build the on-screen timer.
 */
using UnityEngine;
using System;

namespace AirStrike
{
	public class FuelMgr
	{
		public  static bool isAutoGenerateFuel;
		
		public int elapsed_time;
		
		public FuelMgr ()
		{
		}
		public void Start(){
			Game.Instance.EventMgr.RegisterHandler("change_fuel_event", onChangeFuel);
			
			if(UserData.Instance.getUserFuel() < UserData.Instance.getMaxFuel()){
				isAutoGenerateFuel = true;
			}
		}

		public void Update(){
			CheckUpdateFuel();
		}

		public void CheckUpdateFuel(){			
			if(UserData.Instance.last_start_auto_generate_fuel_time > 0 && isAutoGenerateFuel && UserData.Instance.getUserFuel() < UserData.Instance.getMaxFuel()){
				
				UserItemInfo air_tanker_item = UserData.Instance.getActiveItemByType(GameConfig.Instance.fuel_tank_item_type_id);
				// With no active tank item, nothing refills and the saved timestamp is kept.
				if(air_tanker_item == null) return;
				ItemInfo air_tanker_info = ItemConfig.Instance.GetItem(air_tanker_item.item_id);

				elapsed_time = FXUtils.GetTimeStampUtcNow() - UserData.Instance.last_start_auto_generate_fuel_time;
				
				if( elapsed_time > air_tanker_info.ratio){
					
					// Example: elapsed 250 and ratio 100 give multiplier 2 and elapsed_stamp 50.
					// Moving the start back by 50 means the leftover seconds count toward the next
					// unit.
					int multiplier = Mathf.FloorToInt(elapsed_time / air_tanker_info.ratio);
					int elapsed_stamp = elapsed_time % (int) air_tanker_info.ratio;
					
					
					if(UserData.Instance.getUserFuel() < UserData.Instance.getMaxFuel() && multiplier > 0){
						int supply_amount = 0 ;
						
						// If the units earned would reach the maximum, only the gap is added and
						// the refill stops.
						if(multiplier + UserData.Instance.getUserFuel() >= UserData.Instance.getMaxFuel()){
							supply_amount = UserData.Instance.getMaxFuel() - UserData.Instance.getUserFuel();
							UserData.Instance.last_start_auto_generate_fuel_time = FXUtils.GetTimeStampUtcNow() - elapsed_stamp;
							isAutoGenerateFuel = false;
							
						}else{
							supply_amount = multiplier;
							UserData.Instance.last_start_auto_generate_fuel_time = FXUtils.GetTimeStampUtcNow() - elapsed_stamp;
							isAutoGenerateFuel = true;
							
						}

						UserData.Instance.AddFuel(supply_amount);
						UserData.Instance.supplyMissiles();

					}else{
						isAutoGenerateFuel = false;
					}
					
					GameData.Instance.WriteUserData();
				}
			}else if (isAutoGenerateFuel && UserData.Instance.getUserFuel() >= UserData.Instance.getMaxFuel()){
				// A tank filled another way, as by a fill-up, stops the refill too, so the next
				// spend restarts the timer.
				isAutoGenerateFuel = false;
			}else if (UserData.Instance.last_start_auto_generate_fuel_time == 0 && isAutoGenerateFuel){
				// A zero timestamp means the timer never started, so timing begins now.
				UserData.Instance.last_start_auto_generate_fuel_time = FXUtils.GetTimeStampUtcNow();
			}

		}


		public void onChangeFuel(Event e){
			OnChangeFuelEvent change_fuel_event = ((OnChangeFuelEvent) e);

			if(change_fuel_event.op_state == OPState.SUBTRACT){
				// Only a spend that leaves fuel below the maximum starts the refill, and a timer
				// that is already running is not reset.
				if( !isAutoGenerateFuel && UserData.Instance.getUserFuel() < UserData.Instance.getMaxFuel()){	
					UserData.Instance.last_start_auto_generate_fuel_time = FXUtils.GetTimeStampUtcNow();
					isAutoGenerateFuel = true;
				}
				
			}
		}


		public string getCountDown(){
			if(isAutoGenerateFuel){
				UserItemInfo air_tanker_item = UserData.Instance.getActiveItemByType(GameConfig.Instance.fuel_tank_item_type_id);

				if(air_tanker_item != null && air_tanker_item.num < UserData.Instance.getMaxFuel()){
					ItemInfo air_tanker_info = ItemConfig.Instance.GetItem(air_tanker_item.item_id);
					// Seconds left until the next unit: ratio 100 and elapsed 250 give 100 - 50 =
					// 50, shown as "00:50".
					int remaining_seconds = (int)(air_tanker_info.ratio - elapsed_time % (int)air_tanker_info.ratio);
					if(remaining_seconds%30 == 0){ GameData.Instance.WriteUserData();}
					
					TimeSpan interval = TimeSpan.FromSeconds(remaining_seconds);
					
					return string.Format("{0:D2}:{1:D2}", interval.Minutes, interval.Seconds); 
				}
			}
			// Null means no refill is running or there is no tank item.
			return null;
		}

	}
}

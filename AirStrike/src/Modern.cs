/*
 * Starts a modern-mode match from the scene's Start. It unlocks achievement 1 on the first entry,
 * both in saved user data and with the social service, and writes the save. It then stops the
 * audio and switches the game manager to the modern state, placing that state 10 units in front of
 * this object on z. Finally it shows or hides each touch control to match the joystick setting,
 * and sets the move stick's texture and Y inversion from the inverse setting.
 */
using UnityEngine;
using AirStrike;

public class Modern : MonoBehaviour {

    public GameObject[] easy_touch_objects;
    public Texture[] area_textures;

	// Use this for initialization
	void Start () {
        // Checking the saved flag first means the unlock and the save write happen only once, not
        // on every entry.
        if (!UserData.Instance.isUserAchievementUnlocked(1))
        {
            UserData.Instance.unlockUserAchievement(1);
            SocialManager.Instance.UnlockAchievement(1);
            GameData.Instance.WriteUserData();
            Debug.Log("Achievement:1 unlocked");
        }
        AudioController.Stop();
        ModernStateParam param = new ModernStateParam(transform.localPosition.z - 10, gameObject);
        GameManager.Instance.SwitchTo(new ModernState(EnterExitState.CloseUI), param, EnterExitState.CloseUI);

        for (int i = 0; i < easy_touch_objects.Length; i++)
        {
            // Every listed control follows the joystick setting, so all of them are hidden when it
            // is off.
            easy_touch_objects[i].SetActive(UserData.Instance.isJoystick());
            if (easy_touch_objects[i].name.Equals("MoveJoystick"))
            {
                // The two options are paired, so area_textures needs at least two entries whenever
                // a control named "MoveJoystick" is listed. With inverse on, the stick uses
                // texture 1 and inverseYAxis false; with it off, it uses texture 0 and
                // inverseYAxis true.
                if (UserData.Instance.isInverse())
                {
                    easy_touch_objects[i].GetComponent<EasyJoystick>().areaTexture = area_textures[1];
                    easy_touch_objects[i].GetComponent<EasyJoystick>().inverseYAxis = false;
                }
                else
                {
                    easy_touch_objects[i].GetComponent<EasyJoystick>().areaTexture = area_textures[0];
                    easy_touch_objects[i].GetComponent<EasyJoystick>().inverseYAxis = true;
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}

/*
 * Fills one row of the battle results table: rank, pilot nickname, kills, deaths, score and
 * reward, all colored by the row's country. The row also joins the parent's scroll view so that
 * dragging it scrolls the list.
 */
using UnityEngine;

public class ResultRecordBar : MonoBehaviour {

    public GameObject player; //pilot player
    public GameObject number;
    public GameObject kill;
    public GameObject die;
    public GameObject score;
    public GameObject reward_bonus;
    public GameObject blue_red;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void Init(GameObject parent_go, int plane_id, int index , BattleResultInfo bri)
    {
        string color = "FFFFFF";
        string br = string.Empty;
        // "US" rows are blue and "RU" rows are red. Any other country stays white with an empty
        // sprite name.
        if (bri.country.Equals("US"))
        {
            color = "47B5F8";
            br = "blue_light";
        }
        if (bri.country.Equals("RU"))
        {
            color = "F68371";
            br = "red_light";
        }
        // The color is applied with NGUI's inline [RRGGBB]text[-] markup; the rank is index + 1,
        // so index 0 shows 1.
        number.GetComponent<UILabel>().text = "[" + color + "]" + (index + 1).ToString() + "[-]" ;
        player.GetComponent<UILabel>().text = "[" +color+"]" + NicknameConfig.Instance.GetNicknameInfo(bri.nickname_id).name + "[-]" ;
        kill.GetComponent<UILabel>().text = "[" + color + "]" + bri.kill.ToString() + "[-]";
        die.GetComponent<UILabel>().text = "[" + color + "]" + bri.die.ToString() + "[-]";
        score.GetComponent<UILabel>().text = "[" + color + "]" + bri.score.ToString() + "[-]";
        // A zero bonus shows only the reward; otherwise both are shown, for example "200+50".
        if (bri.bonus == 0)
        {
            reward_bonus.GetComponent<UILabel>().text = "[E8E844]" + bri.reward.ToString() + "[-]";
        }
        else
        {
            reward_bonus.GetComponent<UILabel>().text = "[E8E844]" + bri.reward.ToString() + "+" + bri.bonus.ToString() + "[-]";
        }
        // The country marker shows only on the row whose nickname_id is 0, using the sprite chosen
        // above.
        if (bri.nickname_id == 0)
        {
            blue_red.SetActive(true);
            blue_red.GetComponent<UISprite>().spriteName = br;
        }
        else
        {
            blue_red.SetActive(false);
        }
        // parent_go must carry a UIScrollView, or this row's drag does not scroll the list.
        this.GetComponent<UIDragScrollView>().scrollView = parent_go.GetComponent<UIScrollView>();
    }
}

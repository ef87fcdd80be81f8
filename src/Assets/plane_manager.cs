/*
 * Fills in a plane's combat stats from a delimited data string, either for a human player through
 * an RPC or for a computer opponent, parents the plane under a named group object and may register
 * it with the scoreboard; reborn later returns it to a spawn point with its state reset.
 * setup_player splits the string on '/', uses field 5 as an index into field 8's '?'-separated
 * list and reads that entry's ','-separated stats, while setup_ai reads one ','-separated entry
 * directly. Both read stat indices 0 and 4 to 13 into plane_info, plane_sys and the weapon
 * systems.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class plane_manager : MonoBehaviour
{
	public plane_sys plane_sys;
	public plane_info plane_info;
	public ai_sys ai_sys;

	public string grounp_name;
	public string plane_data;
	public score_manager score_manager;
	public player_manager player_manager;

	public void Start() 
	{
		this.plane_sys = (plane_sys)this.gameObject.GetComponent ("plane_sys");
		this.plane_info = (plane_info)this.gameObject.GetComponent ("plane_info");
		this.ai_sys = (ai_sys)this.gameObject.GetComponent ("ai_sys");
	}

	[RPC]
	public IEnumerator setup_player (string grounp_name_in, string plane_data_in)
	{
		// Components are fetched again here so the setup does not depend on Start having already
		// run.
		this.plane_sys = (plane_sys)this.gameObject.GetComponent ("plane_sys");
		this.plane_info = (plane_info)this.gameObject.GetComponent ("plane_info");

		grounp_name = grounp_name_in;
		// GameObject.Find returns null when no object has this name, so the group object must
		// already exist in the scene or this line throws.
		this.transform.parent = GameObject.Find (grounp_name).transform;
		plane_data = plane_data_in;
		string[] user_info = plane_data_in.Split('/');
		print (user_info [0]);
		// The index selects one plane's stats: with field 5 equal to 2 and field 8 equal to
		// "p0?p1?p2", the entry "p2" is used.
		int cur_plane_id = int.Parse(user_info[5]);
		print (cur_plane_id);
		string[] user_all_plane_data_str = user_info [8].Split ('?');
		string[] user_plane_data = user_all_plane_data_str[cur_plane_id].Split (',');
		print (user_all_plane_data_str [cur_plane_id]);
		this.plane_info.player_name = user_info [0];
		plane_sys.machinegun_sys.playername = user_info [0];
		// Values are parsed as float and cast, which truncates: "120.7" becomes 120 hit points.
		this.plane_info.max_hp = (int)float.Parse (user_plane_data [0]);
		//如果是mission模式再判別ai_sys是否為開的狀態
		if(user_data.game_type=="mission")
		{
			// In mission mode an AI-driven plane gets 30% of its listed hit points, so 200 becomes
			// 60; a player plane keeps the full value.
			if(!this.ai_sys.enabled)
				this.plane_info.max_hp = (int)float.Parse (user_plane_data [0]);	//玩家
			else
				this.plane_info.max_hp = (int)(float.Parse (user_plane_data [0])*0.3f);	//場上僅剩30%的血量		
		}

		this.plane_info.plane_hp = this.plane_info.max_hp;
		this.plane_sys.plane_speed = float.Parse (user_plane_data [4]);
		this.plane_sys.plane_rot = float.Parse (user_plane_data [5]);
		this.plane_sys.plane_enegy_max = float.Parse (user_plane_data [6]);
		this.plane_sys.plane_enegy_speed = float.Parse (user_plane_data [7]);
		this.plane_sys.machinegun_sys.machinegun_damage = (int)float.Parse (user_plane_data [8]);
		this.plane_sys.machinegun_sys.machinegun_coolspeed = float.Parse (user_plane_data [9]);
		// Entries 10 to 13 are only read when the matching weapon component exists.
		if (this.plane_sys.shootgun_sys) {
			this.plane_sys.shootgun_sys.playername = user_info[0];
			this.plane_sys.shootgun_sys.shootgun_damage = (int)float.Parse (user_plane_data [10]);
			this.plane_sys.shootgun_sys.shootgun_reload_max = float.Parse (user_plane_data [11]);
		}
		if (this.plane_sys.sniper_sys) {
			this.plane_sys.sniper_sys.playername = user_info[0];
			this.plane_sys.sniper_sys.sniper_damage = (int)float.Parse (user_plane_data [12]);
			this.plane_sys.sniper_sys.sniper_reload_max = float.Parse (user_plane_data [13]);
		}

		//取得可以控制紀錄的物件
		this.score_manager = (score_manager)GameObject.FindWithTag ("score_manager").GetComponent ("score_manager");
		
		yield return new WaitForSeconds (0.5f);
		// Only planes without active AI are added to the score table.
		if (this.score_manager&&!this.ai_sys.enabled)
			this.score_manager.add_player (user_info [0], grounp_name);//通知記錄表新增玩家

		// An AI-driven plane starts in action 0.
		if (this.ai_sys&&ai_sys.enabled)
			this.ai_sys.action = 0;
	}

	public IEnumerator setup_ai (string grounp_name_in, string plane_data_in)
	{
		this.ai_sys = (ai_sys)this.gameObject.GetComponent ("ai_sys");
		// AI is enabled before the shared checks below, so this setup always takes the AI
		// branches.
		this.ai_sys.enabled = true;
		this.plane_sys = (plane_sys)this.gameObject.GetComponent ("plane_sys");
		this.plane_info = (plane_info)this.gameObject.GetComponent ("plane_info");

		grounp_name = grounp_name_in;
		this.transform.parent = GameObject.Find (grounp_name).transform;
		plane_data = plane_data_in;
		string[] user_plane_data = plane_data.Split (',');
		this.plane_info.player_name = "COM";
		plane_sys.machinegun_sys.playername = "COM";
		this.plane_info.max_hp = (int)float.Parse (user_plane_data [0]);
		//如果是mission模式再判別ai_sys是否為開的狀態
		if(user_data.game_type=="mission")
			this.plane_info.max_hp = (int)(float.Parse (user_plane_data [0])*0.35f);	//場上都是COM	

		this.plane_info.plane_hp = this.plane_info.max_hp;
		this.plane_sys.plane_speed = float.Parse (user_plane_data [4]);
		this.plane_sys.plane_rot = float.Parse (user_plane_data [5]);
		this.plane_sys.plane_enegy_max = float.Parse (user_plane_data [6]);
		this.plane_sys.plane_enegy_speed = float.Parse (user_plane_data [7]);
		this.plane_sys.machinegun_sys.machinegun_damage = (int)float.Parse (user_plane_data [8]);
		this.plane_sys.machinegun_sys.machinegun_coolspeed = float.Parse (user_plane_data [9]);
		if (this.plane_sys.shootgun_sys) {
			this.plane_sys.shootgun_sys.playername = "COM";
			this.plane_sys.shootgun_sys.shootgun_damage = (int)float.Parse (user_plane_data [10]);
			this.plane_sys.shootgun_sys.shootgun_reload_max = float.Parse (user_plane_data [11]);
		}
		if (this.plane_sys.sniper_sys) {
			this.plane_sys.sniper_sys.playername = "COM";
			this.plane_sys.sniper_sys.sniper_damage = (int)float.Parse (user_plane_data [12]);
			this.plane_sys.sniper_sys.sniper_reload_max = float.Parse (user_plane_data [13]);
		}

		//取得可以控制紀錄的物件
		this.score_manager = (score_manager)GameObject.FindWithTag ("score_manager").GetComponent ("score_manager");

		yield return new WaitForSeconds (0.5f);
		// Since ai_sys was enabled above, COM is added to the score table only if something
		// disables the AI during the half-second wait.
		if (this.score_manager&&!this.ai_sys.enabled)
			this.score_manager.add_player ("COM", grounp_name);
		if (this.ai_sys&&ai_sys.enabled)
			this.ai_sys.action = 0;
	}

	public IEnumerator reborn (float time_in, int pos_id)
	{
		// pos_id must be a valid index into the player manager's spawn list; the plane is moved at
		// once, before the delay.
		Transform rand_pos = this.plane_info.player_manager.born_pos[pos_id];
		this.transform.position = rand_pos.position;
		this.transform.rotation = rand_pos.rotation;
		// The plane stays marked dead until time_in seconds pass, then hit points, weapon heat,
		// reloads and energy are reset together.
		yield return new WaitForSeconds (time_in);
		this.plane_info.dead = false;
		this.plane_info.client_dead = false;
		this.plane_info.plane_hp = this.plane_info.max_hp;
		// The camera search runs as a coroutine on the camera component.
		this.plane_info.cam_sys.StartCoroutine(this.plane_info.cam_sys.findplayer(1.0f));
		this.plane_sys.machinegun_sys.machinegun_overheat_count = 0;
		if (this.plane_sys.sniper_sys)
			this.plane_sys.sniper_sys.sniper_reload = 0;
		if (this.plane_sys.shootgun_sys)
			this.plane_sys.shootgun_sys.shootgun_reload = 0;
		this.plane_sys.plane_enegy = 0;
		if (this.ai_sys&&ai_sys.enabled)
			this.ai_sys.action = 0;
		print ("reborn!");
	}

}

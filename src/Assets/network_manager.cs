/*
 * Keeps one object alive across scene loads that either joins a uLink host from the master server
 * list or starts and registers its own server, then loads the battle scene, posts a coin charge
 * and destroys itself after a delay. Start must run first: it prefixes cost_coin_url with
 * user_data.server_url, which cost_coin posts to, and picks the listenPort that host_game uses.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class network_manager : MonoBehaviour
{
	public int listenPort;
	public string player_server_ip;
	public int player_server_port;
	public string local_ip;

	public string cost_coin_url;
	public void Start ()
	{
		cost_coin_url = user_data.server_url + cost_coin_url;
		DontDestroyOnLoad (this.gameObject); //切換場景時不刪除
		// The int overload excludes the upper bound, so the port falls in 9000 to 24999.
		this.listenPort = UnityEngine.Random.Range(9000, 25000);
		local_ip = Network.player.ipAddress;
	}
	public IEnumerator connect_game (int server_id) //作為客戶端 準備連線 會接受傳入server id來區分哪一台伺服器
	{		
		if(uLink.Network.peerType == uLink.NetworkPeerType.Disconnected)
		{
			yield return new WaitForSeconds (1.5f);

			Application.LoadLevel ("loading");
			yield return new WaitForSeconds (1.0f);
			Application.LoadLevel ("back01");
			yield return null;

			yield return new WaitForSeconds (2.0f);

			// server_id indexes the master server's polled host list, so it must be within that
			// list's range; the list is polled again for the stored first IP and port.
			uLink.Network.Connect (uLink.MasterServer.PollHostList () [server_id]); //與遠端server連線
			player_server_ip = uLink.MasterServer.PollHostList () [server_id].ip [0];
			player_server_port = uLink.MasterServer.PollHostList () [server_id].port;
		
		
			StartCoroutine(cost_coin());
		
		// Coroutines end when their object is destroyed, so the cost_coin request started above
		// has this 9 second window to complete.
		yield return new WaitForSeconds (9.0f);
		Destroy (this.gameObject);
		}
	}

	public IEnumerator host_game () //作為伺服器端 準備開game
	{
		if (uLink.Network.peerType == uLink.NetworkPeerType.Disconnected) { //只有在disconnected狀態才能成為server
			// NAT punch-through is requested only when the machine has no public address.
			bool useNAT = !uLink.Network.HavePublicAddress();
			// The first argument is the connection limit: 1 for onevone, 7 for deathmatch and
			// teamfight.
			if (user_data.game_type == "onevone")	//開server
				uLink.Network.InitializeServer (1, listenPort, useNAT);  //1 for onevone
			else if (user_data.game_type == "deathmatch" || user_data.game_type == "teamfight")
				uLink.Network.InitializeServer (7, listenPort, useNAT);  //7 for deathmatch

			// Friends-only games register under game_type plus "_friends", so they are listed
			// apart from public games of the same type.
			if(user_data.friends_only)
				uLink.MasterServer.RegisterHost (user_data.game_type + "_friends", user_data.user_name, user_data.back_id.ToString ()); //是否friends only
			else
				uLink.MasterServer.RegisterHost (user_data.game_type, user_data.user_name, user_data.back_id.ToString ()); //註冊伺服器

			yield return new WaitForSeconds (1.5f);
			loading.levelname = "back01";
			Application.LoadLevel ("loading");
			yield return null;

			StartCoroutine(cost_coin());
		
		yield return new WaitForSeconds (9.0f);
		Destroy (this.gameObject);
		}
	}

	public IEnumerator go_mission ()
	{
		yield return new WaitForSeconds (1.5f);
		loading.levelname = "mission";
		Application.LoadLevel ("loading");
		yield return null;
		yield return new WaitForSeconds (1.0f);
		Destroy (this.gameObject);
	}

	public void destroy_self ()
	{
		Destroy (this.gameObject);
	}

	public IEnumerator cost_coin()
	{
		// The charge is negative and grows with experience: user_exp 0 gives -80, user_exp 50
		// gives -80*150.1/100.1 = -119.96, truncated to -119.
		int cost_coin = (int)(-80*(user_data.user_exp+100.1f)/100.1f);
		WWWForm userForm = new WWWForm();
		userForm.AddField("user_name",user_data.user_name);
		userForm.AddField("user_pw",user_data.user_pw);
		userForm.AddField("user_jinbi",cost_coin);
		userForm.AddField("user_exp",0);
		userForm.AddField("user_hash",user_data.user_hash);
		userForm.AddField("user_id",user_data.user_id);
		WWW user_data_WWW = new WWW (cost_coin_url, userForm);
		yield return user_data_WWW;
		// Only success is logged; a failed request is dropped without retry.
		if (string.IsNullOrEmpty (user_data_WWW.error)) {
			print("cost!" + cost_coin);
		}
	}
}

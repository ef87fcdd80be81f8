/*
 * Sets up the player plane in scene back01 with the profile string the server returns for
 * user_data, then checks its stats, team parent and the score list. The stats come from
 * planes[cur_plane] of the account, which starts as server.catalog of that plane cut to 14 values.
 */
using UnityEngine;
using Xunit;

public class battle_tests : game_test
{
    /// <summary>
    /// Logs in, loads back01 and gives it 0.1 s before the player plane is looked up.
    /// </summary>
    GameObject battle()
    {
        start();
        player_loop.load("back01");
        wait(0.1f);
        return find("player_plane");
    }

    /// <summary>
    /// Posts the same form the game posts, so the text is the user_data line with name, exp, money,
    /// current plane and all plane stats.
    /// </summary>
    string profile()
    {
        WWWForm form = new WWWForm();
        form.AddField("user_name", "pilot");
        form.AddField("user_pw", "pw");
        return new WWW(url + "user_data", form).text;
    }

    [Fact]
    public void setup_player_takes_the_current_plane_of_the_profile()
    {
        // Plane 3 of the catalog has hp 100 + 30 = 130, speed 23, rot 33 and energy 115 and 5 + 3
        // / 4 = 5. Its weapon values are 8, 13, 26, 29, 59 and 57, as asserted below.
        pilot.cur_plane = 3;
        GameObject plane = battle();
        game.send(plane, "setup_player", "team01", profile());
        wait(0.6f);
        plane_info info = plane.GetComponent<plane_info>();
        plane_sys sys = plane.GetComponent<plane_sys>();
        Assert.Equal(new object[] { "pilot", 130, 130, 23f, 33f, 115f, 5f }, new object[] { info.player_name, info.max_hp, info.plane_hp, sys.plane_speed, sys.plane_rot, sys.plane_enegy_max, sys.plane_enegy_speed });
        Assert.Equal(new object[] { 8, 13f, 26, 29f, 59, 57f }, new object[] { sys.machinegun_sys.machinegun_damage, sys.machinegun_sys.machinegun_coolspeed,
            sys.shootgun_sys.shootgun_damage, sys.shootgun_sys.shootgun_reload_max, sys.sniper_sys.sniper_damage, sys.sniper_sys.sniper_reload_max });
        Assert.Equal("pilot", sys.sniper_sys.playername);
        Assert.Equal("team01", plane.transform.parent.gameObject.name);
        Assert.Equal(new object[] { "pilot team01" }, game.get<score_manager>().player_list.ToArray());
    }

    [Fact]
    public void in_a_mission_an_ai_driven_plane_gets_30_percent_hp()
    {
        battle();
        user_data.game_type = "mission";
        // Enabling ai_sys before setup_player makes this an AI-driven plane. It gets 30% of plane
        // 0's 100 hp and is not added to the score list.
        GameObject plane = find("ai_plane");
        plane.GetComponent<ai_sys>().enabled = true;
        game.send(plane, "setup_player", "team02", profile());
        wait(0.6f);
        Assert.Equal(30, plane.GetComponent<plane_info>().max_hp);
        Assert.Empty(game.get<score_manager>().player_list);
    }

    [Fact]
    public void setup_ai_makes_a_com_plane_with_35_percent_hp_in_a_mission()
    {
        battle();
        user_data.game_type = "mission";
        GameObject plane = find("ai_plane");
        // The setup_ai string is plane 5's catalog entry. Here 35% of 150 hp is 52.5, asserted as
        // 52, and the speed is 20 + 5 = 25.
        game.send(plane, "setup_ai", "team02", string.Join(",", server.catalog(5)));
        wait(0.6f);
        plane_info info = plane.GetComponent<plane_info>();
        Assert.Equal(new object[] { "COM", 52, 52, true }, new object[] { info.player_name, info.max_hp, info.plane_hp, plane.GetComponent<ai_sys>().enabled });
        Assert.Equal(25f, plane.GetComponent<plane_sys>().plane_speed);
    }

    [Fact]
    public void reborn_puts_the_plane_back_alive_and_the_camera_finds_it()
    {
        GameObject plane = battle();
        game.send(plane, "setup_player", "team01", profile());
        wait(0.6f);
        plane_info info = plane.GetComponent<plane_info>();
        plane_sys sys = plane.GetComponent<plane_sys>();
        // Puts the plane into a dead state with nonzero counters, so reborn has something to
        // reset.
        info.plane_hp = 0;
        info.dead = info.client_dead = true;
        sys.machinegun_sys.machinegun_overheat_count = sys.sniper_sys.sniper_reload = sys.shootgun_sys.shootgun_reload = sys.plane_enegy = 5;
        // The plane moves at once. It stays dead for about 2 s, then every counter resets and hp
        // returns to plane 0's 100.
        game.command("send player_plane reborn 2 1");
        Assert.Equal(new Vector3(10, 0, 0), plane.transform.position);
        wait(1.9f);
        Assert.True(info.dead);
        wait(0.2f);
        Assert.Equal(new object[] { false, false, 100, 0f, 0f, 0f, 0f }, new object[] { info.dead, info.client_dead, info.plane_hp,
            sys.machinegun_sys.machinegun_overheat_count, sys.sniper_sys.sniper_reload, sys.shootgun_sys.shootgun_reload, sys.plane_enegy });
        wait(1);
        Assert.Equal(plane.transform, game.get<cam_sys>().target);
    }
}

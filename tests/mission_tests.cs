using System.Linq;
using UnityEngine;
using Xunit;

public class mission_tests : game_test
{
    mission_ui open_map()
    {
        start();
        click("button_mission");
        wait(3.6f);
        Assert.Equal("mission", level);
        wait(2);
        return game.get<mission_ui>();
    }

    [Fact]
    public void map_shows_the_lowest_unfinished_missions_and_back_returns()
    {
        mission_ui map = open_map();
        // With no mission finished, the map shows the first 2 to 4 ids in order from 0.
        Assert.InRange(map.mission_count, 2, 4);
        Assert.Equal(Enumerable.Range(0, map.mission_count), map.final_mission_id);
        for (int i = 0; i < map.mission_count; i++)
        {
            Transform clone = map.mission_button_clone[i].transform;
            Assert.True(clone.gameObject.activeSelf);
            Assert.Equal(1 + i % 5, player_loop.all_objects.Count(o => o.name == "star" && o.activeSelf && o.transform.parent == clone));
            Assert.Equal((50 + 10 * i).ToString(), player_loop.all_objects.First(o => o.name == "mission_exp_text" && o.transform.parent == clone).GetComponent<TextMesh>().text);
        }
        Assert.False(find("finished_all").activeSelf);
        click("back_button");
        wait(3.6f);
        Assert.Equal("main", level);
    }

    [Fact]
    public void all_finished_shows_the_finished_panel()
    {
        start();
        // Overrides the finished list set at login with all 34 ids.
        user_data.user_mission = Enumerable.Range(0, 34).Select(i => i.ToString()).ToArray();
        click("button_mission");
        wait(5.6f);
        Assert.True(find("finished_all").activeSelf);
        Assert.Equal(0, game.get<mission_ui>().mission_count);
    }

    [Fact]
    public void failed_download_retries_once_then_goes_back_to_main()
    {
        start();
        // With the server stopped the map still loads and tries the download again. About 5 s
        // later it returns to main.
        server.stop();
        click("button_mission");
        wait(3.6f);
        Assert.Equal("mission", level);
        wait(2.5f);
        Assert.Equal("mission", level);
        wait(2.6f);
        Assert.Equal("main", level);
    }

    [Fact]
    public void choosing_a_mission_sets_it_and_loads_the_battle()
    {
        open_map();
        click("mission_button(Clone)");
        // Mission 0 reads "1/50/100/0": 1 star, 50 exp, 100 coins and one enemy of plane 0.
        Assert.Equal(new[] { 0, 1, 50, 100 }, new[] { user_data.cur_mission_id, user_data.cur_mission_star, user_data.cur_mission_exp, user_data.cur_mission_jinbi });
        Assert.Equal(new[] { "0" }, user_data.cur_mission_enemy);
        wait(2.8f);
        Assert.Equal("back01", level);
    }
}

/*
 * Checks the main menu after login: the profile values, the open and close flags of panels, the
 * buy panels and the friends toggle. It also checks scene changes through loading, the rating
 * prompt and the multiplayer block.
 */
using UnityEngine;
using Xunit;

public class menu_tests : game_test
{
    [Fact]
    public void profile_shows_and_the_menu_opens()
    {
        start();
        // These are the account defaults: 2000 coins, 20 diamonds and 0 exp.
        Assert.Equal(new[] { "2000", "20", "0", "ID:pilot" }, new[] { text("jinbi_text"), text("zuanshi_text"), text("exp_text"), text("id_text") });
        Assert.False(find("connecting").activeSelf);
        Assert.False(mainbar.mainbar_close);
    }

    [Fact]
    public void wrong_password_retries_once_then_busy()
    {
        // With a bad password, the server answers user_data with an empty text and status 200. The
        // game is still on main at 3.3 s and is on busy by 3.7 s.
        start("wrong");
        wait(1.3f);
        Assert.Equal("main", level);
        wait(0.4f);
        Assert.Equal("busy", level);
    }

    [Fact]
    public void back_returns_from_each_panel()
    {
        start();
        click("button_battlefield");
        Assert.False(mainbar.gametype_close);
        click("button_onevone");
        Assert.False(mainbar.battlefield_close);
        click("button_back");
        Assert.False(mainbar.gametype_close);
        click("button_back");
        Assert.False(mainbar.mainbar_close);
        click("button_community");
        Assert.False(mainbar.community_close);
        click("button_back");
        Assert.False(mainbar.mainbar_close);
        // Back from community also sets that panel's closed flag.
        Assert.True(mainbar.community_close);
    }

    [Fact]
    public void buy_buttons_open_their_panel()
    {
        start();
        click("button_iap_zuanshi");
        Assert.False(mainbar.iap_close);
        Assert.True(find("iap_zuanshi_all").activeSelf && !find("iap_jinbi_all").activeSelf);
        click("button_iap_jinbi");
        Assert.True(find("iap_jinbi_all").activeSelf && !find("iap_zuanshi_all").activeSelf);
    }

    [Fact]
    public void friends_button_toggles_the_mark()
    {
        start();
        click("button_friends");
        Assert.True(user_data.friends_only && find("friends_mark").renderer.enabled);
        click("button_friends");
        Assert.False(user_data.friends_only || find("friends_mark").renderer.enabled);
    }

    [Fact]
    public void logout_and_help_load_their_scene_through_loading()
    {
        start();
        click("button_logout");
        // Logout clears the user name and removes the network_manager object before any scene
        // loads.
        Assert.Null(user_data.user_name);
        Assert.Null(find("network_manager"));
        wait(2.1f);
        // The loading scene comes first and login follows about 2 s later. Help also goes through
        // loading and is reached after 4.1 s.
        Assert.Equal("loading", level);
        wait(2);
        Assert.Equal("login", level);
        start();
        click("button_help");
        wait(4.1f);
        Assert.Equal("help", level);
    }

    [Fact]
    public void rating_shows_once_over_4000_exp()
    {
        // One point over 4000 exp. The prompt appears about 3 s after login.
        pilot.exp = 4001;
        start();
        Assert.False(find("rating_frame").activeSelf);
        wait(3.1f);
        Assert.True(find("rating_frame").activeSelf);
        click("cancel_button");
        // After cancel, the prompt stays hidden for the rest of this visit.
        wait(3);
        Assert.False(find("rating_frame").activeSelf);
        start();
        wait(3.1f);
        // Confirm hides the prompt and writes an open command to the console.
        click("confirm_button");
        Assert.False(find("rating_frame").activeSelf);
        Assert.Contains("open itms-apps://", output.ToString());
    }

    [Fact]
    public void multi_player_block_hides_once_the_planes_are_known()
    {
        // With a bad password the block stays visible, and a good login hides it.
        start("wrong");
        Assert.True(find("multi_player_block").activeSelf);
        start();
        Assert.False(find("multi_player_block").activeSelf);
    }
}

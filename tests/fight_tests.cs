using Xunit;

public class fight_tests : game_test
{
    [Fact]
    public void hosting_starts_a_registered_server_and_charges_multi_coin()
    {
        // With 1000 exp, the fight price shown is 879 coins.
        pilot.exp = 1000;
        start();
        Assert.Equal("879", text("multi_coin_text01"));
        click("button_deathmatch");
        click("button_hostafight");
        wait(1.6f);
        Assert.Equal(uLink.NetworkPeerType.Server, uLink.Network.peerType);
        Assert.Equal(7, uLink.Network.maxConnections);
        // The deathmatch host list holds the hosted game under the player's name.
        uLink.MasterServer.RequestHostList("deathmatch");
        Assert.Equal("pilot", uLink.MasterServer.PollHostList()[0].gameName);
        wait(2.1f);
        Assert.Equal("back01", level);
        Assert.Equal(2000 - 879, pilot.jinbi);
    }

    [Fact]
    public void one_v_one_hosts_for_one_player()
    {
        start();
        click("button_onevone");
        click("button_hostafight");
        wait(1.6f);
        Assert.Equal(1, uLink.Network.maxConnections);
    }

    [Fact]
    public void friends_only_games_stay_off_the_public_list()
    {
        start();
        click("button_friends");
        click("button_onevone");
        click("button_hostafight");
        wait(1.6f);
        uLink.MasterServer.RequestHostList("onevone");
        // A friends-only game is not registered, so the onevone list is empty.
        Assert.Empty(uLink.MasterServer.PollHostList());
    }

    [Fact]
    public void joining_lists_the_hosted_games_and_connects_to_one()
    {
        start();
        // RegisterHost sends Network.listenPort, so both hosts are listed with port 9100.
        uLink.Network.listenPort = 9100;
        uLink.MasterServer.RegisterHost("onevone", "rival", "3");
        uLink.MasterServer.RegisterHost("teamfight", "other", "2");
        click("button_onevone");
        click("button_joinafight");
        wait(0.6f);
        // Only the onevone host is listed because host_list filters by type, so the second server
        // button stays hidden.
        Assert.Equal("rival", text("server_button"));
        Assert.False(find("server_button", 1).activeSelf);
        click("server_button");
        wait(4.6f);
        Assert.Equal(uLink.NetworkPeerType.Client, uLink.Network.peerType);
        Assert.Equal(9100, game.get<network_manager>().player_server_port);
        Assert.Equal("back01", level);
        // At 0 exp a fight costs 80 coins.
        Assert.Equal(2000 - 80, pilot.jinbi);
    }

    [Fact]
    public void fights_need_multi_coin_coins()
    {
        // One coin short of 80. Joining opens the coin panel and hosting starts no server, and the
        // error sound counts 2.
        pilot.jinbi = 79;
        start();
        click("button_onevone");
        click("button_joinafight");
        Assert.True(find("iap_jinbi_all").activeSelf && !mainbar.iap_close);
        click("button_hostafight");
        wait(2);
        Assert.Equal(uLink.NetworkPeerType.Disconnected, uLink.Network.peerType);
        Assert.Equal(2, sounds("error_sound"));
    }
}

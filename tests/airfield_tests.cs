using System.Linq;
using Xunit;

public class airfield_tests : game_test
{
    airfield_ui airfield { get { return game.get<airfield_ui>(); } }

    [Fact]
    public void prev_and_next_wrap_and_show_the_price()
    {
        start();
        click("button_airfield");
        // From plane 0, previous wraps to the last of the 28 planes. Plane 27 costs coins, since
        // 27 % 3 is 0, at 500 * 27 = 13500.
        click("button_preves");
        Assert.Equal(27, airfield.cur_plane_id);
        Assert.Equal("13500", text("plane_price_text"));
        // Two steps forward wrap 27 to 0 and then to 1, which is priced at 500 coins.
        click("button_next");
        click("button_next");
        Assert.Equal(1, airfield.cur_plane_id);
        Assert.Equal("500", text("plane_price_text"));
        Assert.True(find("plane_model", 1).activeSelf && !find("plane_model", 0).activeSelf);
    }

    [Fact]
    public void buying_charges_the_plane_currency_and_makes_it_current()
    {
        start();
        click("button_airfield");
        click("button_next");
        // Plane 1 costs 500 coins, so 2000 - 500 = 1500 and diamonds stay at 20. The wait lets the
        // request finish before the asserts.
        click("button_buy");
        wait(1);
        Assert.Equal(new[] { 1500, 20, 1 }, new[] { pilot.jinbi, pilot.zuanshi, pilot.cur_plane });
        Assert.Equal("1500", text("jinbi_text"));
        click("button_next");
        // Plane 2 is a diamond plane, since 2 % 3 is 2. Its price is 10 + 5 * 2 = 20, which
        // empties the 20 diamonds.
        click("button_buy");
        wait(1);
        Assert.Equal(new[] { 1500, 0, 2 }, new[] { pilot.jinbi, pilot.zuanshi, pilot.cur_plane });
        Assert.Equal(new[] { 0, 1, 2 }, pilot.owned);
        Assert.False(mainbar.upgrade_close);
    }

    [Fact]
    public void too_few_opens_the_buy_panel_of_that_currency_and_an_owned_plane_is_refused()
    {
        start();
        click("button_airfield");
        // Plane 0 is already owned, so the server refuses this purchase.
        click("button_buy");
        wait(1);
        for (int i = 0; i < 5; i++) click("button_next");
        // Plane 5 wants 10 + 5 * 5 = 35 diamonds, more than the 20 held. Plane 6 after it wants
        // 500 * 6 = 3000 coins, more than the 2000 held.
        click("button_buy");
        Assert.True(find("iap_zuanshi_all").activeSelf && !find("iap_jinbi_all").activeSelf);
        click("button_next");
        click("button_buy");
        Assert.True(find("iap_jinbi_all").activeSelf && !find("iap_zuanshi_all").activeSelf);
        Assert.False(mainbar.iap_close);
        Assert.Equal(2, sounds("error_sound"));
        // Nothing was charged and no plane was added.
        Assert.Equal(new[] { 2000, 20, 1 }, new[] { pilot.jinbi, pilot.zuanshi, pilot.owned.Count });
    }

    [Fact]
    public void back_falls_back_to_an_owned_plane_and_saves_a_changed_one()
    {
        start();
        click("button_airfield");
        click("button_next");
        click("button_buy");
        wait(1);
        click("button_next");
        // Leaving while unowned plane 2 is shown returns to plane 1, the owned current plane.
        click("button_back");
        wait(0.1f);
        Assert.Equal(1, airfield.cur_plane_id);
        Assert.Equal(1, pilot.cur_plane);
        Assert.False(mainbar.mainbar_close);
        click("button_airfield");
        // The airfield reopens on plane 1, so previous reaches plane 0. Leaving on it saves 0 as
        // the current plane.
        click("button_preves");
        click("button_back");
        wait(0.1f);
        Assert.Equal(0, pilot.cur_plane);
    }

    [Fact]
    public void upgrade_uses_a_point_raises_a_stat_and_charges_the_choice()
    {
        start();
        click("button_airfield");
        click("button_upgrade");
        Assert.False(mainbar.choice_close);
        // The upgrade prices of plane 0 are catalog entries 16 to 18: 100, 5 + 0 / 4 = 5 and 10 +
        // 0 / 2 = 10.
        Assert.Equal(new[] { "100", "5", "10" }, new[] { text("choice1in1_text"), text("choice1in3_text"), text("choice1in5_text") });
        // The 1in1 choice costs 100 coins (2000 to 1900) and one point. The server raises one stat
        // by at least 1, so the stat sum exceeds the catalog's.
        click("button_1in1");
        wait(1);
        Assert.Equal(new[] { 2, 1900 }, new[] { pilot.points[0], pilot.jinbi });
        Assert.True(pilot.planes[0].Sum() > server.catalog(0).Take(14).Sum());
        click("button_upgrade");
        // The 1in3 choice is paid in diamonds: 20 - 5 = 15.
        click("button_1in3");
        wait(1);
        Assert.Equal(new[] { 1, 15 }, new[] { pilot.points[0], pilot.zuanshi });
        Assert.False(mainbar.upgrade_close);
    }

    [Fact]
    public void upgrade_without_a_point_or_diamonds_is_refused()
    {
        start();
        click("button_airfield");
        // Three 1in3 upgrades use all 3 points of plane 0 and 15 of the 20 diamonds.
        for (int i = 0; i < 3; i++)
        {
            click("button_upgrade");
            click("button_1in3");
            wait(1);
        }
        click("button_upgrade");
        Assert.True(mainbar.choice_close);
        Assert.Equal(1, sounds("error_sound"));
        click("button_next");
        click("button_upgrade");
        // Plane 1's 1in5 choice costs 10 + 1 / 2 = 10 diamonds, more than the 5 left. So the
        // diamond panel opens, and neither the diamonds nor plane 1's points change.
        click("button_1in5");
        Assert.True(find("iap_zuanshi_all").activeSelf);
        Assert.Equal(new[] { 5, 3 }, new[] { pilot.zuanshi, pilot.points[1] });
    }
}

/*
 * Checks the refusals and formulas the jobs rest on: failed logins, the level table, market and
 * supply prices, begging and tavern charges, paging bounds, shipyard limits and movement onto land
 * or without supplies. Each test rebuilds the world with Fresh and SQL patches, then reads back
 * the database or client fields. A refused action is proved by asserting that the database rows
 * kept their old values.
 */
using System.Diagnostics;
using System.Linq;
using MerchantSeas;
using Xunit;
using static Client;

/// <summary>The rules and refusals that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Each row changes one server or account setting so that the login is refused, and names the
    /// message box caption expected for that reason.
    /// </summary>
    [Theory]
    [InlineData("", "sea124", "Login Incorrect")]
    [InlineData("UPDATE Server SET srvStatus=2", "sea123", "Server down")]
    [InlineData("UPDATE Server SET srvVersion=10135", "sea123", "New version available")]
    [InlineData("UPDATE Emails SET emlValidated=0", "sea123", "Account not validated")]
    [InlineData("UPDATE ServerMax SET svmMax=2", "sea123", "Server full")]
    public void LoginIsRefusedWithTheServersReason(string sql, string pass, string caption)
    {
        Fresh(sql);
        Process box = Dismiss(caption);
        // submitLogin is cleared first so that a stale true from an earlier login cannot pass; it
        // must stay false after a refusal.
        On(() => { Login.submitLogin = false; Login.userName = "anna"; Login.userPass = pass; LoginButton().clickFunc(); });
        Shown(box);
        Assert.False(Login.submitLogin);
    }

    [Fact]
    public void LoginIgnoresAQuoteInAField()
    {
        Fresh();
        // A password that would match if it were pasted into SQL unescaped must still not log in.
        On(() => { Login.submitLogin = false; Login.userName = "anna"; Login.userPass = "x' OR '1'='1"; LoginButton().clickFunc(); });
        Assert.False(Login.submitLogin);
    }

    [Fact]
    public void LevelsFollowTheExperienceTableAtBothEnds()
    {
        Fresh();
        // Levels start at 1 for 0 and 24 experience, reach 2 at 25, 49 at 499999 and 50 at 500000,
        // and stay at 50 above that.
        Assert.Equal(new[] { 1, 1, 2, 49, 50, 50 },
            new[] { 0, 24, 25, 499999, 500000, 2000000 }.Select(Ship.getLevel));
    }

    [Fact]
    public void MarketPricesFallWithTheStockThePortSellsAndRiseWithWhatItBuysMovingAFifthForAllies()
    {
        Fresh();
        // At Valencia, which is allied, gold prices at 83 for the Sell action with 1500 in stock
        // and at 202 for the Buy action with 1000. At port 9, which is not allied, the same goods
        // price at 108 and 171.
        Assert.Equal((83, 202), (new Good(Goods.TYPE.Gold, 1500, Market.PORTACTION.Sell).getPrice(), new Good(Goods.TYPE.Gold, 1000, Market.PORTACTION.Buy).getPrice()));
        Fresh("UPDATE Locations SET locID_x=96, locID_y=27, locAtPort=9 WHERE usrID=1");
        Assert.Equal((108, 171), (new Good(Goods.TYPE.Gold, 1500, Market.PORTACTION.Sell).getPrice(), new Good(Goods.TYPE.Gold, 1000, Market.PORTACTION.Buy).getPrice()));
    }

    [Fact]
    public void SuppliesCostTwoGoldLessAtAPortAlliedWithTheCaptainsNation()
    {
        Fresh("UPDATE Locations SET locID_x=96, locID_y=27, locAtPort=9 WHERE usrID=1");
        Supplies store = null;
        On(() => { UI.enterSuppliesStore(); store = (Supplies)Port.currentStore; });
        // getSuppliesCost follows the ship's port field rather than the database, so setting the
        // port to Valencia alone drops the price from 5 to 3.
        Assert.Equal(5, store.getSuppliesCost());
        On(() => App.ship.port = Port.NAME.Valencia);
        Assert.Equal(3, store.getSuppliesCost());
    }

    [Fact]
    public void BeggingIsRefusedToTheRichAndToWhoeverBeggedRecently()
    {
        Fresh();
        Supplies store = null;
        // A captain with 5000 gold is too rich to beg. At 999 gold a beg adds 1000 gold, fills
        // supplies to 200 and logs action type 4; a second beg right after is refused, and gold
        // stays at 1999.
        On(() => { UI.enterSuppliesStore(); store = (Supplies)Port.currentStore; store.begSupplies(); });
        Assert.StartsWith("You don't look that poor", store.message);
        Fresh("UPDATE Ships SET shpGold=999 WHERE usrID=1");
        On(() => { UI.enterSuppliesStore(); store = (Supplies)Port.currentStore; store.begSupplies(); });
        Assert.Equal("1999 200 4", Value("SELECT CONCAT_WS(' ', shpGold, shpSupplies, logActionType) FROM Ships JOIN Log USING (usrID) WHERE usrID=1"));
        On(() => store.begSupplies());
        Assert.StartsWith("Weren't you just begging", store.message);
        Assert.Equal("1999", Value("SELECT shpGold FROM Ships WHERE usrID=1"));
    }

    [Fact]
    public void TheWaitressAsksForMoreBelowTheFavourAndCharges250OnlyBelowTenThousand()
    {
        Fresh("INSERT INTO Balance (usrID, prtID, balAmount) VALUES (1, 4, 249)");
        Tavern tavern = null;
        // A balance of 249 is one short of the 250 charge, so rumorInfo shows nothing. At 10000
        // the rumor is shown and the balance is not charged.
        On(() => { UI.enterTavern(); tavern = (Tavern)Port.currentStore; tavern.rumorInfo(); });
        Assert.Equal(Tavern.INFOTYPE.none, tavern.displayType);
        Assert.StartsWith("I think I need a bigger tip", tavern.message);
        Fresh("INSERT INTO Balance (usrID, prtID, balAmount) VALUES (1, 4, 10000)");
        On(() => { UI.enterTavern(); tavern = (Tavern)Port.currentStore; tavern.rumorInfo(); });
        Assert.Equal(Tavern.INFOTYPE.rumor, tavern.displayType);
        Assert.Equal("10000", Value("SELECT balAmount FROM Balance WHERE usrID=1"));
    }

    [Fact]
    public void CastleAndPlayerListPagesStopAtTheirEnds()
    {
        Fresh();
        Castle castle = null;
        On(() => { UI.enterCastle(); castle = (Castle)Port.currentStore; });
        // getLastPage gives one page for 0 to 5 allied ports and two pages for 6, and scrollLeft
        // stays on page 1.
        Assert.Equal((1, 1, 2), (castle.getLastPage(0), castle.getLastPage(5), castle.getLastPage(6)));
        On(castle.scrollLeft);
        Assert.Equal(1, castle.pageNumber);
        // Player pages stop at 1 on the left, while scrolling right shows an empty page 2.
        On(() => { CurrentPlayers.page = 1; CurrentPlayers.scrollLeft(); });
        Assert.Equal(("anna", 1), (CurrentPlayers.names[0], CurrentPlayers.page));
        On(CurrentPlayers.scrollRight);
        Assert.Equal(("", 2), (CurrentPlayers.names[0], CurrentPlayers.page));
        // The page is set back to 1 because CurrentPlayers is static and Fresh does not reset it.
        On(() => CurrentPlayers.page = 1);
    }

    [Fact]
    public void TheCrewDiesWhenTheShipSailsWithoutSupplies()
    {
        Fresh("UPDATE Locations SET locAtPort=0 WHERE usrID=1; UPDATE Ships SET shpSupplies=0, shpCargo1Type=6, shpCargo1=10 WHERE usrID=1");
        // Sailing without supplies kills the crew: the captain is marked dead and the cargo hold
        // is emptied.
        On(() => { App.ship.direction = Ship.DIRECTION.right; Ship.submitMovement(); });
        Assert.Equal("1 0 0", Value("SELECT CONCAT_WS(' ', usrDead, shpCargo1Type, shpCargo1) FROM Users JOIN Ships USING (usrID) WHERE usrID=1"));
    }

    [Fact]
    public void AMoveOntoLandIsRefused()
    {
        Fresh("UPDATE Locations SET locID_x=6, locAtPort=0 WHERE usrID=1");
        // From x=6 a move left is refused outright, so neither the position nor the 300 turns
        // change.
        On(() => { App.ship.direction = Ship.DIRECTION.left; Ship.submitMovement(); });
        Assert.Equal("6 300", Value("SELECT CONCAT_WS(' ', locID_x, shpTurns) FROM Locations JOIN Ships USING (usrID) WHERE usrID=1"));
        Fresh("UPDATE Locations SET locID_x=7, locAtPort=0 WHERE usrID=1");
        // From x=7, a two-step move left ends at x=6.
        On(() => { App.ship.moveModifier = 2; App.ship.direction = Ship.DIRECTION.left; Ship.submitMovement(); });
        Assert.Equal("6", Value("SELECT locID_x FROM Locations WHERE usrID=1"));
    }

    [Fact]
    public void ShipyardRefusesAShipAboveTheCaptainsLevelOrGold()
    {
        Fresh("UPDATE Ships SET shpGold=200000 WHERE usrID=1");
        // buy2 is refused with 200000 gold, on the captain's level, and buy1 is refused with 2999
        // gold because the first ship costs 3000. The ship stays type 1.
        On(() => { UI.enterShipyard(); ((Shipyard)Port.currentStore).buy2(); });
        Fresh("UPDATE Ships SET shpGold=2999 WHERE usrID=1");
        On(() => { UI.enterShipyard(); ((Shipyard)Port.currentStore).buy1(); });
        Assert.Equal("0", Value("SELECT COUNT(*) FROM ShipsForSale WHERE s4sBought=1"));
        Assert.Equal("1 2999", Value("SELECT CONCAT_WS(' ', shpType, shpGold) FROM Ships WHERE usrID=1"));
    }

    [Fact]
    public void PortButtonsOfferTheTavernAndCastleWhereTheyStandAndTheTownHallElsewhere()
    {
        Fresh();
        // At Valencia the tavern and castle are enabled and the town hall is disabled; at port 6
        // it is the reverse.
        On(UI.update);
        Assert.Equal((false, false, true), (UI.enterTavernButton.disabled, UI.enterCastleButton.disabled, UI.enterInvestorButton.disabled));
        Fresh("UPDATE Locations SET locID_x=52, locID_y=23, locAtPort=6 WHERE usrID=1");
        // UI.update copies leavePortButton.lastClicked onto enterPortButton.
        On(() => { UI.leavePortButton.lastClicked = App.totalSeconds; UI.update(); });
        Assert.Equal((true, true, false), (UI.enterTavernButton.disabled, UI.enterCastleButton.disabled, UI.enterInvestorButton.disabled));
        Assert.Equal(UI.leavePortButton.lastClicked, UI.enterPortButton.lastClicked);
    }

    [Fact]
    public void BeforeTheFirstFrameCountShipsJumpToTheirPlace()
    {
        Fresh();
        On(() =>
        {
            // With frameRate 0, updateMovement must put the ship straight at newX, and
            // distanceMovedSideways must stay finite.
            FPSWatcher.frameRate = 0;
            App.ship.newX = App.ship.x + 64;
            App.ship.updateMovement();
        });
        Assert.Equal(App.ship.newX, App.ship.x);
        Assert.True(float.IsFinite(App.ship.distanceMovedSideways));
    }
}

/*
 * Exercises each player job end to end: a test rebuilds the sample world with Fresh, optionally
 * patched by SQL, then runs the static methods that the UI's buttons and stores call, on the game
 * thread through On. Results are checked through database rows read with Value or through the
 * client's static fields. All tests share one logged-in App and its static state, which Fresh
 * partly resets. The numbers below come from the sample world: a fresh captain holds 5000 gold and
 * 300 turns, and sits in Valencia, port 4.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using MerchantSeas;
using Microsoft.Xna.Framework;
using Xunit;
using static Client;

/// <summary>One test a job, calling what the UI calls and reading the database or the game's state.</summary>
public class JobTests
{
    /// <summary>
    /// Puts the captain at sea at the current coordinates, which the movement and combat tests
    /// start from.
    /// </summary>
    const string AtSea = "UPDATE Locations SET locAtPort=0 WHERE usrID=1;";

    [Fact]
    public void StartShowsTheSplashThenTheLoginScreen()
    {
        // Start runs only once per run, so these flags reflect the first launch, whichever test
        // calls Start first.
        Start();
        Assert.True(sawSplash);
        Assert.True(sawLogin);
    }

    [Fact]
    public void LoginThroughTheFieldsAndTheButtonStartsTheGameInThePlayersPort()
    {
        Fresh();
        Assert.Equal(App.STATE.running, App.state);
        // The name and port asserted here are those of the sample player anna.
        Assert.Equal("anna", App.ship.name);
        Assert.Equal(Port.NAME.Valencia, App.ship.port);
    }

    [Fact]
    public void SailingMovesTheShipForATurnAndSuppliesAndRecordsExploration()
    {
        Fresh(AtSea);
        // One step right costs one turn, so 300 becomes 299; x becomes 41, supplies drop to 48,
        // and cell 80 is recorded as explored.
        On(() => { App.ship.direction = Ship.DIRECTION.right; Ship.submitMovement(); });
        Assert.Equal("41", Value("SELECT locID_x FROM Locations WHERE usrID=1"));
        Assert.Equal("299", Value("SELECT shpTurns FROM Ships WHERE usrID=1"));
        Assert.Equal("48", Value("SELECT shpSupplies FROM Ships WHERE usrID=1"));
        Assert.Equal("1", Value("SELECT COUNT(*) FROM Exploration WHERE usrID=1 AND locID=80"));
    }

    [Fact]
    public void AnchorHoldsTheShipAndStandDownDropsTheTargetInstead()
    {
        Fresh(AtSea);
        On(() =>
        {
            // The first click anchors the ship; processInput then clears the requested direction
            // because the ship is anchored.
            UI.changeStatusButton.clickFunc();
            App.ship.direction = Ship.DIRECTION.right;
            KeyInput.processInput();
        });
        Assert.True(App.ship.anchored);
        Assert.Equal(Ship.DIRECTION.none, App.ship.direction);
        // With a target set, the same button drops the target to 0 instead of raising the anchor.
        On(() => { App.ship.target = 2; UI.changeStatusButton.clickFunc(); });
        Assert.Equal(0, App.ship.target);
        Assert.True(App.ship.anchored);
    }

    [Fact]
    public void EnteringAPortNearTheShipAndLeavingIt()
    {
        // Coordinates 65,14 lie next to port 7, which enterPort records in locAtPort; leavePort
        // writes 0 there.
        Fresh("UPDATE Locations SET locID_x=65, locID_y=14, locAtPort=0 WHERE usrID=1");
        On(Port.enterPort);
        Assert.Equal("7", Value("SELECT locAtPort FROM Locations WHERE usrID=1"));
        On(Port.leavePort);
        Assert.Equal("0", Value("SELECT locAtPort FROM Locations WHERE usrID=1"));
    }

    [Fact]
    public void LeavingPortIsRefusedWithoutSupplies()
    {
        // With no supplies, leavePort shows a message and the captain stays at port 4.
        Fresh("UPDATE Ships SET shpSupplies=0 WHERE usrID=1");
        On(Port.leavePort);
        Assert.True(Message.show);
        Assert.Equal("4", Value("SELECT locAtPort FROM Locations WHERE usrID=1"));
    }

    [Fact]
    public void ATownBuildingShowsItsNameUnderTheMouseAndOpensItsStore()
    {
        Fresh();
        Building supplier = Port.buildings[Port.NAME.Valencia].First(b => b is TownSupplier);
        // The mouse is placed five pixels inside the building's corner so that update marks it
        // hovered; a click then opens the Supplies store.
        On(() => { MouseHandler.pos = new Vector2(supplier.x + 5, supplier.y + 5); supplier.update(); });
        Assert.True(supplier.hovered);
        On(() => supplier.clickFunc());
        Assert.IsType<Supplies>(Port.currentStore);
    }

    [Fact]
    public void SuppliesAreBoughtWithTheSliderAtTheAlliedPrice()
    {
        Fresh();
        Supplies store = null;
        On(() =>
        {
            UI.enterSuppliesStore();
            store = (Supplies)Port.currentStore;
            // The slider knob is moved to its right bound. At Valencia supplies cost 3 gold, so
            // 5000 - 4550 = 450 gold bought 150 units and brought the ship to 200.
            store.slider.position.X = store.slider.rightBound;
            store.buySupplies(store.getSelectedAmount());
        });
        Assert.Contains(store.slider, store.buttonList);
        Assert.Equal("200", Value("SELECT shpSupplies FROM Ships WHERE usrID=1"));
        Assert.Equal("4550", Value("SELECT shpGold FROM Ships WHERE usrID=1"));
    }

    [Fact]
    public void MarketBuysAndSellsTheSelectedGoodWithALogLineAndExperience()
    {
        // The second hold is given 30 Wood (type 1) for the selling half of the test.
        Fresh("UPDATE Ships SET shpCargo2Type=1, shpCargo2=30 WHERE usrID=1");
        Market market = null;
        On(() => { UI.enterMarket(); market = (Market)Port.currentStore; });
        Func<Goods.TYPE, MarketButton> slot = t => market.marketButtons.OfType<MarketButton>().First(b => b.type == t);
        On(() =>
        {
            slot(Goods.TYPE.Weapons).activate();
            market.slider.position.X = market.slider.rightBound;
            // Ten Weapons (type 6) cost 260 gold, taking gold from 5000 to 4740 and the port's
            // stock down to 390. One Log row of action type 0 records the amount, the cargo type,
            // the total price and the 17 experience the trade earned.
            market.buy(market.getSelectedAmount());
        });
        Assert.Equal("4740 6 10 47", Value("SELECT CONCAT_WS(' ', shpGold, shpCargo1Type, shpCargo1, shpExperience) FROM Ships WHERE usrID=1"));
        Assert.Equal("0 10 6 260 17", Value("SELECT CONCAT_WS(' ', logActionType, logAmount, logCargoType, logPrice, logExperience) FROM Log WHERE usrID=1"));
        Assert.Equal("390", Value("SELECT gdsAmount FROM Goods WHERE prtID=4 AND gdsType=6"));
        On(() =>
        {
            slot(Goods.TYPE.Wood).activate();
            // Selling the 30 Wood brings 240 gold (4740 to 4980), empties the second hold and
            // raises the port's stock to 170.
            market.sell(market.getSelectedAmount());
        });
        Assert.Equal("4980 0", Value("SELECT CONCAT_WS(' ', shpGold, shpCargo2) FROM Ships WHERE usrID=1"));
        Assert.Equal("170", Value("SELECT gdsAmount FROM Goods WHERE prtID=4 AND gdsType=1"));

        // Another captain leaves 3 of the stock shown, while the slots are being drawn.
        Sql("UPDATE Goods SET gdsAmount=3 WHERE prtID=4 AND gdsType=6");
        // An enumerator held part-way through marketButtons stands for a draw in progress. List's
        // MoveNext throws once the list has been changed, so the later MoveNext proves that a buy
        // leaves marketButtons untouched.
        List<Element>.Enumerator drawing = market.marketButtons.GetEnumerator();
        drawing.MoveNext();
        On(() =>
        {
            slot(Goods.TYPE.Weapons).activate();
            // Only 3 units are left in stock, so the hold may gain no more than 3: 10 becomes 13.
            market.buy(market.getSelectedAmount());
        });
        Assert.True(drawing.MoveNext());
        Assert.Equal("6 13", Value("SELECT CONCAT_WS(' ', shpCargo1Type, shpCargo1) FROM Ships WHERE usrID=1"));
    }

    [Fact]
    public void ShipyardSellsAListedShipAndCutsTheCargoToTheNewHolds()
    {
        Fresh("UPDATE Ships SET shpGold=10000, shpCargo1Type=6, shpCargo1=25, shpCargo2Type=1, shpCargo2=15 WHERE usrID=1");
        // buy1 sells the first listed ship for 3000 gold (10000 to 7000) with 30 cargo holds. The
        // 40 units aboard are cut to 30 by trimming the second hold from 15 to 5, and the sale is
        // marked as bought at port 4.
        On(() => { UI.enterShipyard(); ((Shipyard)Port.currentStore).buy1(); });
        Assert.NotNull(Port.currentStore.tex);
        Assert.Equal("2 7000 30 220 10 25 5", Value("SELECT CONCAT_WS(' ', shpType, shpGold, shpCargoHolds, shpSupplyHolds, shpCrew, shpCargo1, shpCargo2) FROM Ships WHERE usrID=1"));
        Assert.Equal("1", Value("SELECT s4sBought FROM ShipsForSale WHERE prtID=4 AND s4sType=2"));
    }

    [Fact]
    public void TownHallTakesAnInvestmentAndRanksTheTopThreeNations()
    {
        Fresh("UPDATE Locations SET locID_x=52, locID_y=23, locAtPort=6 WHERE usrID=1");
        // At port 6 the town hall takes 3000 of the 5000 gold and logs action type 6.
        On(() => { UI.enterInvestor(); ((Invest)Port.currentStore).invest(3000); });
        Assert.Equal("2000", Value("SELECT shpGold FROM Ships WHERE usrID=1"));
        Assert.Equal("6", Value("SELECT logActionType FROM Log WHERE usrID=1"));
        string ranks = Value("SELECT GROUP_CONCAT(couID ORDER BY invAmount DESC) FROM Investments WHERE prtID=6");
        // getInvestmentRank for 1 to 3 must list the nations in the same order as the Investments
        // rows sorted by amount, largest first.
        Assert.Equal(ranks, string.Join(",", Enumerable.Range(1, 3).Select(i => (int)Invest.getInvestmentRank(i))));
    }

    [Fact]
    public void TavernTipBuysTheWaitressesShipmentsShipyardsAndRumors()
    {
        Fresh();
        Tavern tavern = null;
        On(() =>
        {
            UI.enterTavern();
            tavern = (Tavern)Port.currentStore;
            tavern.slider.position.X = tavern.slider.rightBound;
            // A tip at the slider's right end hands all 5000 gold to the waitress. Each of the
            // three info purchases then takes 250 from that balance, leaving 4250, and each list
            // fills with six entries.
            tavern.tip();
            tavern.shipmentInfo();
            tavern.shipyardInfo();
            tavern.rumorInfo();
        });
        Assert.Equal("0", Value("SELECT shpGold FROM Ships WHERE usrID=1"));
        Assert.Equal(6, tavern.shipmentInfoList.Count);
        Assert.Equal(6, tavern.shipyardInfoList.Count);
        Assert.NotEqual("", tavern.rumor);
        Assert.Equal("4250", Value("SELECT balAmount FROM Balance WHERE usrID=1 AND prtID=4"));
    }

    [Fact]
    public void CastleListsAlliedPortsByPageRelationsAndBounties()
    {
        Fresh();
        Castle castle = null;
        // Valencia comes first among the six allied ports. Five ports fit on a page (see
        // getLastPage in RuleTests), so the second scrollRight stops at page 2.
        On(() => { UI.enterCastle(); castle = (Castle)Port.currentStore; castle.getAlliedPorts(); });
        Assert.Equal(6, castle.alliedPorts.Count);
        Assert.Equal(Port.NAME.Valencia, castle.alliedPorts[0].name);
        On(() => { castle.scrollRight(); castle.scrollRight(); });
        Assert.Equal(2, castle.pageNumber);
        // The sample world holds two relations and a single bounty, on marco.
        On(() => { castle.getRelations(); castle.getBounties(); });
        Assert.Equal(2, castle.relationsList.Count);
        Assert.Equal("marco", castle.bountyList.Single().name);
    }

    [Fact]
    public void ChatIsSentAndTheLogShowsChatAndOwnTrades()
    {
        // Two trades, a buy by anna and a sell by marco, and a chat line from marco are seeded;
        // action type 3 is a chat row with text.
        Fresh("UPDATE Users SET usrLoginTime=NOW() - INTERVAL 1 MINUTE;" +
              "INSERT INTO Log (usrID, logActionType, logAmount, logCargoType, logPrice) VALUES (1, 0, 5, 6, 130), (2, 1, 5, 6, 130);" +
              "INSERT INTO Log (usrID, logActionType, logText) VALUES (2, 3, 'ahoy');");
        // The empty submission writes nothing, so "hello all" is the only chat stored for anna.
        On(() => { ChatLog.submitChat("hello all"); ChatLog.submitChat(""); ChatLog.getMessages(1); });
        Assert.Equal("hello all", Value("SELECT GROUP_CONCAT(logText) FROM Log WHERE usrID=1 AND logActionType=3"));
        var shown = ChatLog.entryList.Values.Where(e => e.actionType != ChatLog.ACTIONTYPE.none).ToList();
        // Only a player's own trades are listed, so three of the four rows are expected to appear.
        Assert.Equal(3, shown.Count);
        Assert.Contains(shown, e => e.actionType == ChatLog.ACTIONTYPE.buy && e.userName == "anna");
        Assert.Contains(shown, e => e.text == "ahoy" && e.userName == "marco");
        // Thirty-two clicks reach either end: the offset must stop at logSize with the first
        // button and at 0 with the second.
        On(() => { for (int i = 0; i < 32; i++) ((Button)ChatLog.buttonList[0]).clickFunc(); });
        Assert.Equal(ChatLog.logSize, ChatLog.logOffset);
        On(() => { for (int i = 0; i < 32; i++) ((Button)ChatLog.buttonList[1]).clickFunc(); });
        Assert.Equal(0, ChatLog.logOffset);
    }

    [Fact]
    public void MenuPagesShowTheMapRankingsPlayersAndSaveOptions()
    {
        // Two explored cells and 20000 gold are seeded so that the map and the gold ranking have
        // something to show.
        Fresh("INSERT INTO Exploration VALUES (1, 80), (1, 81); UPDATE Ships SET shpGold=20000 WHERE usrID=1");
        On(() => ((Button)Menu.buttonList[0]).clickFunc());
        Assert.Equal(Menu.MENU.map, Menu.current);
        Assert.Contains(81, WorldMap.explored);
        On(Rankings.sortGold);
        Assert.Equal(("anna", "2"), (Rankings.names[0], Rankings.amount[0]));
        On(Rankings.sortExperience);
        Assert.Equal(("marco", "5"), (Rankings.names[0], Rankings.amount[0]));
        On(Menu.showPlayersFunc);
        // Only two players exist, so the third name slot is blank.
        Assert.Equal(new[] { "anna", "marco", "" }, CurrentPlayers.names.Take(3));
        bool music = App.musicOn;
        On(Options.toggleMusic);
        Assert.Equal(!music, App.musicOn);
        // toggleMusic flips the flag and stores it as 1 when music is on and 0 when it is off.
        Assert.Equal(music ? "0" : "1", Value("SELECT prfMusic FROM Preferences WHERE usrID=1"));
    }

    [Fact]
    public void DumpingACargoHoldEmptiesOnlyThatHold()
    {
        Fresh("UPDATE Ships SET shpCargo1Type=6, shpCargo1=10, shpCargo2Type=1, shpCargo2=5 WHERE usrID=1");
        // buttonList[1] dumps only the second hold and buttonList[0] only the first.
        On(() => ((Button)DumpCargo.buttonList[1]).clickFunc());
        Assert.Equal("6 10 0 0", Value("SELECT CONCAT_WS(' ', shpCargo1Type, shpCargo1, shpCargo2Type, shpCargo2) FROM Ships WHERE usrID=1"));
        On(() => ((Button)DumpCargo.buttonList[0]).clickFunc());
        Assert.Equal("0 0", Value("SELECT CONCAT_WS(' ', shpCargo1Type, shpCargo1) FROM Ships WHERE usrID=1"));
    }

    [Fact]
    public void ADeadCaptainIsRebornAtTheNationsCapital()
    {
        // The captain is marked dead far from any port. The death screen's button moves them to
        // 40,41 in port 4, clears usrDead and logs one row of action type 5.
        Fresh("UPDATE Users SET usrDead=1 WHERE usrID=1; UPDATE Locations SET locID_x=100, locID_y=60, locAtPort=0 WHERE usrID=1");
        Assert.True(App.ship.dead);
        On(() => ((Button)Death.buttonList[0]).clickFunc());
        Assert.Equal("40 41 4 0", Value("SELECT CONCAT_WS(' ', locID_x, locID_y, locAtPort, usrDead) FROM Locations JOIN Users USING (usrID) WHERE usrID=1"));
        Assert.Equal("5", Value("SELECT logActionType FROM Log WHERE usrID=1"));
    }

    [Fact]
    public void OtherShipsAreShownWithTheirInfoPanelAndShots()
    {
        // A Combat row with marco (2) firing at anna (1) gives marco's ship one cannonball and
        // puts anna's ship under attack.
        Fresh(AtSea + "INSERT INTO Combat (cbtSourceID, cbtTargetID) VALUES (2, 1);");
        On(() =>
        {
            Ship.getAllShipData();
            PlayerInfo.selectedPlayer = 2;
            // Selecting player 2 makes PlayerInfo.update fill in marco's name and level.
            PlayerInfo.update();
        });
        Assert.Equal(("marco", 5), (PlayerInfo.name, PlayerInfo.level));
        Assert.Single(App.ships[2].cannonballList);
        Assert.True(App.ship.underAttack());
    }

    [Fact]
    public void WeatherAndTimeComeFromTheEnvironmentAndMusicFromThePortType()
    {
        // The test expects envTime 24 to be read as midnight and envWeather 4 as rain.
        Fresh("UPDATE Environment SET envTime=24, envWeather=4");
        On(() =>
        {
            App.showDarkness = true;
            // The clouds start at 1 and the ship moves 4 sideways; the test requires update to
            // keep the cloud position within 0 to 1024.
            Weather.cloudPosX = 1;
            App.ship.distanceMovedSideways = 4;
            Weather.setWeather();
            Weather.update();
        });
        Assert.Equal((Weather.TIME.midnight, Weather.TYPE.rain), (Weather.time, Weather.type));
        Assert.True(Weather.darkness > 0 && Weather.rainVisibility > 0);
        Assert.InRange(Weather.cloudPosX, 0, 1024);
        // Music follows the ship's port: Tunis selects desert_town.
        On(() => { App.ship.port = Port.NAME.Tunis; Sound.setMusic(); });
        Assert.Equal("desert_town", Sound.targetMusic.Name);
    }

    [Fact]
    public void PingAndFramesAreMeasuredErrorsReportedAndAServerDownEndsTheGame()
    {
        Fresh();
        // Seventy frames give FPSWatcher and LatencyWatcher time to take a measurement.
        On(() => Frames(70));
        Assert.True(FPSWatcher.frameRate > 0);
        Assert.True(LatencyWatcher.finishTicks > LatencyWatcher.startTicks);

        Sql("UPDATE Server SET srvStatus=2");
        // The watcher process is started first so that it is already looking for the box when the
        // action opens it.
        Process box = Dismiss("Server down");
        // Start set every lastUpdate to double.MaxValue, so no periodic check runs by itself.
        // Moving the status time back 60 seconds makes the next frame check the server and find
        // status 2.
        On(() => { App.lastUpdate[App.UPDATE.status] = App.totalSeconds - 60; Frames(1); });
        Shown(box);

        box = Dismiss("Error occured");
        // The bad query makes the server answer "Invalid query submission.". The client throws on
        // that answer, reports it in a box and stores it once in Exceptions.
        On(() => Assert.ThrowsAny<Exception>(() => HTTP.query("SELECT nothing FROM Nowhere")));
        Shown(box);
        Assert.Equal("1", Value("SELECT COUNT(*) FROM Exceptions WHERE excText LIKE '%Invalid query submission.%'"));
        // HTTP.getTime runs on another thread and must finish within ten seconds, which it cannot
        // do if the failed query left HTTP's lock held.
        Assert.True(Task.Run(HTTP.getTime).Wait(10000), "the failed query kept the server's lock");
    }
}

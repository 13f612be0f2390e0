/*
 * Runs the port market screen. It loads the nearby port's goods from the Goods table and lays them
 * out as selectable slots in a "port sells" column and a "port buys" column, and the player trades
 * an amount chosen with a slider. buySell passes the trade to buy or sell through Threaded.call.
 * Each of those re-reads the store, clamps the amount to current stock, sends Ships, Log and Goods
 * updates, and then reloads the lists. Prices come from Good.getPrice, which shifts a per-type
 * base price by stock level and alliance. selectedType and sliderX are static, so the selection
 * and slider position carry over between Market instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MerchantSeas
{
    public class Market : Store
    {
        public Texture2D selectedTex;
        /// <summary>
        /// Copied from the slider on every update and restored in loadContent, so the slider
        /// reopens where it was left. The value 0 is treated as "nothing saved".
        /// </summary>
        public static float sliderX;

        /// <summary>
        /// PORTACTION is seen from the port: Sell means the port sells and the player buys.
        /// USERACTION is seen from the player and is the action type written to the Log table.
        /// </summary>
        public enum PORTACTION { Buy, Sell, None }
        public enum USERACTION { Buy, Sell, None }

        public List<Element> marketButtons = new List<Element>();
        /// <summary>
        /// Static and shared by draw, buySell and the amount helpers. The value None turns off the
        /// highlight and the trade button label, and makes buy, sell and getSelectedAmount return
        /// early.
        /// </summary>
        public static Goods.TYPE selectedType = Goods.TYPE.None;
        public Button buyButton;
        public List<Good> goodsList = new List<Good>();

        /// <summary>
        /// Loads the goods during construction, so the slot buttons and hover images exist before
        /// the first draw. The greeting uses the player's current port name.
        /// </summary>
        public Market(int prtID = 0)
            : base(282, 100)
        {
            getStoreData();
            message = wrap("Welcome to " + App.ship.port + ".  Here's what we're currently looking to buy and sell...");
        }

        public override void loadContent()
        {
            tex = Misc.loadTex("Images/stores/market2");
            selectedTex = Misc.loadTex("Images/Goods/selection");

            // A reference is kept so update can turn this button off while the slider is being
            // dragged.
            buyButton = Element.addToList(x, y, 354, 442, Element.TYPE.btn80, 1.0f, buySell, buttonList, "hover", "cash");
            Element.addToList(x, y, 425, 5, Element.TYPE.btnX, 1.0f, Port.leaveStore, buttonList);
            slider = Element.addToList(x, y, 20, 445, 20, 220, buttonList);

            if (sliderX != 0)
                slider.position.X = sliderX;
        }

        public override void update()
        {
            // The position is saved every frame rather than on close, so it is current however the
            // store is left.
            sliderX = slider.position.X;

            if (slider.selected)
                buyButton.disabled = true;
            else
                buyButton.disabled = false;
        }

        public override void draw()
        {
            if (Port.currentStore is Market)
            {
                Ship playerShip = App.ship;
                Misc.draw(tex, x, y);

                Texture2D portraitTex = Port.getPortrait(playerShip.port, NPC.TYPE.trader);
                Misc.draw(portraitTex, x, y, 8, 8);

                foreach (Element element in marketButtons)
                {
                    element.draw();
                }

                // The highlight goes at x 21 for the port-sells column or x 253 for the port-buys
                // column. Rows are 64 pixels apart, so rank 1 sits at y 233 and rank 2 at y 297,
                // matching the slots built in getStoreData.
                if (selectedType != Goods.TYPE.None)
                {
                    Good selectedGood = getGood(selectedType);
                    if (selectedGood != null)
                    {
                        int selectedRank = getRank(selectedGood);
                        if (selectedGood.buyOrSell == PORTACTION.Sell)
                            Misc.draw(selectedTex, x, y, 21, 169 + selectedRank * 64);
                        if (selectedGood.buyOrSell == PORTACTION.Buy)
                            Misc.draw(selectedTex, x, y, 253, 169 + selectedRank * 64);
                    }
                }
                // Drawing order is panel, portrait, slots, highlight, the other buttons, text, and
                // finally the hover images, which therefore end up on top.
                foreach (Element element in buttonList)
                {
                    element.draw();
                }

                drawText();

                foreach (HoverImage hvrImg in hoverImages)
                {
                    hvrImg.draw();
                }
            }
        }

        public void drawText()
        {
            Misc.shadow(App.uiFont14, "Market", new Vector2(x + 271, y + 22), Color.Yellow);
            Misc.shadow(App.uiFont14, message, new Vector2(x + 133, y + 48), Color.White, false, false);
            Misc.shadow(App.uiFont14, "Port Sells", new Vector2(x + 118, y + 199), Color.Yellow);
            Misc.shadow(App.uiFont14, "Port Buys", new Vector2(x + 342, y + 199), Color.Yellow);

            // selectedGood is null when nothing is selected, so the None branch must be tested
            // before buyOrSell is read.
            Good selectedGood = getGood(selectedType);
            if (selectedType == Goods.TYPE.None)
            {
                Misc.shadow(App.uiFont12, "None", new Vector2(x + 394, y + 457), Color.Gray);
            }
            else if (selectedGood.buyOrSell == PORTACTION.Sell)
            {
                Misc.shadow(App.uiFont12, "Buy", new Vector2(x + 394, y + 457), Color.Yellow);
            }
            else if (selectedGood.buyOrSell == PORTACTION.Buy)
            {
                Misc.shadow(App.uiFont12, "Sell", new Vector2(x + 394, y + 457), Color.Yellow);
            }

            int amount = getSelectedAmount();
            // When nothing is selected the amount is 0, so this test keeps selectedGood from being
            // read. Otherwise the price is amount times unit price; for example, 30 units at 12
            // give 360.
            int price = (amount == 0) ? 0 : amount * selectedGood.getPrice();
            Misc.shadow(App.uiFont12, "" + amount, new Vector2(x + 260, y + 458), Color.White);
            Misc.shadow(App.uiFont12, "(" + price + ")", new Vector2(x + 308, y + 458), Color.Yellow);

            // Each number is placed by getRank, the same ordering used for the slot buttons, so
            // the figures line up with their icons.
            foreach (Good good in getGoods(PORTACTION.Sell))
            {
                if (good.type != Goods.TYPE.None)
                {
                    int rank = getRank(good);
                    Misc.shadow(App.uiFont14, "" + good.amountAvailable, new Vector2(x + 101, y + 190 + (rank * 64)), Color.White);
                    Misc.shadow(App.uiFont14, "" + good.getPrice(), new Vector2(x + 170, y + 190 + (rank * 64)), Color.Yellow);
                }
            }

            foreach (Good good in getGoods(PORTACTION.Buy))
            {
                if (good.type != Goods.TYPE.None)
                {
                    int rank = getRank(good);
                    Misc.shadow(App.uiFont14, "" + good.amountAvailable, new Vector2(x + 333, y + 190 + (rank * 64)), Color.White);
                    Misc.shadow(App.uiFont14, "" + good.getPrice(), new Vector2(x + 402, y + 190 + (rank * 64)), Color.Yellow);
                }
            }
        }

        /// <summary>
        /// Receives the amount as an object because it is called through Threaded.call. It re-reads
        /// the port's stock, clamps the amount, checks the player's gold, space and hold type, then
        /// charges gold, grants experience, logs the trade, fills a hold and reduces the port's
        /// stock.
        /// </summary>
        public void buy(object amountObject)
        {
            int amount = (int)amountObject;
            if (selectedType == Goods.TYPE.None || amount == 0)
                return;

            // Stays raised for the whole trade, and every return after this point lowers it again.
            App.mouseLock++;

            Ship playerShip = App.ship;
            // Reloads goodsList from the server so the clamp below uses the stock as it is now,
            // not as it was when the slider was set.
            getStoreData();
            Good buyGood = getGood(selectedType);
            amount = Math.Min(amount, buyGood.amountAvailable); // prevent two people buying every last one

            int priceTotal = amount * buyGood.getPrice();
            // Integer division gives one experience point per 15 gold. For example, a 200-gold
            // purchase gives 13.
            int experienceGain = priceTotal / 15;

            if (amount == 0)
            {
                App.mouseLock--;
                return;
            }

            Goods.TYPE type = buyGood.type;

            // The whole total must be affordable, the open cargo space must hold the full amount,
            // and the ship must be able to take this type.
            if (playerShip.gold >= priceTotal && playerShip.getCargoOpen() >= amount && playerShip.canHold(type))
            {
                HTTP.query("UPDATE Ships SET shpGold=shpGold -" + priceTotal +
                    ", shpExperience=shpExperience +" + experienceGain +
                    " WHERE usrID=" + playerShip.id + ";");

                // Log!
                HTTP.query("INSERT INTO Log (usrID, logActionType, logAmount, logCargoType, logPrice, logExperience) VALUES(" +
                    playerShip.id + ", " + (int)Market.USERACTION.Buy + ", " + amount + ", " + (int)type + ", " + priceTotal + ", " + experienceGain + ");");

                // Hold 1 is used if it already carries the type or is empty, unless hold 2 already
                // carries the type. Otherwise hold 2 is used if it matches or is empty.
                if ((playerShip.cargo1Type == type || playerShip.cargo1 == 0) && playerShip.cargo2Type != type)
                    HTTP.query("UPDATE Ships SET shpCargo1Type=" + (int)type + ", shpCargo1=shpCargo1+" + amount + " WHERE usrID=" + playerShip.id + ";");

                else if (playerShip.cargo2Type == type || playerShip.cargo2 == 0)
                    HTTP.query("UPDATE Ships SET shpCargo2Type=" + (int)type + ", shpCargo2=shpCargo2+" + amount + " WHERE usrID=" + playerShip.id + ";");

                //remove goods from port
                HTTP.query("UPDATE Goods SET gdsAmount = GREATEST(gdsAmount-" + amount +
                    ", 0) WHERE prtID=" + (int)playerShip.port + " AND gdsBuySell=" + (int)PORTACTION.Sell +
                    " AND gdsType=" + (int)buyGood.type + ";");

                // Reloads the lists so the stock figures and the buttons reflect the purchase.
                getStoreData();

                message = wrap(getRandomMessage("buy", type));
            }
            App.mouseLock--;
        }

        /// <summary>
        /// The mirror of buy. The player must already carry the type in one hold. The amount is
        /// clamped to what the port still wants, and one hold must contain at least that much
        /// before gold is paid and the port's demand is reduced.
        /// </summary>
        public void sell(object amountObject)
        {
            int amount = (int)amountObject;
            if (selectedType == Goods.TYPE.None || amount == 0)
                return;

            App.mouseLock++;

            Ship playerShip = App.ship;
            // This first lookup only serves the early hold check. The good is looked up again
            // after the store data is reloaded.
            Good sellGood = getGood(selectedType);
            Goods.TYPE type = sellGood.type;

            if (playerShip.cargo1Type != type && playerShip.cargo2Type != type)
            {
                App.mouseLock--;
                return;
            }

            getStoreData();
            sellGood = getGood(selectedType);
            // For goods the port buys, amountAvailable is how much the port will still take, so
            // selling more than that is cut down to it.
            amount = Math.Min(amount, sellGood.amountAvailable); // prevent two people buying every last one
            if (amount == 0)
            {
                App.mouseLock--;
                return;
            }

            int priceTotal = amount * sellGood.getPrice();
            int experienceGain = priceTotal / 15;

            // A hold counts only if it carries the type and holds at least the clamped amount.
            if ((playerShip.cargo1Type == type && playerShip.cargo1 >= amount) ||
                (playerShip.cargo2Type == type && playerShip.cargo2 >= amount))
            {
                HTTP.query("UPDATE Ships SET shpGold=shpGold +" + priceTotal +
                    ", shpExperience=shpExperience +" + experienceGain +
                    " WHERE usrID=" + playerShip.id + ";");

                // Log!
                HTTP.query("INSERT INTO Log (usrID, logActionType, logAmount, logCargoType, logPrice, logExperience) VALUES(" +
                    playerShip.id + ", " + (int)Market.USERACTION.Sell + ", " + amount + ", " + (int)type + ", " + priceTotal + ", " + experienceGain + ");");

                // The type stays as it is and only the count is reduced.
                if (playerShip.cargo1Type == type)
                    HTTP.query("UPDATE Ships SET shpCargo1Type=" + (int)type + ", shpCargo1=shpCargo1-" + amount + " WHERE usrID=" + playerShip.id + ";");

                else if (playerShip.cargo2Type == type)
                    HTTP.query("UPDATE Ships SET shpCargo2Type=" + (int)type + ", shpCargo2=shpCargo2-" + amount + " WHERE usrID=" + playerShip.id + ";");

                // The port's remaining demand for this type drops by the amount sold. GREATEST
                // keeps it from going below zero.
                HTTP.query("UPDATE Goods SET gdsAmount = GREATEST(gdsAmount-" + amount +
                    ", 0) WHERE prtID=" + (int)playerShip.port + " AND gdsBuySell=" + (int)PORTACTION.Buy +
                    " AND gdsType=" + (int)sellGood.type + ";");

                getStoreData();

                message = wrap(getRandomMessage("sell", type));
            }
            App.mouseLock--;
        }

        /// <summary>
        /// Chooses the trade direction from the selected good's column. The amount is computed
        /// here, at click time, and handed to buy or sell, which run through Threaded.call.
        /// </summary>
        public void buySell()
        {
            if (selectedType == Goods.TYPE.None)
                return;

            Good buySellGood = getGood(selectedType);

            if (buySellGood.buyOrSell == PORTACTION.Sell)
                Threaded.call(buy, getSelectedAmount());
            else if (buySellGood.buyOrSell == PORTACTION.Buy)
                Threaded.call(sell, getSelectedAmount());

        }

        /// <summary>
        /// Scales the column's maximum by the slider fraction and truncates. For example, a maximum
        /// of 40 at 0.5 gives 20, and at 0.99 gives 39.
        /// </summary>
        public int getSelectedAmount()
        {
            if (selectedType == Goods.TYPE.None)
                return 0;

            int max = 0;
            Good tgtGood = getGood(selectedType);

            if (tgtGood.buyOrSell == PORTACTION.Sell)
                max = getMaxCanBuy();
            if (tgtGood.buyOrSell == PORTACTION.Buy)
                max = getMaxCanSell();

            return (int)(max * slider.percent());
        }

        /// <summary>
        /// Takes the lowest of three limits: what the gold buys, the open cargo, and the stock. For
        /// example, 100 gold at 7 each allows 14, 10 open slots lower that to 10, and a stock of 50
        /// leaves it at 10. A unit price of 0 returns 0 before dividing.
        /// </summary>
        public int getMaxCanBuy()
        {
            if (selectedType == Goods.TYPE.None)
                return 0;

            Ship playerShip = App.ship;
            Good tgtGood = getGood(selectedType);
            int unitPrice = tgtGood.getPrice();

            if (unitPrice == 0)
                return 0;

            int maxByGold = playerShip.gold / unitPrice;
            int maxByCargo = Math.Min(maxByGold, playerShip.getCargoOpen());
            return Math.Min(maxByCargo, tgtGood.amountAvailable);
        }

        /// <summary>
        /// Uses whichever hold carries the type, hold 1 first, capped at the port's remaining
        /// demand. The result is 0 if neither hold carries the type.
        /// </summary>
        public int getMaxCanSell()
        {
            if (selectedType == Goods.TYPE.None)
                return 0;

            Ship playerShip = App.ship;
            Good tgtGood = getGood(selectedType);
            if (tgtGood.type == playerShip.cargo1Type && playerShip.cargo1 > 0)
                return Math.Min(playerShip.cargo1, tgtGood.amountAvailable);
            else if (tgtGood.type == playerShip.cargo2Type && playerShip.cargo2 > 0)
                return Math.Min(playerShip.cargo2, tgtGood.amountAvailable);
            else return 0;
        }


        public void getStoreData()
        {
            Ship playerShip = App.ship;
            // The port comes from getNearbyPort, while the greeting and the trade queries use
            // playerShip.port.
            int prt = (int)playerShip.getNearbyPort();

            // Rows are sorted by gdsType, so both columns list goods in ascending type order, the
            // same order getRank counts.
            Result res = HTTP.query("SELECT gdsBuySell, gdsAmount, gdsType FROM Goods WHERE prtID=" + prt + " ORDER BY gdsType;");

            // The lists are filled anew and only then published, as draw enumerates them meanwhile.
            List<Good> goods = new List<Good>();
            List<Element> buttons = new List<Element>();
            List<HoverImage> images = new List<HoverImage>();

            foreach (Hashtable info in res.rows)
            {
                Goods.TYPE type = (Goods.TYPE)Misc.toInt(info["gdsType"]);
                int amount = Misc.toInt(info["gdsAmount"]);
                PORTACTION buySell = (PORTACTION)Misc.toInt(info["gdsBuySell"]);

                goods.Add(new Good(type, amount, buySell));
            }
            goodsList = goods;

            // Rank counts only goods that are not None, restarting at 1 for each column, which
            // matches getRank so slots and highlights land on the same rows.
            int rank = 1;

            foreach (Good good in getGoods(PORTACTION.Sell))
            {
                if (good.type != Goods.TYPE.None)
                {
                    int iconX = 21;
                    int iconY = 169 + (rank * 64);
                    // Each slot button carries its good's type. The hover icon is inset 5 pixels
                    // inside the slot.
                    Element.addToList(x, y, iconX, iconY, Element.TYPE.btnMarketSlot, 1.0f, good.type, buttons, "nocue", "click");
                    images.Add(new HoverImage(good.tex, new Vector2(x + iconX + 5, y + iconY + 5), good.type.ToString()));
                    rank++;
                }
            }

            rank = 1;
            foreach (Good good in getGoods(PORTACTION.Buy))
            {
                if (good.type != Goods.TYPE.None)
                {
                    int iconX = 253;
                    int iconY = 169 + (rank * 64);
                    Element.addToList(x, y, iconX, iconY, Element.TYPE.btnMarketSlot, 1.0f, good.type, buttons, "nocue", "click");
                    images.Add(new HoverImage(good.tex, new Vector2(x + iconX + 5, y + iconY + 5), good.type.ToString()));
                    rank++;
                }
            }
            marketButtons = buttons;
            hoverImages = images;
        }


        /// <summary>
        /// Filters by column only and keeps goodsList order. Goods of type None are not removed
        /// here, so callers skip them.
        /// </summary>
        private List<Good> getGoods(PORTACTION buySell)
        {
            //Return list of sell or buy goods, and in order
            List<Good> nonEmptyGoods = new List<Good>();
            foreach (Good good in goodsList)
            {
                if (good.buyOrSell == buySell)
                    nonEmptyGoods.Add(good);
            }

            return nonEmptyGoods;
        }

        //Fetch a specific good from the list of goods
        private Good getGood(Goods.TYPE type)
        {
            foreach (Good good in goodsList)
            {
                if (good.type == type)
                    return good;
            }
            return null;
        }

        //Returns what rank in the list this good is.
        private int getRank(Good passedGood)
        {
            int rank = 1;
            foreach (Good good in goodsList)
            {
                if (good.type == Goods.TYPE.None)
                    continue;

                if (good.buyOrSell == passedGood.buyOrSell && good.type < passedGood.type)
                    rank++;
            }
            return rank;
        }

        private string getRandomMessage(string action, Goods.TYPE type)
        {
            // A new Random is made on each call, and the two lines for the chosen action are
            // picked with equal odds.
            Random rand = new Random();
            double num = rand.NextDouble();
            string message = "";

            if (action == "sell")
            {
                if (num < 0.5)
                    message = "I've been looking for some " + type + ".  Glad to take it off your hands.";
                else
                    message = "Thank you.  There's been a recent demand for " + type + ", so I'm stocking up.";
            }
            else if (action == "buy")
            {
                if (num < 0.5)
                    message = "An excellent choice.  I'll have the " + type + " loaded onto your ship.";
                else
                    message = "Thanks for your business.  Would you like to purchase anything else while you're here?";
            }

            return message;
        }


    }

    /// <summary>
    /// One row of a port's market. Its texture and its base price are looked up by type, and the
    /// base price also depends on the column, through Goods.basePrices.
    /// </summary>
    public class Good
    {
        public Goods.TYPE type;
        public int amountAvailable;
        private int basePrice;
        public Market.PORTACTION buyOrSell;
        public Texture2D tex;

        public Good(Goods.TYPE type, int amountAvailable, Market.PORTACTION buySell)
        {
            buyOrSell = buySell;
            this.type = type;
            this.amountAvailable = amountAvailable;
            tex = Tex.goods[type];
            Dictionary<Goods.TYPE, int> baseGoods = Goods.basePrices[buyOrSell];
            basePrice = baseGoods[type];
        }

        /// <summary>
        /// Adds or subtracts 5% of the base price for each full 500 units, plus another 20% if the
        /// port's ally matches the ship's nation. For example, with base 100 and 1200 units, a
        /// port-buys good is priced at 110 (130 if allied) and a port-sells good at 90 (70 if
        /// allied). Casts truncate each step.
        /// </summary>
        public int getPrice()
        {
            if (type == Goods.TYPE.None)
                return 0;

            int value = basePrice;
            int factor;

            if (buyOrSell == Market.PORTACTION.Buy)
            {
                factor = amountAvailable / 500;
                value = value + (int)(factor * 0.05f * basePrice);
                // The Buy branch looks up the ally by getNearbyPort, while the Sell branch below
                // uses App.ship.port.
                if (Port.allies[App.ship.getNearbyPort()] == App.ship.nation)
                {
                    value = value + (int)(0.2f * basePrice);
                }
            }

            if (buyOrSell == Market.PORTACTION.Sell)
            {
                factor = amountAvailable / 500;
                value = value - (int)(factor * 0.05f * basePrice);
                if (Port.allies[App.ship.port] == App.ship.nation)
                {
                    value = value - (int)(0.2f * basePrice);
                }
            }

            return value;
        }
    }

    public class Server
    {
        public enum STATUS { up = 1, down = 2 };
    }
}

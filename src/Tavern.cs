/*
 * Runs the tavern store screen, where the player tips the waitress and spends the resulting
 * balance on information. Tips add gold to a per-user, per-port Balance row through HTTP.query,
 * and Waitress reloads that balance after every change. Each information button calls checkBalance
 * first, which refuses when the balance is below the cost and deducts the cost only while the
 * balance is under balanceThreshold. A successful call then fills a list or the rumor string and
 * sets displayType, so drawText shows the matching view. loadContent must run before update, draw
 * or getSelectedAmount, since they use the slider it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace MerchantSeas
{
    public class Tavern : Store
    {
        public enum INFOTYPE
        {
            none, shipment, shipyard, rumor
        };
        /// <summary>
        /// Background for the information area; null while a rumor is shown, so the text draws
        /// without a table panel beneath it.
        /// </summary>
        public Texture2D infoPan = null;
        public Waitress waitress;
        /// <summary>
        /// At or above this balance the greeting changes and information no longer reduces the
        /// balance.
        /// </summary>
        public int balanceThreshold = 10000;

        /// <summary>
        /// Static, so the tip slider's position carries over when a new Tavern is built;
        /// loadContent restores it.
        /// </summary>
        public static float sliderX;
        public string rumor = "";

        public List<ShipmentInfo> shipmentInfoList = new List<ShipmentInfo>();
        public List<ShipyardInfo> shipyardInfoList = new List<ShipyardInfo>();
        public Texture2D shipmentInfoPan = Misc.loadTex("Images/stores/info_pan");
        public Texture2D shipyardInfoPan = Misc.loadTex("Images/stores/shipyard_info_pan");

        public Button buyButton;
        public INFOTYPE displayType = INFOTYPE.none;
        public List<string> rumorList = new List<string>();
        /// <summary>
        /// Indices into rumorList that have already been shown. The list is static, so every Tavern
        /// instance shares it, and nothing here clears it.
        /// </summary>
        public static List<int> recentlyHeardRumors = new List<int>();

        public Tavern(int portID, int waitressID) : base(282, 100, 295)
        {
            waitress = new Waitress(waitressID);
            setRumors();

            // The greeting depends on the balance band: under 1000, under 3000, under
            // balanceThreshold, or at or above it. A balance of 2500, for example, gets the second
            // greeting.
            if (waitress.balance < 1000)
            {
                message = "Welcome to " + App.ship.port + ".  \nWhat can I get for you?";
            }
            else if (waitress.balance < 3000)
            {
                message = "Welcome back, sailor. \nLet me know if I can get \nanything for you.";
            }
            else if (waitress.balance < balanceThreshold)
            {
                message = "Oh, hello " + App.ship.name + "! \nIt's great to see you again. \nNeed any information?";
            }
            else
            {
                message = wrap("I'm glad you stopped by.  I might have some information to help you out - no charge!");
            }
            
            infoPan = shipmentInfoPan;
        }

        public override void loadContent()
        {
            tex = Misc.loadTex("Images/stores/pub3");

            // Buttons are placed relative to the store's x and y. Only the tip button is kept in a
            // field, so update can enable and disable it.
            buyButton = Element.addToList(x, y, 354, 442, Element.TYPE.btn80, 1f, tip, buttonList, "hover", "cash");
            Element.addToList(x, y, 336, 218, Element.TYPE.btn110, 1f, shipmentInfo, buttonList);
            Element.addToList(x, y, 336, 258, Element.TYPE.btn110, 1f, shipyardInfo, buttonList);
            // The fourth and fifth information buttons call nothing, matching the grey Targets and
            // Nations labels in drawText.
            Element.addToList(x, y, 336, 298, Element.TYPE.btn110, 1f, nothing, buttonList);
            Element.addToList(x, y, 336, 338, Element.TYPE.btn110, 1f, nothing, buttonList);
            Element.addToList(x, y, 336, 378, Element.TYPE.btn110, 1f, rumorInfo, buttonList);
            Element.addToList(x, y, 425, 5, Element.TYPE.btnX, 1f, Port.leaveStore, buttonList);
            slider = Element.addToList(x, y, 20, 445, 20f, 220f, buttonList);

            // A sliderX of zero, as before any Tavern has updated, leaves the slider at the
            // position addToList gave it.
            if (sliderX != 0)
            {
                slider.position.X = sliderX;
            }
            
        }

        public override void update()
        {
            sliderX = slider.position.X;

            // The tip button stays disabled for as long as the slider is selected.
            if (slider.selected)
            {
                buyButton.disabled = true;
            }
            else
            {
                buyButton.disabled = false;
            }
        }

        public override void draw()
        {
            // Draw order matters: background, portrait, info panel, buttons, text, and hover
            // images last, so they appear above everything else.
            if (Port.currentStore is Tavern)
            {
                Misc.draw(tex, x, y);
                Misc.draw(waitress.tex, x, y, 8, 8);

                if (infoPan != null)
                {
                    Misc.draw(infoPan, x, y, 0, 156);
                }

                foreach (var b in buttonList) { b.draw(); }
                drawText();
                foreach (var hoverImage in hoverImages)
                {
                    hoverImage.draw();
                }
            }
        }

        public void drawText()
        {
            Misc.shadow(App.uiFont14, "Tavern", new Vector2((x + 271), (y + 22)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont14, waitress.name + ":", new Vector2((x + 135), (y + 42)), Color.Yellow, false, false);
            Misc.shadow(App.uiFont14, message, new Vector2((x + 135), (y + 72)), Color.White, false, false);
            Misc.shadow(App.uiFont14, "Information", new Vector2((x + 391), (y + 182)), Color.White, true, true);
            Misc.shadow(App.uiFont12, "Shipments", new Vector2((x + 391), (y + 233)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont12, "Shipyards", new Vector2((x + 391), (y + 273)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont12, "Targets", new Vector2((x + 391), (y + 313)), Color.Gray, true, true);
            Misc.shadow(App.uiFont12, "Nations", new Vector2((x + 391), (y + 353)), Color.Gray, true, true);
            Misc.shadow(App.uiFont12, "Rumors", new Vector2((x + 391), (y + 393)), Color.Yellow, true, true);

            // Only one information view is drawn, chosen by the displayType the last successful
            // information button set; none draws nothing here.
            if (displayType == INFOTYPE.shipment)
            {
                drawShipmentInfo();
            }
            else if (displayType == INFOTYPE.shipyard)
            {
                drawShipyardInfo();
            }
            else if (displayType == INFOTYPE.rumor)
            {
                Misc.shadow(App.uiFont14, rumor, new Vector2((x + 17), (y + 166)), Color.White, false, false);
            }

            Misc.shadow(App.uiFont12, "Tip", new Vector2((x + 394), (y + 457)), Color.Yellow, true, true);

            // The tip cost shown here is recomputed every frame from the current gold and slider.
            int amount = getSelectedAmount();
            Misc.shadow(App.uiFont12, "" + amount, new Vector2((x + 284), (y + 458)), Color.Yellow, true, true);
        }

        /// <summary>
        /// Draws one row per entry, each 38 pixels below the last: the third row (i = 2) has its
        /// icon at y + 278 and its text at y + 291. The age shows days if any, else hours, else
        /// minutes. A row with no days, hours or minutes shows "0 minutes ago". The singular word
        /// is used only for exactly 1.
        /// </summary>
        public void drawShipmentInfo()
        {
            Misc.shadow(App.uiFont11, "-", new Vector2((x + 21), (y + 176)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont11, "Location", new Vector2((x + 87), (y + 176)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont11, "Action", new Vector2((x + 160), (y + 176)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont11, "Shipment Arrived", new Vector2((x + 253), (y + 176)), Color.Yellow, true, true);

            int i = 0;
            foreach (ShipmentInfo shipment in shipmentInfoList)
            {
                Texture2D goodTex = Goods.textures[shipment.type];
                Misc.drawTex(goodTex, new Vector2((x + 10), (y + 202 + i * 38)), Color.White, false, false);

                Color portColor = Port.getColor(shipment.port);
                string portName = shipment.port.ToString();
                Misc.shadow(App.uiFont11, portName, new Vector2((x + 87), (y + 215 + i * 38)), portColor, true, true);
                
                // Adds an s to the name of the PORTACTION value.
                string buySell = shipment.buySell + "s";
                Misc.shadow(App.uiFont11, buySell, new Vector2((x + 158), (y + 215 + i * 38)), Color.White, true, true);

                string timeAgo = "";
                if (shipment.daysAgo > 0)
                {
                    timeAgo += shipment.daysAgo;
                    timeAgo += (shipment.daysAgo == 1 ? " day ago " : " days ago ");
                }
                else if (shipment.hoursAgo > 0)
                {
                    timeAgo += shipment.hoursAgo;
                    timeAgo += (shipment.hoursAgo == 1 ? " hour ago " : " hours ago ");
                }
                else if(shipment.minutesAgo > -1)
                {
                    timeAgo += shipment.minutesAgo;
                    timeAgo += (shipment.minutesAgo == 1 ? " minute ago " : " minutes ago ");
                }

                Misc.shadow(App.uiFont11, timeAgo, new Vector2((x + 253), (y + 215 + i * 38)), Color.White, true, true);

                i++;
            }
        }

        /// <summary>
        /// Uses the same row spacing and age rules as drawShipmentInfo, without an icon column.
        /// </summary>
        public void drawShipyardInfo()
        {
            Misc.shadow(App.uiFont11, "Ship Type", new Vector2((x + 50), (y + 176)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont11, "Location", new Vector2((x + 146), (y + 176)), Color.Yellow, true, true);
            Misc.shadow(App.uiFont11, "When Constructed", new Vector2((x + 259), (y + 176)), Color.Yellow, true, true);

            int i = 0;
            foreach (ShipyardInfo shipyard in shipyardInfoList)
            {
                string typeName = "";
                // The two galleon types are split over two lines to fit the column; every other
                // type uses its enum name.
                if (shipyard.type == Ship.TYPE.ManilaGalleon)
                {
                    typeName = "Manila\nGalleon";
                }
                else if (shipyard.type == Ship.TYPE.SpanishGalleon)
                {
                    typeName = "Spanish\nGalleon";
                }
                else
                {
                    typeName = shipyard.type.ToString();
                }
                
                Misc.shadow(App.uiFont11, typeName, new Vector2((x + 50), (y + 215 + i * 38)), Color.White, true, true);

                Color portColor = Port.getColor(shipyard.port);
                string portName = shipyard.port.ToString();
                Misc.shadow(App.uiFont11, portName, new Vector2((x + 146), (y + 215 + i * 38)), portColor, true, true);

                string timeAgo = "";
                if (shipyard.daysAgo > 0)
                {
                    timeAgo += shipyard.daysAgo;
                    timeAgo += (shipyard.daysAgo == 1 ? " day ago " : " days ago ");
                }
                else if (shipyard.hoursAgo > 0)
                {
                    timeAgo += shipyard.hoursAgo;
                    timeAgo += (shipyard.hoursAgo == 1 ? " hour ago " : " hours ago ");
                }
                else if(shipyard.minutesAgo > -1)
                {
                    timeAgo += shipyard.minutesAgo;
                    timeAgo += (shipyard.minutesAgo == 1 ? " minute ago " : " minutes ago ");
                }

                Misc.shadow(App.uiFont11, timeAgo, new Vector2((x + 259), (y + 215 + i * 38)), Color.White, true, true);

                i++;
            }
        }

        /// <summary>
        /// Does nothing when the selected amount is more than the ship's gold. Otherwise it adds
        /// the amount to the Balance row for this user and the port from getNearbyPort, and ON
        /// DUPLICATE KEY UPDATE creates that row if none exists. It then takes the same amount from
        /// the ship's gold on the server, sets the thank-you line and reloads the waitress balance.
        /// </summary>
        public void tip()
        {
            int amount = getSelectedAmount();
            if (App.ship.gold < amount)
            {
                return;
            }

            HTTP.query("INSERT INTO Balance (usrID, prtID, balAmount) VALUES (" + App.ship.id + ", " + (int)App.ship.getNearbyPort() + ", " + amount + ") ON DUPLICATE KEY UPDATE balAmount = balAmount + " + amount);
            HTTP.query("UPDATE Ships SET shpGold=shpGold-" + amount + " WHERE usrID = " + App.ship.id);

            setMessage(amount);
            waitress.setBalance();
        }

        /// <summary>
        /// Bands: under 100, under 250, under 1000, under 3000, and 3000 or more; a tip of 500 gets
        /// "Thank you.".
        /// </summary>
        public void setMessage(int amount)
        {
            if (amount < 100)
            {
                message = "...";
            }
            else if (amount < 250)
            {
                message = "Thanks...";
            }
            else if (amount < 1000)
            {
                message = "Thank you.";
            }
            else if (amount < 3000)
            {
                message = "Thank you for the tip!";
            }
            else
            {
                message = "Oh, my!  Thank you so much.  \nJust let me know if you need \ninformation about anything.";
            }
        }

        /// <summary>
        /// Caps the tip at 5000 and at the ship's gold, scales it by the slider and truncates. With
        /// 8000 gold and the slider at half, the amount is 2500; with 1200 gold it is 600.
        /// </summary>
        public int getSelectedAmount()
        {
            int maxAmount = Math.Min(App.ship.gold, 5000);
            return (int)(maxAmount * slider.percent());
        }

        /// <summary>
        /// Returns false with a refusal message when the balance is below cost. Otherwise the cost
        /// is subtracted only while the balance is under balanceThreshold. A balance of 300 paying
        /// 250 drops to 50, while a balance of 12000 stays untouched, so the information is free.
        /// </summary>
        public bool checkBalance(int cost)
        {
            if (waitress.balance < cost)
            {
                message = "I think I need a bigger tip if\nyou want to know about that.";
                return false;
            }
            else
            {
                if (waitress.balance < balanceThreshold)
                {
                    waitress.decreaseBalance(cost);
                }

                return true;
            }
        }

        public void shipmentInfo()
        {
            if (!checkBalance(250))
            {
                return;
            }

            // Fetches at most six arrivals, newest first, each with the time since it arrived.
            var result = HTTP.query("SELECT prtID, gdsBuySell, gdsType, TIMEDIFF(NOW(), gdsArrivalTime) as diff FROM Goods ORDER BY gdsArrivalTime DESC LIMIT 6;");

            // Each successful call replaces the list rather than appending to it.
            shipmentInfoList.Clear();

            Port.NAME port;
            Market.PORTACTION buySell;
            Goods.TYPE type;
            string diff;
            string[] time;

            int days; int hours; int minutes;

            foreach (Hashtable row in result.rows)
            {
                port = (Port.NAME)Misc.toInt(row["prtID"]);
                buySell = (Market.PORTACTION)Misc.toInt(row["gdsBuySell"]);
                type = (Goods.TYPE)Misc.toInt(row["gdsType"]);
                diff = row["diff"].ToString();
                // If the age text has no '.', its first two ':' fields are hours and minutes, so
                // "03:25:10" gives 3 hours 25 minutes. Otherwise the part before the first '.' is
                // days and the part after gives hours and minutes, so "2.05:10:00" gives 2 days 5
                // hours 10 minutes. Seconds are dropped.
                time = diff.Split('.');

                days = 0;
                hours = 0;
                minutes = 0;

                if (time.Length < 2)
                {
                    time = diff.Split(':');

                    hours = Misc.toInt(time[0]);
                    minutes = Misc.toInt(time[1]);
                }
                else
                {
                    days = Misc.toInt(time[0]);

                    time = time[1].Split(':');

                    hours = Misc.toInt(time[0]);
                    minutes = Misc.toInt(time[1]);
                }

                shipmentInfoList.Add(new ShipmentInfo(port, buySell, type, days, hours, minutes));
            }

            infoPan = shipmentInfoPan;
            displayType = INFOTYPE.shipment;
            message = wrap("These are the shipments that recently arrived, from what I've heard.  I hope this helps.");
        }

        public void shipyardInfo()
        {
            if (!checkBalance(250))
            {
                return;
            }

            // Works like shipmentInfo, but reads at most six of the newest ships for sale and
            // parses their ages the same way.
            var result = HTTP.query("SELECT prtID, s4sType, TIMEDIFF(NOW(), s4sArrivalTime) as diff FROM ShipsForSale ORDER BY s4sArrivalTime DESC LIMIT 6;");

            shipyardInfoList.Clear();

            Port.NAME port;
            Ship.TYPE type;
            string diff;
            string[] time;

            int days; int hours; int minutes;

            foreach (Hashtable row in result.rows)
            {
                port = (Port.NAME)Misc.toInt(row["prtID"]);
                type = (Ship.TYPE)Misc.toInt(row["s4sType"]);
                diff = row["diff"].ToString();
                time = diff.Split('.');

                days = 0;
                hours = 0;
                minutes = 0;

                if (time.Length < 2)
                {
                    time = diff.Split(':');

                    hours = Misc.toInt(time[0]);
                    minutes = Misc.toInt(time[1]);
                }
                else
                {
                    days = Misc.toInt(time[0]);

                    time = time[1].Split(':');

                    hours = Misc.toInt(time[0]);
                    minutes = Misc.toInt(time[1]);
                }

                shipyardInfoList.Add(new ShipyardInfo(port, type, days, hours, minutes));
            }

            infoPan = shipyardInfoPan;
            displayType = INFOTYPE.shipyard;
            message = wrap("I've heard these ships were recently constructed.  Are you in the market for a new ship?");
        }

        /// <summary>
        /// Called from the constructor, so each Tavern builds its own seven-entry list; indices in
        /// recentlyHeardRumors refer to positions in this list.
        /// </summary>
        public void setRumors()
        {
            rumorList.Add("Those who are close to the king often get to give him counsel on what nations are deserving of war or an alliance.  However, I've heard that these people often give advice that will increase their trading profits!  Scoundrels...");
            rumorList.Add("Certain ports are able to sell or purchase a special type of trading good, but only after enough investments have been made.  Some small, remote port might actually turn out to be of great value if a nation's sailors work together to build it up.");
            rumorList.Add("Don't think that your money is wasted by investing in a port.  Word might get to the king if you work hard to expand your nation's sphere of influence. I've heard some sailors receive special privileges for their efforts.  You might even get an audience with the king!");
            rumorList.Add("The Spanish and Manila galleons are some of the biggest ships around and can only be built at capital cities. They can be hard to find, so if you're looking for one, you should ask around at taverns for information on shipyards.");
            rumorList.Add("Investing in ports is expensive, so you should probably seek help from your fellow countrymen. Ports won't even declare an ally until at least 10,000 gold has been invested.  But if the port is allied with your nation, you'll get cheaper supplies and trading goods!");
            rumorList.Add("Want to know a trick for telling if a ship can handle long voyages?  Divide the supply holds by the numer of crew.  Anything above 20 is perfect for long trips. Anything less than 15 is better suited for short distances.");
            rumorList.Add("Most waitresses won't give out information unless you've tipped them well.  But if you're really generous, you might be able to start getting all your information for free!  Imagine that...");
        }

        public void rumorInfo()
        {
            if (!checkBalance(250))
            {
                return;
            }

            displayType = INFOTYPE.rumor;
            rumor = "";
            // Clearing infoPan lets the rumor text use the information area with no table drawn
            // under it.
            infoPan = null;

            Random r = new Random();

            int i = 0;

            // Tries up to 20 random indices to find a rumor not yet heard. NextDouble is below 1,
            // so the index runs from 0 to Count - 1: 0.99 times 7 gives 6. If all 20 picks were
            // already heard, the last pick is shown anyway, and once all seven have been heard
            // this happens on every call.
            for (int j = 0; j < 20; j++)
            {
                i = (int)(r.NextDouble() * rumorList.Count);

                if (!recentlyHeardRumors.Contains(i))
                {
                    break;
                }
            }

            // Records the shown rumor once only, so the list never holds duplicates.
            if (!recentlyHeardRumors.Contains(i))
            {
                recentlyHeardRumors.Add(i);
            }

            message = "Maybe this will interest you...";
            rumor = wrap(rumorList[i]);
        }

        /// <summary>
        /// No-op handler bound to the Targets and Nations buttons.
        /// </summary>
        public void nothing()
        {
        }

        /// <summary>
        /// Scales the balance to a width that reaches 285 pixels at 10000, clamped to 0..285; a
        /// balance of 5000 gives 142.
        /// </summary>
        public int getFavorWidth()
        {
            float width = (waitress.balance / 10000f) * 285;
            width = Math.Min(width, 285);
            width = Math.Max(width, 0);

            return (int)width;
        }
    }

    /// <summary>
    /// One parsed row from shipmentInfo for drawShipmentInfo; the three age fields come from the
    /// time text parsed there.
    /// </summary>
    public class ShipmentInfo
    {
        public Port.NAME port;
        public Market.PORTACTION buySell;
        public Goods.TYPE type;
        public int daysAgo;
        public int hoursAgo;
        public int minutesAgo;

        public ShipmentInfo(Port.NAME port, Market.PORTACTION buySell, Goods.TYPE type, int daysAgo, int hoursAgo, int minutesAgo)
        {
            this.port = port;
            this.buySell = buySell;
            this.type = type;
            this.daysAgo = daysAgo;
            this.hoursAgo = hoursAgo;
            this.minutesAgo = minutesAgo;
        }
    }

    /// <summary>
    /// One parsed row from shipyardInfo for drawShipyardInfo, with ages parsed the same way.
    /// </summary>
    public class ShipyardInfo
    {
        public Port.NAME port;
        public Ship.TYPE type;
        public int daysAgo;
        public int hoursAgo;
        public int minutesAgo;

        public ShipyardInfo(Port.NAME port, Ship.TYPE type, int daysAgo, int hoursAgo, int minutesAgo)
        {
            this.port = port;
            this.type = type;
            this.daysAgo = daysAgo;
            this.hoursAgo = hoursAgo;
            this.minutesAgo = minutesAgo;
        }
    }
}

/*
 * A port store screen where the player buys supply barrels with gold or, when poor, begs for a
 * free refill. loadContent builds the buy, close and beg buttons plus a slider. update copies the
 * slider position into the static sliderX so it is restored the next time the store opens, and it
 * disables Buy while the slider is dragged. The amount shown and bought is the slider's fraction
 * of the most the player can both afford and store, priced by getSuppliesCost. Purchases and
 * begging write straight to the Ships, Users and Log tables through HTTP.query, and purchases run
 * through Threaded.call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections;


namespace MerchantSeas {
    public class Supplies : Store {

        public Button buyButton;
        /// <summary>
        /// Base barrel price in gold; getSuppliesCost takes 2 off it at an allied port.
        /// </summary>
        public static int cost = 5;

        public Supplies(int portID) : base(282, 150){
             
            var barrelCost = getSuppliesCost();
            message = wrap("How many supplies do you want to purchase?  They are " + barrelCost + " gold a barrel.");
        }

        /// <summary>
        /// Kept static so the slider position survives across store instances; 0 is treated as
        /// never set.
        /// </summary>
        public static float sliderX;

        /**
         * Load Content into the store
         */
       public override void loadContent() {
            tex = Misc.loadTex("Images/stores/supplies");

            buyButton = Element.addToList(x, y, 255, 179, Element.TYPE.btn80, 1.0f, buySelectedSupplies, buttonList, "hover", "cash");
            Element.addToList(x, y, 425, 5, Element.TYPE.btnX, 1.0f, Port.leaveStore, buttonList);

            Button btn = Element.addToList(x, y, 355, 179, Element.TYPE.btn80, 1.0f, begSupplies, buttonList);
            btn.tooltip = "Beg for supplies from the locals if you're stranded.";
            btn.tooltipX = x + 400;
            btn.tooltipY = y + 175;


            slider = Element.addToList(x, y, 20, 182, 20, 120, buttonList);

            // Restores the last slider position, overriding the one addToList just gave it.
            if (sliderX != 0) {
                slider.position.X = sliderX;
            }

        } 


        public override void update() {
            sliderX = slider.position.X;

            if (slider.selected) {
                // While the slider is being dragged the buy button can't fire, so a purchase only
                // uses a settled amount.
                buyButton.disabled = true;
            } else {
                buyButton.disabled = false;
            }

            
        }


        /**
         * Draw The store in current state
         */ 
       public override void draw() {
            // Skips drawing once another store has become current.
            if (!(Port.currentStore is Supplies)) {
                return;
            }
            
            Misc.draw(tex, x, y);

            Ship player = App.ship;
            Texture2D merchant=Port.getPortrait(player.port,NPC.TYPE.supply);
            
            Misc.draw(merchant, x,y,8,8);

            foreach (Element b in buttonList) {
                b.draw();
            }            

            drawText();
        }

       public void drawText() {
            Misc.shadow(App.uiFont14, "Supplies Store", new Vector2(x + 271, y + 22), Color.Yellow, true, true);
            
            Misc.shadow(App.uiFont14, message, new Vector2(x + 136, y + 48), Color.White, false, false);
            
            Int32 sel = getSelectedAmount();
            // This local shadows the static cost field and holds the total price of the selected
            // amount.
            Int32 cost = sel * getSuppliesCost();
            Misc.shadow(App.uiFont12, sel+"", new Vector2(x + 161, y + 194), Color.White, true, true);
            Misc.shadow(App.uiFont12, "(" + cost + ")", new Vector2(x + 209, y + 194), Color.Yellow, true, true);

            Misc.shadow(App.uiFont12, "Buy", new Vector2(x + 295, y + 194), Color.Yellow, true, true);

            Misc.shadow(App.uiFont12, "Beg", new Vector2(x + 395, y + 194), Color.Red, true, true);
        }


        public void buySelectedSupplies() {
            buySuppliesWrapper(getSelectedAmount());
        }

        public int getSelectedAmount() {
            // Example: 23 gold at 5 a barrel affords 4, and with 10 open holds the maximum is 4; a
            // slider at 60% gives 2.4, truncated to 2.
            return (Int32)(getMaxCanBuy() * slider.percent());
        }

        public int getMaxCanBuy() {
            Ship player = App.ship;

            Int32 goldAmount = player.gold / getSuppliesCost();
            return MathHelper.Min(goldAmount, player.getSuppliesOpen());
        }

        public void buySuppliesWrapper(Int32 amount) {
            // Runs the purchase through Threaded.call; the amount is boxed here and turned back
            // into an int in buySupplies.
            Threaded.call(buySupplies, amount);
        }


        public void buySupplies(Object amountObject) {
            Int32 amount = Misc.toInt(amountObject);


            Ship player = App.ship;

            //We don't have room for supplies
            if (player.getSuppliesOpen() < amount || amount == 0) {
                return;
            }
             
            int cost = getSuppliesCost();
            int totalCost = cost * amount;

            // LEAST caps supplies at the ship's hold size on the server side; the gold is taken in
            // a second, separate query.
            HTTP.query("UPDATE Ships JOIN Users USING (usrID) SET shpSupplies = LEAST(shpSupplies + " + amount + ", shpSupplyHolds) WHERE usrID=" + player.id);
            HTTP.query("UPDATE Ships JOIN Users USING (usrID) SET shpGold = shpGold - " + (totalCost) + " WHERE usrID=" + player.id);
            message = wrap(getRandomMessage());

        }

        /**
         * Returns the cost of a barrel of supplies.  This is cost unless a colony exists at the location. 
         */
        public Int32 getSuppliesCost() {
            Ship player = App.ship;
            Port.NAME current = player.port;
            Int32 subtractGold = 0;
            //If we have a colony here, go ahead and do 2 gold off each unit bought
            if (Port.allies[current] == player.nation){
                subtractGold = 2;
            }

            return (cost - subtractGold);
        }

        public Boolean beggedRecently() {
            // Counts this player's Beg log entries from the last 15 minutes; any row with a count
            // of 1 or more gives true.
            Result result = HTTP.query("SELECT COUNT(*) as num FROM Log WHERE logActionType=" + (Int32)Log.TYPE.Beg + " AND usrID=" + App.ship.id + " AND logTime > NOW() - INTERVAL 15 MINUTE;");
            foreach (Hashtable h in result.rows) {
                if (Misc.toInt(h["num"]) >= 1) {
                    return true;
                }
            }
            return false;
        }

        public void begSupplies() {
            Ship player = App.ship;
            // Begging is refused at 1000 gold or more, and at most once per 15 minutes as recorded
            // in the Log table.
            if (player.gold >= 1000) {
                message = wrap("You don't look that poor to me. Why are you begging?");
                return;
            }

            if (beggedRecently()) {
                message = wrap("Weren't you just begging for supplies and gold a little while ago?  Get lost!");
                return;
            }

            // Grants 1000 gold and fills supplies to the hold size.
            HTTP.query("UPDATE Ships SET shpGold=shpGold+1000, shpSupplies=shpSupplyHolds WHERE usrID=" + player.id);
            // This log row is what beggedRecently counts, so it must be written for the 15 minute
            // limit to apply.
            HTTP.query("INSERT INTO Log (usrID, logActionType, logText) VALUES(" + player.id + ", " + ((Int32) Log.TYPE.Beg) + ", 'You beg for gold and supplies from the local townspeople.');");  
            message = wrap("I guess I can spare some gold and a few supplies.  Make good use of them!");

        }

        private string getRandomMessage() {
            Random random = new Random();

            double val = random.NextDouble();

            string s = "";
            // The thresholds split the roll into roughly 30%, 30% and 40% for the three lines.
            if (val < .3) {
                s = "You can never have too many supplies, right?";
            } else if (val < .6) {
                s = "All right, we'll get those supplies loaded right away.  Anything else?";
            } else {
                s = "Stocking up for a long trip?  Nothing's worse than being stranded without food or water.";
            }

            return s;
        }

    }
}

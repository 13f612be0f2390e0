/*
 * Runs the port investor screen, where a slider picks a share of the ship's gold to give to the
 * port, and shows the three nations that have invested most there. The slider position is kept in
 * a static field, so it carries over from one Invest instance to the next. Clicking the invest
 * button sends three HTTP queries: a log entry, a deduction from the ship's gold and an increase
 * to the nation's investment at this port. Port data is then reloaded and the investor's reply is
 * set by how much was given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
    public class Invest : Store {
        /// <summary>
        /// Written every frame by update and read back by loadContent; a stored value of 0 counts
        /// as unset and leaves the slider at its default position.
        /// </summary>
        public static float sliderX;

        public int minInvestment = 10000;


        /// <summary>
        /// Reloads port data before the first draw, so drawText has current rank and amount tables
        /// to read.
        /// </summary>
        public Invest(int portID) : base(282, 100) {
            Port.getPortData();
            message = wrap("We welcome all investments! Let me show you the various investments that have been made at this port so far.");
        }

        public override void loadContent() {
            tex = Misc.loadTex("Images/stores/invest");

            // Clicking this button calls investSelected, which invests the amount currently shown
            // under the slider.
            Element.addToList(x, y, 354, 343, Element.TYPE.btn80, 1, investSelected, buttonList, "hover", "cash");
            Element.addToList(x, y, 425, 5, Element.TYPE.btnX, 1, Port.leaveStore, buttonList);
            // The slider's percent() is the fraction that getSelectedAmount applies to the ship's
            // gold.
            slider = Element.addToList(x, y, 20, 346, 20f, 220f, buttonList);
            // Restores the position saved by update, so reopening the investor keeps the last
            // chosen share.
            if (sliderX != 0) slider.position.X = sliderX;
        }

        public override void update() {
            // Copied every frame so the static value always holds the latest position when the
            // store is rebuilt.
            sliderX = slider.position.X;
        }

        public override void draw() {
            // Stops drawing once Port.currentStore no longer holds an Invest, for example after
            // the close button has called Port.leaveStore.
            if (!(Port.currentStore is Invest)) {
                return;
            }
            Ship ship = App.ship;

            Misc.draw(tex, x, y);
            
            // Portrait
            Texture2D portrait = Port.getPortrait(ship.port, NPC.TYPE.investor);
            Misc.draw(portrait, x, y, 8, 8);

            foreach (Element element in buttonList) {
                element.draw();
            }
            drawText();

            // Hover images are drawn last so their tooltips sit above the text and buttons.
            foreach (HoverImage hImg in hoverImages) {
                hImg.draw();
            }
        }

        public void drawText() {
            // Store contents
            Port.NAME port = App.ship.port;
            Misc.shadow(App.uiFont14, "Investor", new Vector2(x + 271, y + 22), Color.Yellow, true, true);
            Misc.shadow(App.uiFont14, message, new Vector2(x + 133, y + 46), Color.White, false, false);

            Misc.shadow(App.uiFont12, getSelectedAmount() + "", new Vector2(x + 284, y + 358), Color.Yellow, true, true); // selected amount
            Misc.shadow(App.uiFont12, "Invest", new Vector2(x + 394, y + 358), Color.Yellow, true, true);

            // Show top 3 investors
            Misc.shadow(App.uiFont14, "1", new Vector2(x + 46, y + 198), Color.White, true, true);
            Misc.shadow(App.uiFont14, "2", new Vector2(x + 46, y + 238), Color.White, true, true);
            Misc.shadow(App.uiFont14, "3", new Vector2(x + 46, y + 278), Color.White, true, true);
            // Rank i is drawn at row y + 160 + i * 40, which gives 200, 240 and 280 and lines up
            // with the "1", "2" and "3" labels just above.
            for (int i = 1; i <= 3; i++) {
                Nation.NAME nation = getInvestmentRank(i);
                PortAndNation portAndNation = new PortAndNation(port, nation);
                Misc.shadow(App.uiFont14, nation.ToString(), new Vector2(x + 142, y + 160 + i * 40), Color.White, true, true);
                int amount = Port.investments[portAndNation];
                // Splits the total in the same way as the HUD: 123456 becomes 12 gold bars and
                // 3456 coins.
                int gold = amount / 10000;
                int coins = amount % 10000;
                Misc.shadow(App.uiFont14, gold.ToString(), new Vector2(x + 278, y + 160 + i * 40), Color.Yellow, true, true);
                Misc.shadow(App.uiFont14, coins.ToString(), new Vector2(x + 390, y + 160 + i * 40), Color.Yellow, true, true);
            }

            
        }

        public static Nation.NAME getInvestmentRank(int num) { // number 1 - 3
            // The table is indexed by port number and rank, and num is used as given, so ranks 1
            // to 3 read columns 1 to 3.
            return Port.investmentRanks[(int)App.ship.port, num];
        }

        public int getSelectedAmount() {
            // The cast truncates, so with 25000 gold and a slider at 0.5 the result is 12500, and
            // at 0.33 it is 8250.
            return (int)(getMaxCanInvest() * slider.percent());
        }

        public int getMaxCanInvest() {
            return App.ship.gold;
        }
        
        public void investSelected() {
            invest(getSelectedAmount());
        }

        public void invest(int amount) {
            // Zero sends no queries and leaves the message unchanged.
            if (amount == 0) return;
            Ship ship = App.ship;
            // Checks against the locally held gold, before any query is sent.
            if (ship.gold < amount) {
                return; // don't have enough gold
            }
            // Log
            HTTP.query("INSERT INTO Log (usrID, logActionType, logAmount, logPort, logText) VALUES(" + ship.id + ", " + (int)ChatLog.ACTIONTYPE.invest + ", " + amount + ", " + (int)ship.port + ", 'You have made an investment in the port.');");
            // Subtract gold in database
            HTTP.query("UPDATE Ships SET shpGold = shpGold - " + amount + " WHERE usrID=" + ship.id + ";");
            // Update port investment in database
            HTTP.query("UPDATE Investments SET invAmount = invAmount + " + amount + " WHERE prtID=" + (int)ship.port + " AND couID=" + (int)ship.nation + ";");
            // Update investment stuff
            Port.getPortData();
            message = wrap(getMessage(amount));
        }

        /// <summary>
        /// 499 gives the curt reply, 500 to 4999 the plain thanks, and 5000 or more the reply that
        /// names the nation.
        /// </summary>
        public string getMessage(int amount) {
            string message = "";
            if (amount < 500) {
                message = "Hmph.  Not much of an investment.";
            } else if (amount < 5000) {
                message = "Thank you for your investment.  We will make good use of it.";
            } else {
                message = "Thank you!  We will not forget the kindness your nation has shown us.";
            }
            return message;
        }
    }
}

/*
 * Draws the game's main HUD and handles its port buttons: cargo, supplies, crew, gold, level and
 * turns, a low-supplies warning, the anchor and port buttons, and the name and status of the
 * current or nearby port. loadContent has to run before update or draw, because both use the
 * static button and hover-image fields it fills. Every frame, update enables or disables buttons
 * by whether the ship is docked, near a port or at sea. draw then paints the base image, cargo
 * icons, overlays for disabled buttons, all elements and the port title, and finishes with
 * drawText. The store-entry methods hide menus, set Port.inStore and replace Port.currentStore
 * with a new store for the nearby port. Most buttons reach them through wrappers that pass them to
 * Threaded.call.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
    public class UI {
        /// <summary>
        /// Holds every HUD element, and draw calls draw on each one.
        /// </summary>
        public static List<Element> buttonList = new List<Element>();

        public static Texture2D ui;
        public static Texture2D blackLayer;

        public static Texture2D titleTex;
        public static Button changeStatusButton;
        public static Button enterPortButton;
        public static Button leavePortButton;
        public static Button enterSuppliesButton;
        public static Button enterTradeStoreButton;
        public static Button enterShipyardButton;
        public static Button enterInvestorButton;
        public static Button enterTavernButton;
        public static Button enterCastleButton;

        public static List<HoverImage> hoverImages = new List<HoverImage>();
        public static HoverImage levelImg;

        public static void loadContent() {
            ui = Misc.loadTex("Images/UI/ui7");
            blackLayer = Misc.loadTex("Images/UI/black_layer3");
            titleTex = Misc.loadTex("Images/UI/title_pan2");

            changeStatusButton = Element.addToList(0, 0, 877, 669, Element.TYPE.btn133, 1f, Ship.changeStatus, buttonList);
            // The enter and leave port buttons share one position, and update never enables both
            // at once.
            enterPortButton = Element.addToList(0, 0, 877, 718, Element.TYPE.btn133, 1f, Port.enterPortWrapper, buttonList);
            leavePortButton = Element.addToList(0, 0, 877, 718, Element.TYPE.btn133, 1f, Port.leavePortWrapper, buttonList);
            enterSuppliesButton = Element.addToList(0, 0, 724, 675, Element.TYPE.supplies, 1f, enterSuppliesStore, buttonList);
            enterTradeStoreButton = Element.addToList(0, 0, 771, 675, Element.TYPE.market, 1f, enterMarketWrapper, buttonList);
            enterShipyardButton = Element.addToList(0, 0, 817, 675, Element.TYPE.shipyard, 1f, enterShipyardWrapper, buttonList);
            enterInvestorButton = Element.addToList(0, 0, 724, 717, Element.TYPE.investor, 1f, enterInvestorWrapper, buttonList);
            enterTavernButton = Element.addToList(0, 0, 771, 717, Element.TYPE.pub, 1f, enterTavernWrapper, buttonList);
            enterCastleButton = Element.addToList(0, 0, 817, 717, Element.TYPE.castle, 1f, enterCastleWrapper, buttonList);
            Texture2D dumpCargoUp = Misc.loadTex("Images/UI/dump_cargo_blank");
            Texture2D dumpCargoHvr = Misc.loadTex("Images/UI/dump_cargo");
            Texture2D dumpCargoClk = Misc.loadTex("Images/UI/dump_cargo");
            // One blank 125 by 30 texture is shared by the stat tooltips below and fixes the size
            // of each hover area.
            Texture2D hoverTex = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 125, 30);
            Element.addToList(0, 0, 136, 662, dumpCargoUp, dumpCargoHvr, dumpCargoClk, 1f, DumpCargo.displayDumpCargoMenu, buttonList);
            hoverImages.Add(new HoverImage(hoverTex, new Vector2(8, 663), "Number of cargo holds in use"));
            hoverImages.Add(new HoverImage(hoverTex, new Vector2(8, 696), "Supplies available to feed your crew"));
            // Describes the same rate that drawText uses: crew divided by 5 gives barrels per
            // move.
            hoverImages.Add(new HoverImage(hoverTex, new Vector2(8, 731), "Number of crew.  Every 5 crew consumes 1 barrel of supplies per movement."));
            // Matches the split in drawText, where gold is shown as gold / 10000 and coins as gold
            // % 10000.
            hoverImages.Add(new HoverImage(hoverTex, new Vector2(137, 696), "1 Gold bar = 10,000 coins"));
            // Kept in a field because drawText rewrites its tooltip every frame with the
            // experience still needed.
            levelImg = new HoverImage(hoverTex, new Vector2(136, 730), "Experience / Next level");
            hoverImages.Add(levelImg);
            
            Texture2D chatTex = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 400, 27);
            hoverImages.Add(new HoverImage(chatTex, new Vector2(273, 734), "Press \"Enter\" to open the Chat Prompt"));

            // Button tooltips
            Texture2D tooltipTex = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 32, 32);
            hoverImages.Add(new HoverImage(tooltipTex, new Vector2(720, 674), "Enter the supplies store"));
            hoverImages.Add(new HoverImage(tooltipTex, new Vector2(765, 674), "Enter the market"));
            hoverImages.Add(new HoverImage(tooltipTex, new Vector2(816, 674), "Enter the shipyard"));
            hoverImages.Add(new HoverImage(tooltipTex, new Vector2(720, 718), "Make an investment in the port"));
            hoverImages.Add(new HoverImage(tooltipTex, new Vector2(765, 718), "Enter the tavern"));
            hoverImages.Add(new HoverImage(tooltipTex, new Vector2(820, 718), "Enter the castle"));
            Texture2D turnImgTex = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 106, 40);
            // The turn counter sits at the top right, so its tooltip position is set by hand to
            // (700, 80) to keep it on screen.
            HoverImage turnImg = new HoverImage(turnImgTex, new Vector2(918, 0), "The number of turns left to move your ship with.\nTurns regenerate over time.");
            turnImg.tooltipX = 700;
            turnImg.tooltipY = 80;
            hoverImages.Add(turnImg);
        }

        public static void update() {
            // Enter and leave port share one spot: a click held until the port changes must not press the other.
            enterPortButton.lastClicked = leavePortButton.lastClicked = System.Math.Max(enterPortButton.lastClicked, leavePortButton.lastClicked);
            if (App.ship.port != Port.NAME.None) {
                changeStatusButton.disabled = true;
                leavePortButton.disabled = false;
                enterPortButton.disabled = true;
                enterSuppliesButton.disabled = false;
                enterTradeStoreButton.disabled = false;
                enterShipyardButton.disabled = false;
                // The tavern opens only at ports that have a waitress.
                enterTavernButton.disabled = (Port.waitress[App.ship.port] == Waitress.NAME.none);
                // Investor and castle are exclusive: a Neutral capital port enables only the
                // investor, and any other enables only the castle.
                enterInvestorButton.disabled = !(Port.capitals[App.ship.port] == Nation.NAME.Neutral);
                enterCastleButton.disabled = Port.capitals[App.ship.port] == Nation.NAME.Neutral;
            } else {
                changeStatusButton.disabled = false;
                leavePortButton.disabled = true;
                enterSuppliesButton.disabled = true;
                enterTradeStoreButton.disabled = true;
                enterShipyardButton.disabled = true;
                enterInvestorButton.disabled = true;
                enterTavernButton.disabled = true;
                enterCastleButton.disabled = true;
                // At sea, the enter-port button is enabled only when a port is within reach.
                enterPortButton.disabled = (App.ship.getNearbyPort() == Port.NAME.None);
            }
        }

        public static void draw() {
            Misc.draw(ui, 0, 0);

            // Goods.textures is indexed by cargo type, and an icon is drawn only when the texture
            // exists and that hold has cargo.
            Texture2D cargoTex = Goods.textures[App.ship.cargo1Type];
            Texture2D cargo2Tex = Goods.textures[App.ship.cargo2Type];
            if (cargoTex != null && App.ship.cargo1 > 0) {
                Misc.draw(cargoTex, 139, 665); // (139, 665 - to 155, 681)
            }
            if (cargo2Tex != null && App.ship.cargo2 > 0) {
                Misc.draw(cargo2Tex, 200, 665);
            }
            // Draw disabled button states
            if (enterSuppliesButton.disabled) {
                Misc.draw(Tex.btnSuppliesDisabled, enterSuppliesButton.position.X, enterSuppliesButton.position.Y);
            }
            if (enterTradeStoreButton.disabled) {
                Misc.draw(Tex.btnMarketDisabled, enterTradeStoreButton.position.X, enterTradeStoreButton.position.Y);
            }
            if (enterShipyardButton.disabled) {
                Misc.draw(Tex.btnShipyardDisabled, enterShipyardButton.position.X, enterShipyardButton.position.Y);
            }
            if (enterInvestorButton.disabled) {
                Misc.draw(Tex.btnInvestorDisabled, enterInvestorButton.position.X, enterInvestorButton.position.Y);
            }
            if (enterTavernButton.disabled) {
                Misc.draw(Tex.btnTavernDisabled, enterTavernButton.position.X, enterTavernButton.position.Y);
            }
            if (enterCastleButton.disabled) {
                Misc.draw(Tex.btnCastleDisabled, enterCastleButton.position.X, enterCastleButton.position.Y);
            }
            foreach (Element element in buttonList) {
                element.draw();
            }

            // The title panel uses the same test as the port name block at the end of drawText, so
            // the panel and its text show together.
            if (App.ship.getNearbyPort() != Port.NAME.None || App.ship.port != Port.NAME.None) {
                Misc.drawTex(titleTex, new Vector2(512, 0), Color.White, true, false);
            }
            drawText();
        }

        public static void drawHoverImages() {
            foreach (HoverImage hImg in hoverImages) {
                hImg.draw();
            }
        }

        public static void drawText() {
            // Draw turns left
            int turns = App.ship.turns;
            string txt = "Turns: " + turns;
            Misc.shadow(App.uiFont12, txt, new Vector2(971, 20), Color.Yellow, true);

            // Draw cargo amount - in use / total
            int cargoInUse = App.ship.cargo1 + App.ship.cargo2;
            int cargoMax = App.ship.cargoHolds;
            txt = cargoInUse + "/" + cargoMax;
            Misc.shadow(App.uiFont12, txt, new Vector2(82, 679), Color.White, true);

            // Supplies amount
            int suppliesInUse = App.ship.supplies;
            int supMax = App.ship.supplyHolds;
            txt = suppliesInUse + "/" + supMax;
            Misc.shadow(App.uiFont12, txt, new Vector2(82, 712), Color.White, true);

            // Crew amount
            int roster = App.ship.crew;
            txt = roster + "/" + roster;
            Misc.shadow(App.uiFont12, txt, new Vector2(82, 747), Color.White, true);

            int cargo = App.ship.cargo1;
            if (cargo > 0) {
                Misc.shadow(App.uiFont12, cargo.ToString(), new Vector2(181, 679), Color.White, true);
            }
            int cargo2 = App.ship.cargo2;
            if (cargo2 > 0) {
                Misc.shadow(App.uiFont12, cargo2.ToString(), new Vector2(242, 679), Color.White, true);
            }
            // For example, 123456 gold shows as 12 bars and 3456 coins.
            int gold = App.ship.gold / 10000; // Gold
            Misc.shadow(App.uiFont12, gold.ToString(), new Vector2(174, 712), Color.Yellow, true);

            int coins = App.ship.gold % 10000; // Coins
            Misc.shadow(App.uiFont12, coins.ToString(), new Vector2(235, 712), Color.Yellow, true);

            
            // Draw experience and level
            int exp = App.ship.experience;
            // Ship.levels holds experience thresholds, so the next entry gives the target: with a
            // threshold of 1000 and 750 experience, the tooltip reads 250.
            int nextLevel = Ship.levels[App.ship.getLevel() + 1];
            int expToNextLevel = nextLevel - exp;
            levelImg.tooltip = expToNextLevel + " more experience to next level";

            int level = App.ship.getLevel();
            txt = "Level " + level;
            Misc.shadow(App.uiFont12, txt, new Vector2(208, 745), Color.White, true);

            // Integer division: 12 crew use 2 barrels per move, and 3 crew give 0, which is raised
            // to 1.
            int totalSupplyUsage = App.ship.crew / 5 > 0 ? App.ship.crew / 5 : 1; // 1 supply is used for every 5 crew, minimum 1 supply is used.
            // With 20 supplies and 12 crew, 20 / 2 = 10 moves, which is at or below 15 and
            // triggers the warning at sea.
            int movesTillEmpty = App.ship.supplies / totalSupplyUsage;
            if (App.ship.port == Port.NAME.None) {
                if (movesTillEmpty <= 15) {
                    // Drawn only when the fractional second is at least 0.2, so the warning
                    // blinks, showing for about 80% of each second.
                    if (App.totalSeconds % 1 >= 0.2) {
                        Misc.shadow(App.uiFont16, "Low supplies!  (" + movesTillEmpty + " moves left)", new Vector2(512, 225), Color.Red, true);
                    }
                }
            }
            
            // Bottom buttons
            if (App.ship.port == Port.NAME.None) {
                // At Sea
                if (App.ship.target != 0) {
                    // Cancel moving
                    Misc.shadow(App.uiFont14, "Stand Down", new Vector2(943, 689), Color.Red, true);
                } else {
                    // Anchor / drop anchor
                    if (App.ship.anchored) {
                        Misc.shadow(App.uiFont14, "Unanchor", new Vector2(943, 689), Color.Yellow, true);
                    } else {
                        Misc.shadow(App.uiFont14, "Anchor", new Vector2(943, 689), Color.Yellow, true);
                    }
                }
                // Enter port button
                Misc.shadow(App.uiFont14, "Enter Port", new Vector2(943, 739), Color.Gray, true);
            } else {
                // In port
                Misc.shadow(App.uiFont14, "Unanchor", new Vector2(943, 689), Color.Gray, true);
            }
            if (App.ship.port != Port.NAME.None) {
                // Leave port
                Misc.shadow(App.uiFont14, "Leave Port", new Vector2(943, 739), Color.Yellow, true);
            } else if (App.ship.getNearbyPort() != Port.NAME.None) {
                // Enter port
                Misc.shadow(App.uiFont14, "Enter Port", new Vector2(943, 739), Color.Yellow, true);
            }

            if (App.ship.port != Port.NAME.None || App.ship.getNearbyPort() != Port.NAME.None) {
                // Uses the docked port, or the nearby one when the ship is not docked.
                Port.NAME portName = (App.ship.port != Port.NAME.None) ? App.ship.port : App.ship.getNearbyPort();
                Nation.NAME nation = Port.allies[portName];
                string portLevel = "(Level " + Port.levels[portName] + "/" + Port.levelMax[portName] + ")";
                Color color = Nation.getColor(nation);
                Misc.shadow(App.uiFont14, portName.ToString(), new Vector2(512, 21), color, true);
                // A null from getAllyString is drawn as an empty line.
                Misc.shadow(App.uiFont10, Port.getAllyString(nation, portName) ?? "", new Vector2(512, 49), Color.White, true);
                Misc.shadow(App.uiFont10, portLevel, new Vector2(512, 69), Color.White, true);
            }
        }

        /// <summary>
        /// The supplies button is bound to this method directly, while the other stores go through
        /// the Threaded.call wrappers below.
        /// </summary>
        public static void enterSuppliesStore() {
            Menu.hideAllMenus();
            Port.inStore = true;
            Port.currentStore = null;
            // Each store is built for getNearbyPort(), not App.ship.port.
            Port.currentStore = new Supplies((int)App.ship.getNearbyPort());
        }

        public static void enterMarket() {
            Menu.hideAllMenus();
            Port.inStore = true;
            Port.currentStore = null;
            Port.currentStore = new Market((int)App.ship.getNearbyPort());
            // Set after the market is created, so each visit opens with no goods selected.
            Market.selectedType = Goods.TYPE.None;
        }

        public static void enterShipyard() {
            Menu.hideAllMenus();
            Port.inStore = true;
            Port.currentStore = null;
            Port.currentStore = new Shipyard((int)App.ship.getNearbyPort());
        }

        public static void enterInvestor() {
            Menu.hideAllMenus();
            Port.inStore = true;
            Port.currentStore = null;
            Port.currentStore = new Invest((int)App.ship.getNearbyPort());
        }

        public static void enterTavern() {
            // Read once and reused, both to build the tavern and to look up its waitress.
            int portID = (int)App.ship.getNearbyPort();
            Menu.hideAllMenus();
            Port.inStore = true;
            Port.currentStore = null;
            Port.currentStore = new Tavern(portID, (int)Port.waitress[(Port.NAME)portID]);
        }

        public static void enterCastle() {
            int portID = (int)App.ship.getNearbyPort();
            Menu.hideAllMenus();
            Port.inStore = true;
            Port.currentStore = null;
            Port.currentStore = new Castle(portID);
        }

        /// <summary>
        /// The HUD buttons call these wrappers, which hand the store-entry work to Threaded.call.
        /// </summary>
        public static void enterMarketWrapper() {
            Threaded.call(enterMarket);
        }
        public static void enterShipyardWrapper() {
            Threaded.call(enterShipyard);
        }
        public static void enterInvestorWrapper() {
            Threaded.call(enterInvestor);
        }
        public static void enterTavernWrapper() {
            Threaded.call(enterTavern);
        }
        public static void enterCastleWrapper() {
            Threaded.call(enterCastle);
        }
    }
}

/*
 * Runs the in-game menu: current says which panel is open, the main menu's buttons set it, and
 * each panel's draw is called every frame. WorldMap.draw shows that a panel draws only when
 * current matches it. Nothing in the menu is drawn while the player's ship is dead. loadContent
 * loads the texture, the buttons and all panels, and it must come before any drawing because
 * drawText reads tex.Width.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MerchantSeas
{
    public class Menu
    {
        /// <summary>
        /// MENU.main opens this panel; the other values name the sub-panels, and none closes them
        /// all.
        /// </summary>
        public enum MENU
        {
            none = 0,
            main = 1,
            map = 2,
            rankings = 3,
            players = 4,
            options = 5,
            dump = 6
        };

        public static List<Element> buttonList = new List<Element>();

        public static Texture2D tex;

        public static int x = 400;
        public static int y = 175;

        public static MENU current = MENU.none;

        public static void loadContent()
        {
            tex = Misc.loadTex("Images/UI/options");

            // Create menu buttons
            Element.addToList(x, y, 48, 48, Element.TYPE.btnBrown, 1f, showWorldMapFunc, buttonList);
            Element.addToList(x, y, 48, 96, Element.TYPE.btnBrown, 1f, showRankingsFunc, buttonList);
            Element.addToList(x, y, 48, 144, Element.TYPE.btnBrown, 1f, showPlayersFunc, buttonList);
            Element.addToList(x, y, 48, 192, Element.TYPE.btnBrown, 1f, showOptionsFunc, buttonList);
            // Quit passes App.game.Exit itself as the click action.
            Element.addToList(x, y, 48, 240, Element.TYPE.btnBrown, 1f, App.game.Exit, buttonList);
            Element.addToList(x, y, 185, 7, Element.TYPE.btnX, 1f, hideMenu, buttonList);

            // Load menu page content
            Options.loadContent();
            Rankings.loadContent();
            CurrentPlayers.loadContent();
            DumpCargo.loadContent();
            WorldMap.loadContent();
        }

        public static void update()
        {
            Options.update();
            Rankings.update();
            CurrentPlayers.update();
            DumpCargo.update();
            WorldMap.update();
        }

        public static void draw()
        {
            // A dead ship hides the main menu and every sub-panel, though current keeps its value.
            if (!App.ship.dead)
            {
                // Draw the menu
                if (current == MENU.main)
                {
                    Misc.draw(tex, x, y);

                    foreach (Element e in buttonList)
                        e.draw();

                    drawText();
                }

                // Draw sub menus
                Options.draw();
                Rankings.draw();
                CurrentPlayers.draw();
                DumpCargo.draw();
                WorldMap.draw();
            }
        }

        public static void drawText()
        {
            // Labels are centred on the texture's middle and sit 16 pixels below each button's
            // offset in loadContent (48 → 64, 96 → 112, and so on), so the two lists must be
            // changed together.
            Misc.shadow(App.uiFont12, "World Map", new Vector2(x + tex.Width / 2, y + 64), Color.Yellow, true);
            Misc.shadow(App.uiFont12, "Rankings", new Vector2(x + tex.Width / 2, y + 112), Color.Yellow, true);
            Misc.shadow(App.uiFont12, "Current Players", new Vector2(x + tex.Width / 2, y + 160), Color.Yellow, true);
            Misc.shadow(App.uiFont12, "Options", new Vector2(x + tex.Width / 2, y + 208), Color.Yellow, true);
            Misc.shadow(App.uiFont12, "Quit Game", new Vector2(x + tex.Width / 2, y + 256), Color.Yellow, true);
        }

        // Functions to set the current menu
        public static void showWorldMapFunc()
        {
            // Reloads the explored cells from the server before showing the map, so the fog covers
            // only cells not stored for this player.
            WorldMap.getExploration();
            current = MENU.map;
        }

        public static void showOptionsFunc()
        {
            current = MENU.options;
        }

        public static void showRankingsFunc()
        {
            current = MENU.rankings;
        }

        public static void showPlayersFunc()
        {
            // Player data is fetched when the panel opens, not on each frame.
            CurrentPlayers.setData();
            current = MENU.players;
        }

        public static void hideMenu()
        {
            current = MENU.none;
        }

        public static void hideAllMenus()
        {
            current = MENU.none;
            // Unlike hideMenu, this also leaves the port store and clears the open store.
            Port.inStore = false;
            hideStoreMenus();
        }

        public static void hideStoreMenus()
        {
            Port.currentStore = null;
        }
    }
}

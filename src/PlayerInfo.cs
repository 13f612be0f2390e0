/*
 * Shows a card with another ship's details that follows that ship on screen. selectedPlayer holds
 * the id of the ship being shown, and 0 means none. Each update copies level, name, holds,
 * supplies, crew and textures from Ship.get, then moves the panel and its close button. draw and
 * drawText run only while an id is set. The card is cleared when the player's own ship is in port,
 * when the shown ship is in a port or inactive, or when hide is called by the close button.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class PlayerInfo
    {
        public static List<Element> buttonList = new List<Element>();

        public static Texture2D tex;
        public static Button xButton;

        /// <summary>
        /// A ship id, with 0 meaning nothing is shown. Every method here tests against 0.
        /// </summary>
        public static int selectedPlayer = 0;

        public static int x = 25;
        public static int y = 25;

        /// <summary>
        /// These fields are cached copies filled by update, and draw and drawText read them instead
        /// of the ship.
        /// </summary>
        public static int level = 0;
        public static string name = "";
        public static int cargo = 0;
        public static int cargo1Amount = 0;
        public static int cargo2Amount = 0;
        public static int supplies = 0;
        public static int crew = 0;

        
        public static Texture2D portrait;
        public static Texture2D good1;
        public static Texture2D good2;

        public static void loadContent()
        {
            tex = Misc.loadTex("Images/UI/playerInfo3");
            good1 = Misc.loadTex("Images/Goods/24/None_1_24");
            good2 = Misc.loadTex("Images/Goods/24/None_1_24");
            portrait = Misc.loadTex("Images/Portraits/blank_portrait");
            // The close button is created at the starting offsets, and update moves it each frame
            // to stay at offset (165, 5) on the panel.
            xButton = Element.addToList(x, y, 165, 5, Element.TYPE.btnX, 1.0f, hide, buttonList);
        }

        public static void update()
        {
            // While the player is docked no card is shown, so the selection is dropped before
            // anything is fetched.
            if (App.ship.port != Port.NAME.None)
                selectedPlayer = 0;

            if (selectedPlayer != 0)
            {
                Ship ship = Ship.get(selectedPlayer);
                // A ship in port or no longer active cannot be shown. The selection is cleared and
                // the cached values are left as they were.
                if (ship.port != Port.NAME.None || !ship.active)
                {
                    selectedPlayer = 0;
                    return;
                }

                level = ship.getLevel();
                name = ship.name;
                cargo = ship.cargoHolds;
                cargo1Amount = ship.cargo1;
                cargo2Amount = ship.cargo2;
                supplies = ship.supplies;
                crew = ship.crew;
                // Textures are reloaded on every update while a ship is selected. The paths come
                // from the portrait number and the cargo type names, for example
                // "Images/Goods/24/" + type + "_1_24".
                portrait = Misc.loadTex("Images/portraits/75/p" + ship.portrait + "_75");
                good1 = Misc.loadTex("Images/Goods/24/" + ship.cargo1Type + "_1_24");
                good2 = Misc.loadTex("Images/Goods/24/" + ship.cargo2Type + "_1_24");

                // The panel sits 85 pixels left of and 198 pixels above the ship's screen
                // position. The button is set with absolute coordinates, so it is moved by hand.
                x = (int)(ship.x - Camera.x) - 85;
                y = (int)(ship.y - Camera.y) - 198;
                xButton.position.X = x + 165;
                xButton.position.Y = y + 5;
            }
        }

        public static void draw()
        {
            if (selectedPlayer != 0)
            {
                Misc.draw(tex, x, y);
                // Each hold's icon is drawn only when that hold has a positive amount. The amounts
                // themselves are not printed.
                if (cargo1Amount > 0)
                    Misc.draw(good1, x, y, 11, 83);
                if (cargo2Amount > 0)
                    Misc.draw(good2, x, y, 47, 83);

                foreach (Element element in buttonList)
                {
                    element.draw();
                }

                drawText();
            }
        }

        public static void drawText()
        {
            // The ship is fetched again here only to get the nation colour used for the name.
            Ship ship = Ship.get(selectedPlayer);
            Color nationColor = Nation.getColor(ship.nation);

            Misc.shadow(App.uiFont14, level.ToString(), new Vector2(x + 22, y + 23), Color.Red);
            Misc.shadow(App.uiFont14, name, new Vector2(x + 99, y + 25), nationColor);
            Misc.shadow(App.uiFont12, cargo.ToString(), new Vector2(x + 57, y + 59), Color.White);
            Misc.shadow(App.uiFont12, supplies.ToString(), new Vector2(x + 134, y + 59), Color.White);
            Misc.shadow(App.uiFont12, crew.ToString(), new Vector2(x + 134, y + 95), Color.White);
            
        }

        /// <summary>
        /// Clearing the id is enough, because draw, drawText and update all check it first.
        /// </summary>
        public static void hide()
        {
            selectedPlayer = 0;
        }

    }
}

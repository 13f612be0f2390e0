/*
 * Shows a small panel that asks which of the ship's two cargo holds to empty, and clears the
 * chosen hold with an update to the Ships row matching the player's ship id. The panel and its
 * buttons are drawn only while Menu.current is the dump menu; displayDumpCargoMenu and
 * hideCargoMenu switch that value. loadContent must run first, because it loads the panel texture
 * and builds the three buttons whose callbacks do the work.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MerchantSeas
{
    public class DumpCargo
    {
        public static Texture2D tex;

        /// <summary>
        /// Top-left corner of the panel in screen pixels. Button, label and prompt offsets are all
        /// measured from here, and the buttons receive these values only once, in loadContent.
        /// </summary>
        public static int x = 400;
        public static int y = 200;

        public static List<Element> buttonList = new List<Element>();
        public static void loadContent()
        {
            tex = Misc.loadTex("Images/UI/dump_cargo_pan");
            // The two brown buttons are 40 pixels apart (offsets 112 and 152), which lines up with
            // the labels drawn at y+128 and y+168 in drawText.
            Element.addToList(x, y, 48, 112, Element.TYPE.btnBrown, 1.0f, dumpCargo1, buttonList);
            Element.addToList(x, y, 48, 152, Element.TYPE.btnBrown, 1.0f, dumpCargo2, buttonList);
            Element.addToList(x, y, 186, 7, Element.TYPE.btnX, 1.0f, hideCargoMenu, buttonList);
        }

        public static void update()
        {

        }

        public static void draw()
        {
            if (Menu.current == Menu.MENU.dump)
            {
                Misc.draw(tex, x, y);
                foreach (Element element in buttonList)
                {
                    element.draw();
                }

                drawText();
            }
        }

        public static void drawText()
        {
            Misc.shadow(App.uiFont12, "Which cargo should\n be thrown overboard?", new Vector2(x + 35, y + 65), Color.White, false);
            Misc.shadow(App.uiFont12, "Dump Cargo 1", new Vector2(x + 112, y + 128), Color.Yellow, true);
            Misc.shadow(App.uiFont12, "Dump Cargo 2", new Vector2(x + 112, y + 168), Color.Yellow, true);
        }

        public static void displayDumpCargoMenu()
        {
            Menu.current = Menu.MENU.dump;
        }

        public static void hideCargoMenu()
        {
            Menu.current = Menu.MENU.none;
        }

        /// <summary>
        /// Zeroes both the amount and the type of hold 1 on the server. It does not close the menu
        /// and does not change the local App.ship fields.
        /// </summary>
        public static void dumpCargo1()
        {
            HTTP.query("UPDATE Ships SET shpCargo1=0, shpCargo1Type=0 WHERE usrID=" + App.ship.id);
        }

        public static void dumpCargo2()
        {
            HTTP.query("UPDATE Ships SET shpCargo2=0, shpCargo2Type=0 WHERE usrID=" + App.ship.id);
        }
    }
}

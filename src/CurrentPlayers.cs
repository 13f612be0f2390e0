/*
 * Shows a paged, ten-row list of players whose activity time falls within the last 60 seconds,
 * read from the server through an SQL query sent by HTTP.query. loadContent loads the background,
 * adds two arrow buttons and a close button to buttonList, then fills the first page with setData.
 * The arrows change the page and call setData again, which refills three shared static arrays.
 * draw renders the window only while Menu.current is the players menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MerchantSeas
{
    /// <summary>
    /// The window that lists the players online now.
    /// </summary>
    public class CurrentPlayers
    {
        public static List<Element> buttonList = new List<Element>(); //Buttons.

        /// <summary>
        /// Top-left corner of the window; every button and text position is an offset from these.
        /// </summary>
        public static int x = 320;
        public static int y = 95;

        public static Texture2D tex; //Background picture.
        
        public static Button xButton; //Button that closes the window.

        /// <summary>
        /// Parallel arrays indexed by row on the current page; an empty string marks an unused
        /// slot.
        /// </summary>
        public static string[] names = new string[10];
        public static string[] level = new string[10];
        public static string[] nations = new string[10];
        /// <summary>
        /// Page number starting at 1; the row numbers and the query offset are both derived from
        /// it.
        /// </summary>
        public static int page = 1;

        /// <summary>
        /// Loads what the window draws.
        /// </summary>
        public static void loadContent() 
        {
            tex = Misc.loadTex("Images/UI/current_players");

            //Create the buttons.
            Element.addToList(x, y, 48, 437, Element.TYPE.arrowLeft, 0.5f, scrollLeft, buttonList);
            Element.addToList(x, y, 313, 437, Element.TYPE.arrowRight, 0.5f, scrollRight, buttonList);
            Element.addToList(x, y, 346, 7, Element.TYPE.btnX, 1.0f, hideCurrentPlayers, buttonList);

            setData();
        }

        /// <summary>
        /// Updates the window and its handlers.
        /// </summary>
        public static void update() { }

        /// <summary>
        /// Draws the window.
        /// </summary>
        public static void draw()
        {
            if (Menu.current == Menu.MENU.players)
            {
                Misc.draw(tex, x, y);

                foreach (Element e in buttonList) e.draw();
                drawText();
            }
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        public static void drawText()
        {
            //Header.

            Misc.shadow(App.uiFont16, "#", new Vector2(x + 68, y + 43), Color.Yellow, true, true);
            Misc.shadow(App.uiFont12, "Player Name", new Vector2(x + 153, y + 43), Color.Yellow, true, true);
            Misc.shadow(App.uiFont12, "Nation", new Vector2(x + 295, y + 43), Color.Yellow, true, true);

            int i = 0;
            while (i <= 9)
            {
                // Row number counts across pages: on page 3, row i=0 shows 1+0+2*10 = 21. Rows sit
                // 34 pixels apart.
                Color colour = Nation.getColor(nations[i]);

                //Row data.
                Misc.shadow(App.uiFont12, "" + (i + 1 + (page - 1) * 10), new Vector2(x + 69, y + 95 + i * 34), Color.White, true, true);
                Misc.shadow(App.uiFont12, names[i], new Vector2(x + 153, y + 95 + i * 34), Color.White, true, true);
                Misc.shadow(App.uiFont12, level[i], new Vector2(x + 238, y + 95 + i * 34), Color.White, true, true);
                Misc.shadow(App.uiFont12, nations[i], new Vector2(x + 292, y + 95 + i * 34), colour, true, true);

                i++;
            }

            i = 0;
            while (i <= 9)
            {
                // A second pass writes dashes into the columns of slots that setData left empty.
                if (String.IsNullOrEmpty(names[i]))
                {
                    //Dashes for the empty slots.
                    Misc.shadow(App.uiFont12, "-", new Vector2(x + 153, y + 95 + i * 34), Color.White, true, true);
                    Misc.shadow(App.uiFont12, "-", new Vector2(x + 238, y + 95 + i * 34), Color.White, true, true);
                    Misc.shadow(App.uiFont12, "-", new Vector2(x + 292, y + 95 + i * 34), Color.White, true, true);
                }

                i++;
            }

            Misc.shadow(App.uiFont10, "Page #" + page, new Vector2(x + 191, y + 448), Color.White, true, true);
        }
        
        /// <summary>
        /// Turns back a page of players.
        /// </summary>
        public static void scrollLeft() 
        {
            // Keeps page at 1 or above, so the query offset is never negative.
            if (page > 1)
            {
                page--;
                setData();
            }
        }

        /// <summary>
        /// Turns forward a page of players.
        /// </summary>
        public static void scrollRight() 
        {
            // There is no upper bound; a page past the last player shows only dashes.
            page++;
            setData();
        }

        /// <summary>
        /// Closes the current players window.
        /// </summary>
        public static void hideCurrentPlayers()
        {
            Menu.current = Menu.MENU.none;
        }

        /// <summary>
        /// Reads the current players of this page from the server.
        /// </summary>
        public static void setData()
        {
            // Clears every slot first so rows from the previous page do not remain when the new
            // page has fewer players.
            for (int i = 0; i < 10; i++)
            {
                names[i] = "";
                nations[i] = "";
                level[i] = "";
            }

            // The offset skips earlier pages: page 2 gives "LIMIT 10, 10", which returns rows 11
            // to 20 in name order.
            Result result = HTTP.query("SELECT usrName, usrNation, shpExperience FROM Ships JOIN Users USING (usrID) JOIN Activity USING (usrID) WHERE (actTime > (NOW() - INTERVAL 60 SECOND)) ORDER BY usrName ASC LIMIT " + (page - 1) * 10 + ", 10");

            int index = 0;
            // LIMIT returns at most 10 rows, so index stays within the ten-slot arrays.
            foreach (Hashtable row in result.rows)
            {
                names[index] = Misc.toString(row["usrName"]);
                // The nation is stored as a number and shown as the name of the matching
                // Nation.NAME value.
                nations[index] = ((Nation.NAME)Misc.toInt(row["usrNation"])).ToString();

                int exp = Misc.toInt(row["shpExperience"]);
                // The level shown comes from the ship's experience through Ship.getLevel.
                level[index] = Ship.getLevel(exp).ToString();

                index++;
            }
        }
    }
}

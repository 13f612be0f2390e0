/*
 * Draws the world map panel while Menu.current is map, with fog over unexplored cells and a marker
 * for the player's ship. explored holds cell indices loaded by getExploration and added by
 * addExplored, which also records them in the Exploration table.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MerchantSeas
{
    public class WorldMap
    {
        public static List<Element> buttonList = new List<Element>();

        public static int x = 160;
        public static int y = 150;

        public static Texture2D tex;
        public static Texture2D mapTex;

        /// <summary>
        /// A cell index is row * Map.width + column. Ids are only added, never removed, and
        /// duplicates are skipped.
        /// </summary>
        public static List<int> explored = new List<int>();

        public static void loadContent()
        {
            tex = Misc.loadTex("Images/map/world_map_background");
            mapTex = Misc.loadTex("Images/map/world_map_test2");
            Element.addToList(x, y, 666, 8, Element.TYPE.btnX, 1f, hideWorldMap, buttonList);
        }

        public static void update()
        {

        }

        public static void draw()
        {
            if (Menu.current == Menu.MENU.map)
            {
                Misc.draw(tex, x, y);
                Misc.draw(mapTex, x + 48f, y + 48f);

                // Draw fog of war
                for (int j = 0; j < Map.height; j++)
                {
                    for (int i = 0; i < Map.width; i++)
                    {
                        // Each cell is 32 pixels on the panel. With Map.width 20, the cell at
                        // column 3, row 2 is index 43 and is drawn at x+128, y+96.
                        if (!explored.Contains(j * (Map.width) + i))
                        {
                            Misc.draw(Tex.fog, x + 32 + i * 32, y + 32 + j * 32);
                        }
                    }
                }

                // Draw player on map
                Misc.draw(Tex.mapX, x + 32 + App.ship.tileX * 3.2f, y + 24 + App.ship.tileY * 3.2f);
                
                // Draw button list
                foreach (Element e in buttonList)
                    e.draw();

                drawText();
            }
        }

        public static void drawText()
        {
        }

        public static void hideWorldMap()
        {
            Menu.current = Menu.MENU.none;
        }

        public static void getExploration()
        {
            Result r = HTTP.query("SELECT locID FROM Exploration WHERE usrID=" + App.ship.id);
            foreach (System.Collections.Hashtable row in r.rows)
            {
                int id = Misc.toInt(row["locID"]);
                // Merges without duplicates, so calling this each time the map opens adds only new
                // cells.
                if (!explored.Contains(id))
                {
                    explored.Add(id);
                }
            }
        }

        public static void addExplored(int locID)
        {
            if (!explored.Contains(locID))
            {
                // The local list is checked first, so each cell is sent at most once while the
                // list lives; INSERT IGNORE leaves an existing row alone.
                HTTP.query("INSERT IGNORE INTO Exploration (usrID, locID) VALUES(" + App.ship.id + ", " + locID + ")");
                explored.Add(locID);
            }
        }
    }
}

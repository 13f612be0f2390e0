/*
 * Builds the world background from a 19-by-9 grid of 320-pixel image tiles, plus a passability
 * table of 32-pixel cells, ten per tile side. Static loadContent must run before a Map is
 * constructed, because the constructor looks up each tile texture in mapTextures under the same
 * "map_overlay_y_x" key. readPassable parses mapString, so that string must be filled before
 * loadContent. draw skips tiles outside the window using the Camera offset and, when debug flags
 * are set, overlays impassable cells and grid lines. drawEntrances marks port cells near the ship
 * with a bobbing arrow while the ship is at sea.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MerchantSeas
{
    public class Map
    {
        public static Hashtable mapTextures = new Hashtable();
        public List<MapTile> mapTiles = new List<MapTile>();
        public static string mapString = "";
        public static Texture2D mapLines;
        public static Texture2D redSquare;

        /// <summary>
        /// Keyed by cell column and row stored as a Vector2. readPassable fills width*10 by
        /// height*10 entries, which is 190 by 90 cells.
        /// </summary>
        public static Dictionary<Vector2, bool> passable = new Dictionary<Vector2, bool>();

        public static int height = 9;
        public static int width = 19;

        //when created, this is where the map and all its tiles are created/defined
        public Map()
        {
            for (int y = 1; y <= height; y++)
            {
                for (int x = 1; x <= width; x++)
                {
                    string fileKey = "map_overlay_" + y + "_" + x;
                    Texture2D texture = (Texture2D)mapTextures[fileKey];
                    // Keys count tiles from 1, but pixel positions start at 0. For example,
                    // map_overlay_2_3 (row 2, column 3) is placed at pixel (640, 320).
                    MapTile tile = new MapTile(fileKey, (x - 1) * 320, (y - 1) * 320, texture);

                    mapTiles.Add(tile);
                }
            }
        }

        //Loads all the needed aspects of the background map
        public static void loadContent()
        {
            redSquare = Misc.loadTex("Images/red_trans");
            mapLines = Misc.loadTex("Images/map_lines");
            for (int y = 1; y <= height; y++)
            {
                for (int x = 1; x <= width; x++)
                {
                    Texture2D tex = Misc.loadTex("Images/map_background/map_overlay_" + y + "_" + x);
                    mapTextures.Add("map_overlay_" + y + "_" + x, tex);
                }
            }
            readPassable();
        }

        //Draws the whole map
        public void draw()
        {
            foreach (MapTile mapTile in mapTiles)
            {
                // A tile is drawn if any part of it can be visible. Its edge may sit up to one
                // tile width (320 pixels) left of or above the camera, or anywhere up to the far
                // window edge.
                if (mapTile.x - Camera.x >= -320 && mapTile.x - Camera.x <= App.windowWidth && mapTile.y - Camera.y >= -320 && mapTile.y - Camera.y <= App.windowHeight)
                {
                    Camera.drawRelative(mapTile.tex, new Vector2(mapTile.x, mapTile.y));
                    if (App.game.debugPassable)
                    {
                        // A 320-pixel tile covers 10 cells of 32 pixels. A tile at x=640 therefore
                        // checks cells 20 to 29 in each direction, and every key it asks for lies
                        // within the table readPassable built.
                        int tx = mapTile.x / 32;
                        int ty = mapTile.y / 32;
                        for (int yOffset = ty; yOffset < ty+10; yOffset++)
                        {
                            for (int xOffset = tx; xOffset < tx+10; xOffset++)
                            {
                                if (!passable[new Vector2(xOffset, yOffset)])
                                    Camera.drawRelative(redSquare, new Vector2(xOffset * 32, yOffset * 32));
                            }
                        }
                    }
                }
            }

            if (App.game.debugGrid)
            {
                // Shifting the grid image by the camera remainder keeps its lines on world cell
                // borders while scrolling. For example, Camera.x of 70 draws the image at x = -6.
                int x = -((int)Camera.x % 32);
                int y = -((int)Camera.y % 32);
                Misc.draw(mapLines, x, y);
            }
        }

        public static void readPassable()
        {
            StringReader reader = new StringReader(mapString);
            // mapString holds one value per line, row by row, with 190 values per row. A nonzero
            // number marks a blocked cell. If the string runs out, ReadLine gives null,
            // Convert.ToInt32 turns that into 0, and the cell counts as passable.
            for (int y = 0; y < height * 10; y++)
            {
                for (int x = 0; x < width * 10; x++)
                {
                    string str = reader.ReadLine();
                    passable[new Vector2(x, y)] = !Convert.ToBoolean(Convert.ToInt32(str));
                }
            }
        }

        public static void drawEntrances()
        {
            if (App.ship.port == Port.NAME.None)
            {
                // Scans a 10-by-10 block of cells, from five before the ship's cell to four after
                // it, on each axis.
                for (int yOffset = -5; yOffset < 5; yOffset++)
                {
                    for (int xOffset = -5; xOffset < 5; xOffset++)
                    {
                        int tX = App.ship.tileX + xOffset;
                        int tY = App.ship.tileY + yOffset;

                        // Cells with a zero coordinate, and cells at or beyond column 512 or row
                        // 256, are skipped before the Port.locs lookup. The ship's own cell is
                        // skipped by the next test.
                        if (tX > 0 && tY > 0 && tX < 512 && tY < 256)
                        {
                            if (Port.locs[new Vector2(tX, tY)] != Port.NAME.None && (App.ship.tileX != tX || App.ship.tileY != tY))
                            {
                                float x = tX * 32 + 8;
                                // The arrow bobs up to 8 pixels above and below the cell's upper
                                // part, following sin(4t), which repeats about every 1.57 seconds
                                // of App.totalSeconds.
                                float y = tY * 32 + 8 * (float)(Math.Sin(4 * App.totalSeconds));
                                Camera.drawRelative(Tex.entranceArrow, new Vector2(x,y));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one background tile: its texture key, its world pixel position and its texture.
    /// </summary>
    public class MapTile
    {
        public int x;
        public int y;
        public string name;
        public Texture2D tex;

        public MapTile(string name, int x, int y, Texture2D tex)
        {
            this.name = name;
            this.x = x;
            this.y = y;
            this.tex = tex;
        }
    }
}

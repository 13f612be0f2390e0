/*
 * Loads the portrait textures for each NPC type into a 2D array indexed by type value and image
 * number, both starting at 1, so index 0 in each dimension stays empty. The castle type gets 3
 * images and every other type gets 6.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class NPC
    {
        public static Texture2D[,] textures;
        public enum TYPE { trader = 1, supply, shipyard, investor, castle };
        public static int imageCount = 6;

        public static void loadContent()
        {
            int numEnums = Enum.GetValues(typeof(TYPE)).Length;
            textures = new Texture2D[numEnums + 1, imageCount + 1];
            foreach (TYPE type in Enum.GetValues(typeof(TYPE)))
            {
                imageCount = type == TYPE.castle ? 3 : 6;
                for(int w=1; w<= imageCount; w++)
                    textures[(int)type, w] = Misc.loadTex("Images/portraits/npcs/75/" + type + "_" + w + "_75");
            }
        }
    }
}

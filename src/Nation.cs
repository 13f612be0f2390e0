/*
 * Maps each nation to its capital port and to a display colour. loadContent has to run before
 * capitals or count are read, since both are filled only there.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace MerchantSeas
{
    public class Nation
    {
        public enum NAME { Neutral, Spain, Italy, Turkey };
        public static Dictionary<NAME, Port.NAME> capitals = new Dictionary<NAME, Port.NAME>();
        public static int count;

        public static void loadContent()
        {
            // Number of NAME values, four as the enum is declared.
            count = Enum.GetValues(typeof(NAME)).Length;
            setCapitals();
        }

        public static void setCapitals()
        {
            capitals[NAME.Neutral] = Port.NAME.None;
            capitals[NAME.Spain] = Port.NAME.Valencia;
            capitals[NAME.Italy] = Port.NAME.Genoa;
            capitals[NAME.Turkey] = Port.NAME.Istanbul;
        }

        /// <summary>
        /// Starts at white, which Neutral and any other unlisted value keep; Italy, Spain and
        /// Turkey each override it with their own colour.
        /// </summary>
        public static Color getColor(NAME nation)
        {
            Color c = new Color(255, 255, 255);

            if (nation == NAME.Italy)
            {
                c = Color.Yellow;
            }

            if (nation == NAME.Spain)
            {
                c = new Color(128, 128, 255);
            }

            if (nation == NAME.Turkey)
            {
                c = new Color(255, 64, 64);
            }

            return c;
        }

        /// <summary>
        /// Compares the string with each enum name exactly and case-sensitively. "Spain" gives the
        /// Spanish colour, while "spain" or an unknown name falls back to Neutral and so to white.
        /// </summary>
        public static Color getColor(string nationString)
        {
            NAME nation = NAME.Neutral;

            foreach (NAME name in Enum.GetValues(typeof(NAME)))
            {
                if (name.ToString() == nationString)
                {
                    nation = name;
                }
            }

            return getColor(nation);
        }
    }
}

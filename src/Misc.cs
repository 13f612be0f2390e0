using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class Misc
    {
        #region Graphics Utilities

        // Gives you a location in coordinates centered on the string.
        public static Vector2 center(string text, Vector2 loc, SpriteFont font)
        {
            Vector2 size = font.MeasureString(text);
            // Subtracts half the measured size and truncates to whole pixels. A 40 px wide string
            // centered at X 100 starts at 80.
            return new Vector2((int)(loc.X - size.X / 2), (int)(loc.Y - size.Y / 2));
        }

        // Gives you a location in coordinates centered on the string.
        public static Vector2 centerX(string text, Vector2 loc, SpriteFont font)
        {
            Vector2 size = font.MeasureString(text);
            return new Vector2((int)(loc.X - size.X / 2), loc.Y);
        }

        // Gives you a location in coordinates centered on the string.
        public static Vector2 centerY(string text, Vector2 loc, SpriteFont font)
        {
            Vector2 size = font.MeasureString(text);
            return new Vector2(loc.X, (int)(loc.Y - size.Y / 2));
        }

        // Draws a string with a black shadow
        // "center" is centered in both directions, "centerX" and "centerY" do as the name implies and can be used in conjunction
        public static void shadow(SpriteFont font, string text, Vector2 loc, Color color)
        {
            shadow(font, text, loc, color, false);
        }

        public static void shadow(SpriteFont font, string text, Vector2 loc, Color color, bool center)
        {
            if (center)
                loc = Misc.center(text, loc, font);
            // The black copy, offset 1 px right and down, is drawn first so the colored text lands
            // on top of it.
            Vector2 shadow = new Vector2(loc.X + 1, loc.Y + 1);
            App.spriteBatch.DrawString(font, text, shadow, Color.Black);
            App.spriteBatch.DrawString(font, text, loc, color);
        }

        public static void shadow(SpriteFont font, string text, Vector2 loc, Color color, bool centerX, bool centerY)
        {
            // Each flag adjusts only its own axis, so both together give full centering.
            if (centerX)
                loc = Misc.centerX(text, loc, font);
            if (centerY)
                loc = Misc.centerY(text, loc, font);
            Vector2 shadow = new Vector2(loc.X + 1, loc.Y + 1);
            App.spriteBatch.DrawString(font, text, shadow, Color.Black);
            App.spriteBatch.DrawString(font, text, loc, color);
        }

        public static void shadow(SpriteFont font, string text, Vector2 loc, Color color, bool center, Color outlineColor)
        {
            if (center)
                loc = Misc.center(text, loc, font);
            Vector2 shadow = new Vector2(loc.X + 1, loc.Y + 1);
            App.spriteBatch.DrawString(font, text, shadow, outlineColor);
            App.spriteBatch.DrawString(font, text, loc, color);
        }

        public static void outline(SpriteFont font, string text, Vector2 loc, Color color, bool center, float size)
        {
            if (center)
                loc = Misc.center(text, loc, font);

            // Four black copies are offset by size left, right, up and down before the colored
            // text is drawn over them.
            App.spriteBatch.DrawString(font, text, new Vector2(loc.X - size, loc.Y), Color.Black);
            App.spriteBatch.DrawString(font, text, new Vector2(loc.X + size, loc.Y), Color.Black);
            App.spriteBatch.DrawString(font, text, new Vector2(loc.X, loc.Y - size), Color.Black);
            App.spriteBatch.DrawString(font, text, new Vector2(loc.X, loc.Y + size), Color.Black);
            App.spriteBatch.DrawString(font, text, loc, color);
        }

        public static string drawInputString(SpriteFont font, string text, Vector2 loc, Color color, bool center, float size)
        {
            text = App.ship.name + ": " + text;
            // Keeps the end of the line: characters are taken from the last one backward while the
            // width stays under ChatInput.lineLength, then the kept characters are reversed back.
            // The most recent typing stays visible and the start, including the name prefix, is
            // cut first. Width is measured in uiFont10.
            char[] charArray = text.ToCharArray();
            Array.Reverse(charArray);
            string copy = "";
            foreach (char c in charArray)
            {
                if (App.uiFont10.MeasureString(copy + c).X < ChatInput.lineLength)
                    copy += c;
                else
                    break;
            }
            charArray = copy.ToCharArray();
            Array.Reverse(charArray);
            copy = new string(charArray);
            Misc.shadow(font, copy, loc, color, center);
            return copy;
        }

        public static void drawPrompt(SpriteFont font, Vector2 loc, Color color, float size, String displayString)
        {
            loc.X = loc.X + App.uiFont10.MeasureString(displayString).X;

            // The cursor shows during the second half of each second, making it blink once per
            // second.
            if (App.totalSeconds % 1 >= .5)
            {
                outline(font, "_", loc, color, false, size);
            }
        }

        // Draw textures
        public static void drawTex(Texture2D tex, Vector2 loc, Color color, bool centerX, bool centerY)
        {
            if (centerX)
                loc.X = loc.X - tex.Width / 2;
            if (centerY)
                loc.Y = loc.Y - tex.Height / 2;
            App.spriteBatch.Draw(tex, loc, color);
        }

        public static void draw(Texture2D tex, float posX, float posY)
        {
            draw(tex, 0, 0, posX, posY);
        }

        public static void draw(Texture2D tex, float panelX, float panelY, float offsetX, float offsetY)
        {
            App.spriteBatch.Draw(tex, new Vector2(panelX + offsetX, panelY + offsetY), Color.White);
        }

        // Draws a slice of a texture using a rectangle
        public static void draw(Texture2D tex, float panelX, float panelY, float offsetX, float offsetY, int width, int height)
        {
            Rectangle rect = new Rectangle((int)(panelX + offsetX), (int)(panelY + offsetY), width, height);
            App.spriteBatch.Draw(tex, rect, null, Color.White);
        }

        #endregion

        #region Conversion for object -> types

        /// <summary>
        /// Goes through ToString, so a null field throws. Text that is not an integer throws
        /// FormatException.
        /// </summary>
        public static int toInt(Object field) { return Convert.ToInt32(field.ToString()); }

        public static String toString(Object field) { return field.ToString(); }

        /// <summary>
        /// Expects a numeric field: 0 is false and any other integer is true. The text "true"
        /// throws FormatException.
        /// </summary>
        public static bool toBool(Object field) { return Convert.ToBoolean(Convert.ToInt32(field.ToString())); }

        public static DateTime toDate(Object field) { return DateTime.Parse(field.ToString()); }

        #endregion

        #region Utility functions

        // Rounds a number to the 5's place
        // ie. 6.432 -> 5, 39.12 -> 35, -63.7 -> -60, 34.11 -> 30, 1023.2 -> 1020
        public static int round5(float num)
        {
            // % keeps the sign of num, so this truncates toward zero. -63.7 % 5 is -3.7, giving
            // -60, and 6.432 gives 5.
            return (int)(num - (num % 5));
        }

        public static int round5(double num)
        {
            return (int)(num - (num % 5));
        }

        public static int unixTimestamp()
        {
            // Whole seconds since the Unix epoch in UTC, cast to int.
            TimeSpan t = DateTime.UtcNow - new DateTime(1970, 1, 1);
            return (int)t.TotalSeconds;
        }

        #endregion

        #region Texture Management
        public static Texture2D loadTex(string loc)
        {
            return App.content.Load<Texture2D>(loc);
        }
        #endregion

        // Format text so it wraps nicely accross lines.
        public static String wrapString(String text, int width, SpriteFont font)
        {
            const string whitespace = " "; // The whitespace character
            string[] words = text.Split(whitespace.ToCharArray()); // Splits text into an array by using the whitespace character
            string line = ""; // Creates a variable for a line
            string wrappedlines = ""; // Creates a variable for the result to return
            // Runs a foreach loop for each word in the array.
            foreach (string str in words)
            {
                // Measures line plus word without the trailing space. Every word is followed by a
                // space, so the result ends with one.
                if (font.MeasureString(line + str).X > width) // If a new line will not fit the whole text on the next line.
                {
                    wrappedlines += line + "\n"; // Adds the line to the result adding a "new line" character after it. 
                    line = ""; // Resets the line 
                }
                line = line + str + ' '; // Adds the next word to the line. 
            }
            // Out of the foreach loop so after the loop is finished. 
            wrappedlines += line; // Adds the rest of the line to the result.
            return wrappedlines; // Returns the result when the function is finished.
        }

        // Tooltip drawing
        public static void drawTooltip(string text, float x, float y, bool center)
        {
            int width = (int)App.uiFont10.MeasureString(text).X;
            int height = (int)App.uiFont10.MeasureString(text).Y;
            if (center)
            {
                x -= width / 2;
                y -= height / 2;
            }

            // Draw background and text
            App.spriteBatch.Draw(Tex.textDarkBackground, new Rectangle((int)x - 12, (int)y - 2, width + 24, height + 4), Color.White);
            App.spriteBatch.Draw(Tex.textBackground, new Rectangle((int)x - 10, (int)y, width + 20, height), Color.White);
            Misc.shadow(App.uiFont10, text, new Vector2(x, y), Color.White, false);
        }
    }
}

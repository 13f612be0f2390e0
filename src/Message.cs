/*
 * Shows one static message box with text and an OK button. draw renders it only while show is
 * true, and the button's handler, hide, clears that flag to dismiss the box.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace MerchantSeas
{
    public class Message
    {
        public static Texture2D tex;
        public static bool show = false;
        public static string text = "";
        /// <summary>
        /// Holds only the OK button made in loadContent. MouseHandler adds this list to its active
        /// buttons only while show is true, so the button is neither updated nor hovered while the
        /// box is hidden.
        /// </summary>
        public static List<Element> buttonList = new List<Element>();

        /// <summary>
        /// Top-left corner of the box; the button and both text labels are placed relative to x and
        /// y, so moving the box only means changing these two values.
        /// </summary>
        public static int x = 400;
        public static int y = 250;

        public static void loadContent()
        {
            tex = Misc.loadTex("Images/UI/message");
            Element.addToList(x, y, 80, 140, Element.TYPE.btn64, 0.5f, hide, buttonList);
        }

        public static void update()
        {
        }

        public static void draw()
        {
            if (show)
            {
                Misc.draw(tex, x, y);

                foreach (var b in buttonList) { b.draw(); }
                drawText();
            }
        }

        public static void drawText()
        {
            if (show)
            {
                Misc.shadow(App.uiFont14, text, new Vector2 ((x + 20), (y + 75)), Color.White, false, true);
            }
            Misc.shadow(App.uiFont12, "OK", new Vector2((x + 112), (y + 156)), Color.Yellow, true, true);
        }

        public static void setText(string text)
        {
            Message.text = text;
        }
        
        public static void hide()
        {
            show = false;
        }
    }
}

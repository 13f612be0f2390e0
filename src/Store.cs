/*
 * Base class for store screens. It holds a position, a button list, hover images, a texture, a
 * slider and a message, and has hooks that subclasses override for loading, updating and drawing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
    public abstract class Store {
        public int x = 211;
        public int y = 100;

        public List<Element> buttonList = new List<Element>();
        public List<HoverImage> hoverImages = new List<HoverImage>();
        public Texture2D tex;
        public Slider slider;
        public string message = "";
        public int textDisplayWidth = 310;
        public SpriteFont messageFont = App.uiFont14;

        public Store(int x, int y) {
            this.x = x; 
            this.y = y;
            // A virtual call made from the base constructor runs the subclass override before the
            // subclass's own constructor body has run.
            loadContent();
        }

        public Store(int x, int y, int textDisplayWidth) {
            this.x = x;
            this.y = y;
            this.textDisplayWidth = textDisplayWidth;
            loadContent();
        }

        public virtual void loadContent() {

        }

        public virtual void update() {

        }

        public virtual void draw() {

        }

        public string wrap(string message) {
            // Wraps the message to textDisplayWidth pixels using messageFont.
            return Misc.wrapString(message, textDisplayWidth, messageFont);
        }
    }
}

/*
 * A horizontal drag handle whose position maps to a fraction between two bounds. update selects it
 * when the left button is pressed over it and keeps it selected until the button is released, even
 * if the mouse leaves it. On every selected frame it calls activate to move the handle to the
 * mouse, and percent reports where the handle sits.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MerchantSeas
{
    public class Slider : Element
    {
        public Boolean clicked = false;
        public Boolean hovered = false;
        public Boolean selected = false;

        public delegate void ClickFunction();

        public float leftBound;
        public float rightBound;
        public ClickFunction clickFunc;

        public Slider(Vector2 position, Texture2D tex, float leftBound, float rightBound)
        {
            this.position = position;
            this.tex = tex;
            this.leftBound = leftBound;
            // The stored bound is where the handle's left edge sits at the far right, so the
            // handle never passes the given right bound. Example: bounds 20 and 120 with a 20-wide
            // texture give 100 here; mouse X 70 puts the handle at 60 and percent returns
            // (60-20)/80 = 0.5.
            this.rightBound = rightBound - this.tex.Width;
        }

        /**
         * Update our internal values
         */
        public override void update() {
            if (MouseHandler.isOverElement(this)) {
                if (MouseHandler.mouseState.LeftButton == ButtonState.Pressed) {
                    selected = true;
                }
            }

            if (MouseHandler.mouseState.LeftButton != ButtonState.Pressed) {
                selected = false;
            }

            if (selected) {
                activate();                
            }
        }

        /**
         * Draw ourselves to the screen how we currently look
         */
        public override void draw() {
            App.spriteBatch.Draw(tex, position, Color.White);
        }

        public float percent() {
            return (position.X - leftBound) / (rightBound - leftBound);
        }

        public void activate() {
            // Centres the handle on the mouse, then clamps it into the bounds.
            position.X = MouseHandler.pos.X - tex.Width/2.0f;

            if (position.X < leftBound) {
                position.X = leftBound;
            }

            if (position.X > rightBound) {
                position.X = rightBound;
            }
        }
    }   
}

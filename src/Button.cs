/*
 * A clickable screen element that shows a normal, hover or pressed texture, plays a sound cue when
 * the mouse enters it and when it is clicked, and runs a callback. Each frame, update reads the
 * shared mouse state, sets hovered and clicked, and calls activate while the left button is held
 * over the element. activate limits repeats to one per timeLimit seconds. draw picks its texture
 * from the flags the last update set, so update should run before draw in each frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MerchantSeas
{
    public class Button : Element
    {
        public Boolean clicked = false;
        public Boolean hovered = false;

        public delegate void ClickFunction();
        public Texture2D texHover;
        public Texture2D texClick;
        public ClickFunction clickFunc;
        /// <summary>
        /// Minimum seconds between two activations; with the default 1, holding the button down
        /// fires it at most once per second.
        /// </summary>
        public double timeLimit = 1;
        /// <summary>
        /// App.totalSeconds at the last activation; since it starts at 0, no activation passes the
        /// time check until totalSeconds reaches timeLimit.
        /// </summary>
        public double lastClicked;

        public string hoverCue;
        public string clickCue;

        /// <summary>
        /// Keeps the hover cue to one play each time the mouse enters; it is reset when the mouse
        /// leaves.
        /// </summary>
        private Boolean hoverPlayed = false;

        public Button() {
        }

        public Button(Vector2 position, Texture2D tex, Texture2D texHover, Texture2D texClick, double timeLimit, ClickFunction clickFunc) {
            this.position = position;
            this.tex = tex;
            this.texHover = texHover;
            this.texClick = texClick;
            this.timeLimit = timeLimit;
            this.clickFunc = clickFunc;
            this.hoverCue = "hover";
            this.clickCue = "click2";
        }

        public Button(Vector2 position, Texture2D tex, Texture2D texHover, Texture2D texClick, double timeLimit, ClickFunction clickFunc, string hoverCue, string clickCue) {
            this.position = position;
            this.tex = tex;
            this.texHover = texHover;
            this.texClick = texClick;
            this.timeLimit = timeLimit;
            this.clickFunc = clickFunc;
            this.hoverCue = hoverCue;
            this.clickCue = clickCue;
        }

        public Button(Vector2 position, Texture2D tex, Texture2D texHover, Texture2D texClick, double timeLimit, ClickFunction clickFunc, string hoverCue, string clickCue, string tooltip) {
            this.position = position;
            this.tex = tex;
            this.texHover = texHover;
            this.texClick = texClick;
            this.timeLimit = timeLimit;
            this.clickFunc = clickFunc;
            this.hoverCue = hoverCue;
            this.clickCue = clickCue;
            this.tooltip = tooltip;
        }

        /**
         * Update our internal values
         */
        public override void update() {
            if (MouseHandler.isOverElement(this)) {
                hovered = true;
                // A disabled button still tracks hover but stays silent.
                if (!hoverPlayed && !disabled) {
                    Sound.playEffect(hoverCue);
                    hoverPlayed = true;
                }
            } else {
                hovered = false;
                hoverPlayed = false;
            }
            // Clicked stays true on every frame the button is held over the element, so activate
            // runs each frame and relies on its own time check to avoid repeats.
            if (MouseHandler.mouseState.LeftButton == ButtonState.Pressed && hovered) {
                clicked = true;
                activate();
            } else {
                clicked = false;
            }
        }

        /**
         * Draw ourselves to the screen how we currently look
         */
        public override void draw() {
            // A disabled button draws nothing at all, not a greyed texture.
            if (this.disabled) {
                return;
            }

            // The pressed look wins over hover, and the tooltip only shows in the hovered but not
            // pressed state.
            if (clicked) {                
                App.spriteBatch.Draw(texClick, position, Color.White);
            } else if (hovered) {               
                App.spriteBatch.Draw(texHover, position, Color.White);
                drawTooltip();
            } else {                
                App.spriteBatch.Draw(tex, position, Color.White);
            }
        }

        /**
         * Activate the button, defaulted to the clickFunc
         * Timelimit is to stop multiple clicks per time limit
         */
        public virtual void activate() {
            // Example: with timeLimit 1 and a click at 10.0 seconds, a press held until 10.9 is
            // ignored and the next activation happens at 11.0.
            if (App.totalSeconds - lastClicked < timeLimit || disabled || MouseHandler.disabled) {
                return;
            }

            // The sound plays before the callback, and lastClicked is stamped only after the
            // callback returns.
            Sound.playEffect(clickCue);
            clickFunc.Invoke();
            lastClicked = App.totalSeconds;
        }
    }
}

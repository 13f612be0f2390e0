/*
 * Draws a fixed image at its position and shows its tooltip while the mouse is over it; it has no
 * per-frame logic, so update is empty.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace MerchantSeas
{
    public class HoverImage : Element
    {
        public HoverImage(Texture2D tex, Vector2 pos, String tooltip)
        {
            this.tex = tex;
            this.position = pos;
            this.tooltip = tooltip;
        }

        public override void draw()
        {
            Misc.draw(this.tex, this.position.X, this.position.Y);
            if (MouseHandler.isOverElement(this))
                drawTooltip();
        }

        public override void update()
        {

        }
    }
}

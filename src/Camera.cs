using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class Camera
    {
        public static float x, y;

        /// <summary>
        /// Places the ship at screen point (512, 368). For example, a ship at (1000, 500) gives x =
        /// 488 and y = 132.
        /// </summary>
        public static void update()
        {
            x = App.ship.x - 512;
            y = App.ship.y - 368;
        }

        //Transform an absolute vector to one relative to the camera
        public static Vector2 getRelativePosition(Vector2 loc)
        {
            // Uses the offsets from the last update call, so a point at the ship's position maps
            // to (512, 368).
            return new Vector2(loc.X - x, loc.Y - y);
        }

        //Absolute position, draws in relative position
        public static void drawRelative(Texture2D tex, Vector2 loc)
        {
            drawRelative(tex, loc, Color.White);
        }

        //Absolute position, draws in relative position
        public static void drawRelative(Texture2D tex, Vector2 loc, Color color)
        {
            App.spriteBatch.Draw(tex, new Vector2(loc.X - x, loc.Y - y), color);
        }

        //Absolute position, draws in relative position
        public static void drawRelative(Texture2D tex, Vector2 loc, Rectangle? rect, Color color, float rotate, Vector2 origin, float scale, SpriteEffects effect, float layerDepth)
        {
            App.spriteBatch.Draw(tex, new Vector2(loc.X - x, loc.Y - y), rect, color, rotate, origin, scale, effect, layerDepth);
        }
    }
}

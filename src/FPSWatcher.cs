/*
 * Shows a frames-per-second counter: draw counts each drawn frame, and setFPS, given game time,
 * publishes that count once more than a second has passed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class FPSWatcher
    {
        public static int frameRate = 0;
        static int frameCounter = 0;
        static TimeSpan elapsedTime = TimeSpan.Zero;
        private static bool show = true;

        public static void draw()
        {
            frameCounter++;
            string fps = string.Format("FPS: {0}", frameRate);

            if (show)
                Misc.shadow(App.uiFont12, fps, new Vector2(5, 5), Color.White, false);
        }

        public static void setFPS(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of zeroing keeps the leftover time, so the next
                // window stays aligned.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }
    }
}

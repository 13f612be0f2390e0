/*
 * Moves a cannonball sprite from its source ship toward its target ship and draws it while it is
 * in flight. Each new ball records the target's id with the current App.totalSeconds in a table
 * shared by all cannonballs. Each update call steers toward the target's current position, and the
 * ball deactivates on contact or after three seconds.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
    public class Cannonball
    {
        public static Texture2D ballTex = Misc.loadTex("Images/ships/combat/cannonball");
        public static float lifeMax = 5f;
        public static float minDistance = 8f;
        /// <summary>
        /// Maps a target ship's id to the App.totalSeconds of the latest cannonball fired at it.
        /// </summary>
        public static Dictionary<int, double> attackHistory = new Dictionary<int, double>();

        public Ship source, target;
        public bool active;
        public float speed = 3f;
        public float timeAlive;
        public float initTime;
        public Vector2 position;

        public Cannonball(Ship source, Ship target)
        {
            this.source = source;
            this.target = target;
            
            timeAlive = 0f;
            initTime = (float)App.totalSeconds;

            position = new Vector2(source.x, source.y);
            active = true;

            // Removing first lets a repeat shot overwrite the time, since Add throws on a
            // duplicate key.
            if (attackHistory.ContainsKey(target.id))
            {
                attackHistory.Remove(target.id);
            }

            attackHistory.Add(target.id, App.totalSeconds);
        }

        public void update()
        {
            if (!active)
            {
                return;
            }

            // Measured from App.totalSeconds at construction; once this reaches 3 the ball
            // deactivates even if still flying.
            timeAlive = (float)App.totalSeconds - initTime;

            Vector2 toTarget = new Vector2(target.x, target.y) - position;
            Vector2 norm = Vector2.Normalize(toTarget);
            // Movement is a fixed speed per call, not scaled by elapsed time, and homes on the
            // target's latest position.
            if (toTarget.Length() > minDistance)
            {
                position.X += norm.X * speed;
                position.Y += norm.Y * speed;
            }
            else
            {
                // cannon ball has contacted
                active = false;
            }


            // cull the ones which last too long
            if (timeAlive >= 3f)
            {
                active = false;
            }
        }

        public void draw()
        {
            if (active)
            {
                // Drawn at the source ship's layer depth.
                Camera.drawRelative(ballTex, position, null, Color.White, 0f, new Vector2(0f, 0f), 1.0f, SpriteEffects.None, source.layerDepth);
            }
        }
    }
}

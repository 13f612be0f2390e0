/*
 * Draws stacked debug text lines when App.game.debug is set, and turns an exception into a message
 * box and a game exit. draw resets y to 50, and each displayDebug call draws at column x = 800 and
 * then moves y down by 30, so the eight lines land at y = 50, 80, 110 and so on up to 260.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
	class Debug
	{
		public static int y = 0;
		public static int x = 800;
		
		public static void draw ()
		{
			if (!App.game.debug)
				return;
			
			y = 50;

			displayDebug(String.Concat("Ship X,Y: ", App.ship.x, " ", App.ship.y));

			displayDebug(String.Concat("Camera X,Y: ", Camera.x, " ", Camera.y));

			displayDebug("Tile: " + App.ship.tileX.ToString() + ", " + App.ship.tileY.ToString());

			displayDebug(String.Concat("Time: ", Weather.time, " Darkness: ", Weather.darkness));

			displayDebug(String.Concat("Ping: ", LatencyWatcher.adjustedDiff));

			displayDebug(String.Concat("Query Count: ", App.mouseLock));

			displayDebug(String.Concat("Target Ship: ", App.ship.target));

            displayDebug(String.Concat("Move Modifier: ", App.ship.moveModifier));
		}
		public static void displayDebug (string text)
		{
			Misc.shadow(App.uiFont12, text, new Vector2(x, y), Color.White, false);

			y += 30;
		}
        public static void logException(Exception e)
        {
            // Timeouts are recognised by matching text in e.ToString(). Any other exception text
            // is bound to @text1 and sent with the user id concatenated into the query. Both
            // branches show a message box and then exit the game.
            if (e.ToString().Contains("The operation has timed out"))
            {
                App.MessageBox(new IntPtr(0), "The request has timed out.  Please reconnect.", "Server unresponsive", 0);
            }
            else
            {
                HTTP.safeQuery("INSERT INTO Exceptions (excText, usrID) VALUES(@text1, " + App.getID() + ");", e.ToString());
                App.MessageBox(new IntPtr(0), "The following error occured: \n" + e.Message, "Error occured", 0);
            }
            App.game.Exit();
        }
	}
}

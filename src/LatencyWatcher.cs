/*
 * Turns a start/finish tick pair into a ping figure and a bar of one to six dots. calculate stores
 * the tick difference. Each draw divides it by 10000 into adjustedDiff, which Debug also shows,
 * and picks a colour and count in 125-wide bands.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
	public class LatencyWatcher
	{
		static Texture2D pingGreen;
		static Texture2D pingYellow;
		static Texture2D pingRed;

		static bool show = true;

		/* Latency */
		public static long startTicks = 0;
		public static long finishTicks = 0;
		public static int adjustedDiff = 0;

		private static long tickDifference = 0;

		public static void loadContent ()
		{
			pingGreen = Misc.loadTex("Images/UI/ping_green");
			pingRed = Misc.loadTex("Images/UI/ping_red");
			pingYellow = Misc.loadTex("Images/UI/ping_yellow");
		}

		public static void draw ()
		{
			// Latency
			adjustedDiff = (int)(tickDifference / 10000);
			if (show)
			{
				Misc.shadow(App.uiFont12, "Ping:", new Vector2(5, 25), Color.White, false);

				if (adjustedDiff < 125)
				{
					drawPingBar(pingGreen, 1);
				}
				else if (adjustedDiff < 250)
				{
					drawPingBar(pingGreen, 2);
				}
				else if (adjustedDiff < 375)
				{
					drawPingBar(pingYellow, 3);
				}
				else if (adjustedDiff < 500)
				{
					drawPingBar(pingYellow, 4);
				}
				else if (adjustedDiff < 625)
				{
					drawPingBar(pingRed, 5);
				}
				else
				{
					drawPingBar(pingRed, 6);
				}
			}
		}
		static void drawPingBar (Texture2D tex, int num)
		{
			// Dots start at x 45 and step 5 pixels right, all at y 30.
			for (int iter = 1; iter <= num; ++iter)
			{
				Misc.draw(tex, 40 + (iter * 5), 30);
			}
		}
		public static void calculate ()
		{
			tickDifference = finishTicks - startTicks;
		}
	}
}

/*
 * Shows a top-ten leaderboard of players, ranked either by experience level or by gold. setData
 * fills three parallel ten-slot string arrays from a server query chosen by the rankExperience and
 * rankGold flags. The two sort buttons set those flags and call setData again, and loadContent
 * runs it once at the start. draw renders the panel only while Menu.current is rankings, marks the
 * active ranking with a level or gold icon, and drawText prints one row per slot.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections;


namespace MerchantSeas {
	public class Rankings {
		public static Texture2D tex;
		public static List<Element> buttonList = new List<Element>();
		public static int x = 320;
		public static int y = 95;
		/// <summary>
		/// sortGold and sortExperience set these two flags as a pair, so exactly one of them is
		/// true after either call. Experience is the default.
		/// </summary>
		public static bool rankGold = false;
		public static bool rankExperience = true;
		/// <summary>
		/// Parallel arrays indexed by rank minus one; slot i of each array belongs to the same
		/// player.
		/// </summary>
		public static string[] names = new string[10];
		public static string[] amount = new string[10];
		public static string[] nations = new string[10];
		
		
		public static  void loadContent() {
			tex = Misc.loadTex("Images/UI/rankings");

			Element.addToList(x, y, 48, 432, Element.TYPE.btnBrown, 1f, sortExperience, buttonList);
			Element.addToList(x, y, 208, 432, Element.TYPE.btnBrown, 1f, sortGold, buttonList);
			Element.addToList(x, y, 346, 7, Element.TYPE.btnX, 1f, hideRankings, buttonList);
			setData();
		}


		public static void update() {

		}


		public static void draw() {
			if (Menu.current == Menu.MENU.rankings) {
				Misc.draw(tex, x, y);

				foreach (Element b in buttonList) {
					b.draw();
				}
				if (rankExperience) Misc.draw(Tex.level24, x, y, 226, 32);
				if (rankGold) Misc.draw(Tex.gold24, x, y, 226, 32);
				drawText();
			}
		}


		public static  void drawText() {
			Misc.shadow(App.uiFont16, "#", new Vector2(x + 68, y + 43), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Player Name", new Vector2(x + 153, y + 43), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Nation", new Vector2(x + 295, y + 43), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Experience", new Vector2(x + 111, y + 448), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Gold", new Vector2(x + 272, y + 448), Color.Yellow, true, true);

			// Rows are 34 pixels apart starting at y + 95, so rank 10 (i = 9) lands at y + 401.
			// Empty slots print blank strings.
			for (int i = 0; i <= 9; i++) {
				Color c = Nation.getColor(nations[i]);
				Misc.shadow(App.uiFont12, "" + (i + 1), new Vector2(x + 69, y + 95 + i * 34), Color.Yellow, true, true);      // Rank
				Misc.shadow(App.uiFont12, names[i], new Vector2(x + 153, y + 95 + i * 34), Color.White, true, true);            // player name
				Misc.shadow(App.uiFont12, amount[i], new Vector2(x + 238, y + 95 + i * 34), Color.White, true, true);           // Experience or Gold
				Misc.shadow(App.uiFont12, nations[i], new Vector2(x + 292, y + 95 + i * 34), c, true, true);                    // Nation name in right color.
			}
		}
		
		
		public static void sortGold() {
			rankGold = true;
            rankExperience = false;
            setData();
		}
		
		
		public static void sortExperience() {
			rankGold = false;
            rankExperience = true;
            setData();
		}
		
		
		public static void hideRankings() {
            Menu.current = Menu.MENU.none;
		}
		

		public static void setData() {
            // Clear names, nations and amounts.
            for (int i = 0; i < 10; i++) {
				// Blanking every slot first means that when a query returns fewer than ten rows,
				// the leftover slots show nothing instead of entries from the previous ranking.
				names[i] = "";
				nations[i] = "";
				amount[i] = "";
			}
            // Update names, nations and amounts.
			Result r;
			int row = 0;
            if (rankExperience == true) {
				r = HTTP.query("SELECT usrName, usrNation, shpExperience FROM Ships JOIN Users USING (usrID) ORDER BY shpExperience DESC LIMIT 10;");
				
				foreach (Hashtable playerStats in r.rows) {
					names[row] = Misc.toString(playerStats["usrName"]);
					// usrNation is stored as an integer. It is cast to Nation.NAME so its enum
					// name can be shown and passed to Nation.getColor.
					nations[row] = ((Nation.NAME)Misc.toInt(playerStats["usrNation"])).ToString();
					int experience = Misc.toInt(playerStats["shpExperience"]);
					// The column shows the level that Ship.getLevel derives from the experience,
					// not the raw total.
					amount[row] = Ship.getLevel(experience).ToString();
					row++;
				}
			}
			if (rankGold == true) {
				r = HTTP.query("SELECT usrName, usrNation, shpGold FROM Ships JOIN Users USING (usrID) ORDER BY shpGold DESC LIMIT 10;");
				// row restarts at zero so the gold results overwrite the slots from the top.
				row = 0;
				
				foreach (Hashtable playerStats in r.rows) {
					names[row] = Misc.toString(playerStats["usrName"]);
					nations[row] = ((Nation.NAME)Misc.toInt(playerStats["usrNation"])).ToString();
					int gold = Misc.toInt(playerStats["shpGold"]);
					// Gold is shown in units of 10000, rounded to one decimal below 10 and to a
					// whole number from 10 upward. For example, 123456 becomes 12.3456 and shows
					// as 12, while 45678 becomes 4.5678 and shows as 4.6.
					float goldBars = (float)gold / 10000;
					goldBars = goldBars >= 10 ? (float)Math.Round(goldBars, 0) : (float)Math.Round(goldBars, 1);
					amount[row] = goldBars.ToString();
					row++;
				}
			}
		}
	}
}

/*
 * Shows the settings panel and keeps its six toggles in step with a Preferences row stored on the
 * server for the current player. loadContent places six toggle buttons in a column plus a close
 * button, each wired to a callback, and draw renders them only while Menu.current is the options
 * menu. Each toggle writes the negation of its App flag through HTTP.query and then calls
 * getOptions, which reads all six columns back into the App flags. The On/Off labels therefore
 * follow what the server returns, not a local flip.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace MerchantSeas {
    public class Options {
		private static Texture2D tex;
        /// <summary>
        /// x and y are passed to Element.addToList with each button's offsets, and they are also
        /// used for the panel texture and the label column.
        /// </summary>
        private static int x = 400;
        private static int y = 175;
        public static List<Element> buttonList = new List<Element>();
		
		
        public static void loadContent() {
			tex = Misc.loadTex("Images/UI/settings");
						
			// Button offsets start at 48 and step by 40, the same row spacing the labels use in
			// drawText.
			Element.addToList(x, y, 144, 48, Element.TYPE.btn64, 0.5f, toggleMusic, buttonList);
			Element.addToList(x, y, 144, 88, Element.TYPE.btn64, 0.5f, toggleEffects, buttonList);
			Element.addToList(x, y, 144, 128, Element.TYPE.btn64, 0.5f, toggleRain, buttonList);
			Element.addToList(x, y, 144, 168, Element.TYPE.btn64, 0.5f, toggleClouds, buttonList);
			Element.addToList(x, y, 144, 208, Element.TYPE.btn64, 0.5f, toggleDarkness, buttonList);
			Element.addToList(x, y, 144, 248, Element.TYPE.btn64, 0.5f, toggleFullscreen, buttonList);
			// The close button at offset (186, 7) calls hideOptions.
			Element.addToList(x, y, 186, 7, Element.TYPE.btnX, 0.5f, hideOptions, buttonList);
		}
		
		
		public static void update() {

        }
		
		
		public static void draw() {
			if (Menu.current == Menu.MENU.options) {
				Misc.draw(tex, x, y);
				
				foreach (Element b in buttonList) {
					b.draw();
				}
				drawText();
			}
        }
		
		
		/// <summary>
		/// Labels sit tabH pixels right of x and their On/Off state highlightW pixels right of x.
		/// Rows are placed from Menu.y rather than this class's y, at 64 plus 40 per row, so
		/// Fullscreen lands at Menu.y + 264.
		/// </summary>
		public static void drawText() {
            int tabH = 20;
            int highlightW = 176;

            Misc.shadow(App.uiFont12, "Music", new Vector2(x + tabH, Menu.y + 64), Color.White, false, true);
            Misc.shadow(App.uiFont12, "Sound Effects", new Vector2(x + tabH, Menu.y + 104), Color.White, false, true);
            Misc.shadow(App.uiFont12, "Rain Effect", new Vector2(x + tabH, Menu.y + 144), Color.White, false, true);
            Misc.shadow(App.uiFont12, "Cloud Layer", new Vector2(x + tabH, Menu.y + 184), Color.White, false, true);
			Misc.shadow(App.uiFont12, "Day/Night", new Vector2(x + tabH, Menu.y + 224), Color.White, false, true);
			Misc.shadow(App.uiFont12, "Fullscreen", new Vector2(x + tabH, Menu.y + 264), Color.White, false, true);

            // Each flag shows a yellow On or a red Off on the same row as its label. The flags
            // change only when getOptions reloads them.
            if (App.musicOn == true) {
                Misc.shadow(App.uiFont12, "On", new Vector2(x + highlightW, Menu.y + 64), Color.Yellow, true, true);
            } else {
                Misc.shadow(App.uiFont12, "Off", new Vector2(x + highlightW, Menu.y + 64), Color.Red, true, true);
            }
            if (App.effectsOn == true) {
                Misc.shadow(App.uiFont12, "On", new Vector2(x + highlightW, Menu.y + 104), Color.Yellow, true, true);
            } else {
                Misc.shadow(App.uiFont12, "Off", new Vector2(x + highlightW, Menu.y + 104), Color.Red, true, true);
            }
            if (App.showRain == true) {
                Misc.shadow(App.uiFont12, "On", new Vector2(x + highlightW, Menu.y + 144), Color.Yellow, true, true);
            } else {
                Misc.shadow(App.uiFont12, "Off", new Vector2(x + highlightW, Menu.y + 144), Color.Red, true, true);
            }
            if (App.showClouds == true) {
                Misc.shadow(App.uiFont12, "On", new Vector2(x + highlightW, Menu.y + 184), Color.Yellow, true, true);
            } else {
                Misc.shadow(App.uiFont12, "Off", new Vector2(x + highlightW, Menu.y + 184), Color.Red, true, true);
            }
            if (App.showDarkness == true) {
                Misc.shadow(App.uiFont12, "On", new Vector2(x + highlightW, Menu.y + 224), Color.Yellow, true, true);
            } else {
                Misc.shadow(App.uiFont12, "Off", new Vector2(x + highlightW, Menu.y + 224), Color.Red, true, true);
			}
			if (App.fullscreen == true) {
				Misc.shadow(App.uiFont12, "On", new Vector2(x + highlightW, Menu.y + 264), Color.Yellow, true, true);
			} else {
				Misc.shadow(App.uiFont12, "Off", new Vector2(x + highlightW, Menu.y + 264), Color.Red, true, true);
			}
		}

        public static void toggleMusic() {
            // The negated flag is concatenated into the SQL as C# bool text, True or False. The
            // local flag is not changed here; getOptions reloads it from the stored row.
            HTTP.query("UPDATE Preferences SET prfMusic=" + (! App.musicOn) + " WHERE usrID=" + App.ship.id + ";");
            getOptions();
        }

        public static void toggleEffects() {
			HTTP.query("UPDATE Preferences SET prfSound=" + (!App.effectsOn) + " WHERE usrID=" + App.ship.id + ";");
			getOptions();
        }

        public static void toggleRain() {
            HTTP.query("UPDATE Preferences SET prfRain=" + (! App.showRain) + " WHERE usrID=" + App.ship.id + ";");
            getOptions();
        }

        public static void toggleClouds() {
			HTTP.query("UPDATE Preferences SET prfClouds=" + (!App.showClouds) + " WHERE usrID=" + App.ship.id + ";");            
			getOptions();
        }

        public static void toggleDarkness() {
			HTTP.query("UPDATE Preferences SET prfDarkness=" + (!App.showDarkness) + " WHERE usrID=" + App.ship.id + ";");            
			getOptions();
        }
		
		
		public static void toggleFullscreen() {
			HTTP.query("UPDATE Preferences SET prfFullscreen=" + (!App.fullscreen) + " WHERE usrID=" + App.ship.id + ";");
			getOptions();
			// applyFullscreen is called only after getOptions has reloaded App.fullscreen from the
			// server.
			App.applyFullscreen();
		}
		
		
		/// <summary>
		/// Clearing Menu.current hides the panel, because draw renders it only while Menu.current
		/// equals options.
		/// </summary>
		public static void hideOptions() {
            Menu.current = Menu.MENU.none;
        }


        /// <summary>
        /// Selects the Preferences columns for App.ship.id and converts each one with Misc.toBool.
        /// The column names passed to r.get must match the ones in the SELECT.
        /// </summary>
        public static void getOptions() {
            Result r = HTTP.query("SELECT prfRain, prfClouds, prfMusic, prfSound, prfDarkness, prfFullscreen FROM Preferences WHERE usrID=" + App.ship.id + ";");
			App.musicOn = Misc.toBool(r.get("prfMusic"));
            App.effectsOn = Misc.toBool(r.get("prfSound"));
            App.showClouds = Misc.toBool(r.get("prfClouds"));
			App.showRain = Misc.toBool(r.get("prfRain"));
			App.showDarkness = Misc.toBool(r.get("prfDarkness"));
			App.fullscreen = Misc.toBool(r.get("prfFullscreen"));
		}
		
	}
}

/*
 * Central store of textures shared by the UI and the map. Most single textures are loaded in
 * static field initializers, which run no later than the class's first use, so Misc.loadTex must
 * already work by then. The port building buttons, the full-size goods sprites and two one-pixel
 * background fills are loaded later, in loadContent. Button art comes in sets of up, hover and
 * clicked states, and the port building buttons add a disabled state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
	public class Tex {
		/// <summary>
		/// The port building button textures are assigned only in loadContent, so they stay null
		/// until it has run.
		/// </summary>
		public static Texture2D btnSuppliesUp;
		public static Texture2D btnSuppliesHvr;
		public static Texture2D btnSuppliesClk;
		public static Texture2D btnSuppliesDisabled;
		public static Texture2D btnMarketUp;
		public static Texture2D btnMarketHvr;
		public static Texture2D btnMarketClk;
		public static Texture2D btnMarketDisabled;
		public static Texture2D btnShipyardUp;
		public static Texture2D btnShipyardHvr;
		public static Texture2D btnShipyardClk;
		public static Texture2D btnShipyardDisabled;
		public static Texture2D btnInvestorUp;
		public static Texture2D btnInvestorHvr;
		public static Texture2D btnInvestorClk;
		public static Texture2D btnInvestorDisabled;
		public static Texture2D btnTavernUp;
		public static Texture2D btnTavernHvr;
		public static Texture2D btnTavernClk;
		public static Texture2D btnTavernDisabled;
		public static Texture2D btnCastleUp;
		public static Texture2D btnCastleHvr;
		public static Texture2D btnCastleClk;
		public static Texture2D btnCastleDisabled;
		
		public static Texture2D btn56Up = Misc.loadTex("Images/buttons/btn_56");
		public static Texture2D btn56Hvr = Misc.loadTex("Images/buttons/btn_56_hvr");
		public static Texture2D btn56Clk = Misc.loadTex("Images/buttons/btn_56_clk");
		public static Texture2D btn64Up = Misc.loadTex("Images/buttons/btn_64");
		public static Texture2D btn64Hvr = Misc.loadTex("Images/buttons/btn_64_hvr");
		public static Texture2D btn64Clk = Misc.loadTex("Images/buttons/btn_64_clk");
		public static Texture2D btn80Up = Misc.loadTex("Images/buttons/btn_80");
		public static Texture2D btn80Hvr = Misc.loadTex("Images/buttons/btn_80_hvr");
		public static Texture2D btn80Clk = Misc.loadTex("Images/buttons/btn_80_clk");
		public static Texture2D btn110Up = Misc.loadTex("Images/buttons/btn_110");
		public static Texture2D btn110Hvr = Misc.loadTex("Images/buttons/btn_110_hvr");
		public static Texture2D btn110Clk = Misc.loadTex("Images/buttons/btn_110_clk");
		/// <summary>
		/// The btn133 set is loaded from the btn_large files rather than from numbered ones.
		/// </summary>
		public static Texture2D btn133Up = Misc.loadTex("Images/buttons/btn_large");
		public static Texture2D btn133Hvr = Misc.loadTex("Images/buttons/btn_large_hvr");
		public static Texture2D btn133Clk = Misc.loadTex("Images/buttons/btn_large_clk");
		public static Texture2D btnBrownUp = Misc.loadTex("Images/buttons/btn_brown");
		public static Texture2D btnBrownHvr = Misc.loadTex("Images/buttons/btn_brown_hvr");
		public static Texture2D btnBrownClk = Misc.loadTex("Images/buttons/btn_brown_clk");
		
		public static Texture2D btnTrans165 = Misc.loadTex("Images/Goods/select_good_165");
		public static Texture2D btnMarketSlotUp = Misc.loadTex("Images/UI/btn_market_up");
		public static Texture2D btnMarketSlotClk = Misc.loadTex("Images/UI/btn_market_clk");
		public static Texture2D xTex = Misc.loadTex("Images/buttons/btn_x");
		public static Texture2D xTexHvr = Misc.loadTex("Images/buttons/btn_x_hvr");
		public static Texture2D xTexClk = Misc.loadTex("Images/buttons/btn_x_clk");

		public static Texture2D sliderTex = Misc.loadTex("Images/UI/slider2");

        public static Texture2D arrowLeftUp = Misc.loadTex("Images/buttons/arrow_left");
        public static Texture2D arrowLeftHvr = Misc.loadTex("Images/buttons/arrow_left_hvr");
        public static Texture2D arrowLeftClk = Misc.loadTex("Images/buttons/arrow_left_clk");
        public static Texture2D arrowRightUp = Misc.loadTex("Images/buttons/arrow_right");
        public static Texture2D arrowRightHvr = Misc.loadTex("Images/buttons/arrow_right_hvr");
        public static Texture2D arrowRightClk = Misc.loadTex("Images/buttons/arrow_right_clk");

        public static Texture2D arrowUp = Misc.loadTex("Images/buttons/chat_arrow_up");
        public static Texture2D arrowUpHvr = Misc.loadTex("Images/buttons/chat_arrow_up_hvr");
        public static Texture2D arrowUpClk = Misc.loadTex("Images/buttons/chat_arrow_up_clk");
        public static Texture2D arrowDownUp = Misc.loadTex("Images/buttons/chat_arrow_down");
        public static Texture2D arrowDownHvr = Misc.loadTex("Images/buttons/chat_arrow_down_hvr");
        public static Texture2D arrowDownClk = Misc.loadTex("Images/buttons/chat_arrow_down_clk");

		/// <summary>
		/// level24 and gold24 are the icons Rankings draws to mark the active ranking.
		/// </summary>
		public static Texture2D level24 = Misc.loadTex("Images/UI/level_24");
		public static Texture2D gold24 = Misc.loadTex("Images/UI/gold_24");
        public static Texture2D anchor = Misc.loadTex("Images/icons/anchor2");
        public static Texture2D portArrow = Misc.loadTex("Images/icons/port_arrow");
		public static Texture2D entranceArrow = Misc.loadTex("Images/icons/entrance");
		public static Texture2D mapX = Misc.loadTex("Images/icons/entrance_circle2");
		public static Texture2D fog = Misc.loadTex("Images/map/fog2");
		public static Texture2D circleYellow = Misc.loadTex("Images/map/circle_yellow");
		public static Texture2D downArrowFlash = Misc.loadTex("Images/icons/down_arrow_flash");


        /// <summary>
        /// Holds one full-size sprite per Goods.TYPE value, including None. Goods.textures holds
        /// the 24-pixel versions under the same keys.
        /// </summary>
        public static Dictionary<Goods.TYPE, Texture2D> goods = new Dictionary<Goods.TYPE, Texture2D>();
		/// <summary>
		/// none_24 loads the same file that Goods.loadContent uses for TYPE.None.
		/// </summary>
		public static Texture2D none_24;

        /// <summary>
        /// Both background textures stay null until loadContent runs.
        /// </summary>
        public static Texture2D textBackground;
        public static Texture2D textDarkBackground;

		
        /// <summary>
        /// App.graphicsDeviceManager must already have a GraphicsDevice, because the two background
        /// textures are created on it here.
        /// </summary>
        public static void loadContent() {
            // Load goods sprites.
            foreach (Goods.TYPE i in Enum.GetValues(typeof(Goods.TYPE))) {
				// The asset path is built from the enum name, for example Images/Goods/Wood, so
				// renaming an enum member needs a matching asset.
				goods[i] = Misc.loadTex("Images/Goods/" + i.ToString());
			}
			none_24 = Misc.loadTex("Images/Goods/24/None_1_24");

			btnSuppliesUp  = Misc.loadTex("Images/buttons/btn_supplies"); 
			btnSuppliesHvr = Misc.loadTex("Images/buttons/btn_supplies_hvr"); 
			// The clicked state of the supplies, market and shipyard buttons reuses their up
			// image, while the investor, tavern and castle buttons reuse their hover image.
			btnSuppliesClk = Misc.loadTex("Images/buttons/btn_supplies");
			btnSuppliesDisabled = Misc.loadTex("Images/buttons/btn_supplies_disabled"); 
			btnMarketUp = Misc.loadTex("Images/buttons/btn_market"); 
			btnMarketHvr = Misc.loadTex("Images/buttons/btn_market_hvr");
			btnMarketClk = Misc.loadTex("Images/buttons/btn_market");
			btnMarketDisabled = Misc.loadTex("Images/buttons/btn_market_disabled"); 
			btnShipyardUp = Misc.loadTex("Images/buttons/btn_shipyard"); 
			btnShipyardHvr = Misc.loadTex("Images/buttons/btn_shipyard_hvr");
			btnShipyardClk = Misc.loadTex("Images/buttons/btn_shipyard");
			btnShipyardDisabled = Misc.loadTex("Images/buttons/btn_shipyard_disabled"); 
			btnInvestorUp = Misc.loadTex("Images/buttons/btn_investor"); 
			btnInvestorHvr = Misc.loadTex("Images/buttons/btn_investor_hvr");
			btnInvestorClk = Misc.loadTex("Images/buttons/btn_investor_hvr");
			btnInvestorDisabled = Misc.loadTex("Images/buttons/btn_investor_disabled"); 
			btnTavernUp = Misc.loadTex("Images/buttons/btn_pub");
			btnTavernHvr = Misc.loadTex("Images/buttons/btn_pub_hvr");
			btnTavernClk = Misc.loadTex("Images/buttons/btn_pub_hvr");
			btnTavernDisabled = Misc.loadTex("Images/buttons/btn_pub_disabled"); 
			btnCastleUp = Misc.loadTex("Images/buttons/btn_castle");
			btnCastleHvr = Misc.loadTex("Images/buttons/btn_castle_hvr");
			btnCastleClk = Misc.loadTex("Images/buttons/btn_castle_hvr");
			btnCastleDisabled = Misc.loadTex("Images/buttons/btn_castle_disabled");

            // Create single-pixel plain backgrounds for text areas.
            textBackground = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            // A 1x1 texture holds a single colour, so drawing it stretched over a rectangle fills
            // that area. textBackground is a light tan and textDarkBackground a dark brown.
            textBackground.SetData<Color>(new Color[] { new Color(206, 195, 170) });
            textDarkBackground = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            textDarkBackground.SetData<Color>(new Color[] { new Color(123, 74, 41) });

		}
    }
}

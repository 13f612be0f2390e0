/*
 * Holds per-good lookup tables shared across the game. loadContent fills a 24-pixel icon for every
 * TYPE value, including None, and fixed sell and buy prices for each good other than None, then
 * files both price tables under basePrices keyed by Market.PORTACTION.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
	public class Goods {
		/// <summary>
		/// The explicit numbering gives Wood through Cloth the values 1 to 4 and Weapons through
		/// Glassware the values 6 to 11, and these integers are what a cast to or from this enum
		/// yields.
		/// </summary>
		public enum TYPE { None, Wood, Grain, Fish, Cloth, Weapons = 6, Carpet, Art, Silver, Gold, Glassware };
		// None is used when a good is not in the bay.
		public static Dictionary<Goods.TYPE, Texture2D> textures = new Dictionary<TYPE, Texture2D>();
		public static Dictionary<Goods.TYPE, int> sellPrices = new Dictionary<Goods.TYPE, int>();
		public static Dictionary<Goods.TYPE, int> buyPrices = new Dictionary<Goods.TYPE, int>();
		public static Dictionary<Market.PORTACTION, Dictionary<Goods.TYPE, int>> basePrices = new Dictionary<Market.PORTACTION, Dictionary<TYPE, int>>();

		public static void loadContent() {
			foreach (TYPE i in Enum.GetValues(typeof(TYPE))) {
				textures[i] = Misc.loadTex("Images/Goods/24/" + i.ToString() + "_1_24");
			}
			sellPrices[TYPE.Wood] = 4;
			sellPrices[TYPE.Grain] = 9;
			sellPrices[TYPE.Fish] = 13;
			sellPrices[TYPE.Glassware] = 19;
			sellPrices[TYPE.Cloth] = 26;
			sellPrices[TYPE.Weapons] = 32;
			sellPrices[TYPE.Carpet] = 38;
			sellPrices[TYPE.Art] = 45;
			sellPrices[TYPE.Silver] = 73;
			sellPrices[TYPE.Gold] = 126;
			// Each buy price sits above the matching sell price; Wood, for example, buys at 7
			// against a sell price of 4, a spread of 3.
			buyPrices[TYPE.Wood] = 7;
			buyPrices[TYPE.Grain] = 14;
			buyPrices[TYPE.Fish] = 21;
			buyPrices[TYPE.Glassware] = 29;
			buyPrices[TYPE.Cloth] = 38;
			buyPrices[TYPE.Weapons] = 46;
			buyPrices[TYPE.Carpet] = 54;
			buyPrices[TYPE.Art] = 63;
			buyPrices[TYPE.Silver] = 93;
			buyPrices[TYPE.Gold] = 156;
			// basePrices stores references to the two dictionaries, not copies, so later edits to
			// buyPrices or sellPrices also show through basePrices.
			basePrices[Market.PORTACTION.Buy] = buyPrices;
			basePrices[Market.PORTACTION.Sell] = sellPrices;
		}

	}
}

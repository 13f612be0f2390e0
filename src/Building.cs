/*
 * Models a town building that swaps between a plain and a highlighted texture while the mouse is
 * over it, shows a tooltip naming it, and carries a click handler. The base constructor sets the
 * position, a placeholder texture, a do-nothing click handler and default name and type. Each
 * subclass constructor then loads its two textures from a path built from the building kind and
 * the TYPE passed in, sets its NAME, and usually sets a click handler and a centre offset pair
 * that differs for Desert. update must run before draw each frame, because draw relies on tex and
 * hovered as update leaves them.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace MerchantSeas
{
	public class Building
	{
		public delegate void ClickFunction();

		public int x;
		public int y;
		/// <summary>
		/// Texture actually drawn; update replaces it every frame with texHighlight or
		/// texNoHighlight, so the placeholder from the constructor only shows before the first
		/// update.
		/// </summary>
		public Texture2D tex;
		public Texture2D texNoHighlight;
		public Texture2D texHighlight;
		public bool hovered = false;
		/// <summary>
		/// Zero in the base constructor; each subclass sets centerX and centerY from fixed numbers
		/// chosen by TYPE.
		/// </summary>
		public int centerX;
		public int centerY;
		/// <summary>
		/// Defaults to nothing, so invoking it on a plain Building or a TownHouse has no effect.
		/// </summary>
		public ClickFunction clickFunc;
		public TYPE type;
		public NAME name;

		public Building (int x, int y) {
			this.x = x;
			this.y = y;
			this.tex = Tex.none_24;
			this.centerX = 0;
			this.centerY = 0;
			this.name = NAME.Building;

			this.clickFunc = new ClickFunction(nothing);
			this.type = TYPE.None;
		}

		/// <summary>
		/// Leaves every field at its default, so tex and clickFunc stay null and update will later
		/// assign tex from two null textures.
		/// </summary>
		public Building () {
		}

		/// <summary>
		/// The enum name is concatenated into asset paths, e.g. TownHouse with Grass loads
		/// "Images/building/house_Grass" and "Images/building/house_Grass_highlight".
		/// </summary>
		public enum TYPE {
			None,
			Grass,
			Desert,
			Snow
		}

		/// <summary>
		/// ToString of these values is the tooltip text, except where draw substitutes a different
		/// label.
		/// </summary>
		public enum NAME {
			Building,
			House,
			Shipyard,
			Tavern,
			Market,
			Investor,
			Supplier,
			Castle
		}

		public void update () {
			// While Port.currentStore is non-null, every building shows its plain texture and no
			// tooltip, even under the mouse.
			if (MouseHandler.isOverBuilding(this) && Port.currentStore == null) {
				tex = texHighlight;
				hovered = true;
			} else {
				tex = texNoHighlight;
				hovered = false;
			}
		}

		public void draw () {
			Misc.draw(tex, x, y);
			if (hovered) {
				// This local hides the field; Investor is shown as "Town Hall", Supplier as
				// "Supplies Store", and any other value by its enum name, e.g. "Shipyard".
				string name = this.name.ToString();
				if (this.name == NAME.House) {
					name = "House";
				} else if (this.name == NAME.Investor) {
					name = "Town Hall";
				} else if (this.name == NAME.Supplier) {
					name = "Supplies Store";
				}
				// The tooltip is placed 20 pixels above the mouse position.
				Misc.drawTooltip(name, MouseHandler.pos.X, MouseHandler.pos.Y - 20, true);
			}
		}

		/// <summary>
		/// Default click target installed by the base constructor.
		/// </summary>
		public void nothing ()
		{
		}
	}

	/// <summary>
	/// Sets no click handler, so clicking a house runs nothing; Desert houses use offsets 45,68 and
	/// all other types 60,50.
	/// </summary>
	public class TownHouse : Building {
		public TownHouse (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/house_" + type);
			texHighlight = Misc.loadTex("Images/building/house_" + type + "_highlight");
			name = NAME.House;
			if (type == TYPE.Desert) {
				this.centerX = 45;
				this.centerY = 68;
			} else {
				this.centerX = 60;
				this.centerY = 50;
			}
		}
	}

	public class TownShipyard : Building {
		public TownShipyard (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/shipyard_" + type);
			texHighlight = Misc.loadTex("Images/building/shipyard_" + type + "_highlight");
			name = NAME.Shipyard;
			clickFunc = new ClickFunction(UI.enterShipyardWrapper);
			if (type == TYPE.Desert) {
				this.centerX = 60;
				this.centerY = 117;
			} else {
				this.centerX = 58;
				this.centerY = 90;
			}
		}
	}

	public class TownCastle : Building {
		/// <summary>
		/// The type argument is ignored: every castle loads the same two textures and uses the same
		/// offsets.
		/// </summary>
		public TownCastle (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/castle");
			texHighlight = Misc.loadTex("Images/building/castle_highlight");
			name = NAME.Castle;
			clickFunc = new ClickFunction(UI.enterCastleWrapper);
			this.centerX = 343;
			this.centerY = 44;
		}
	}
	public class TownTavern : Building {
		public TownTavern (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/pub_" + type);
			texHighlight = Misc.loadTex("Images/building/pub_" + type + "_highlight");
			name = NAME.Tavern;
			clickFunc = new ClickFunction(UI.enterTavernWrapper);
			if (type == TYPE.Desert) {
				this.centerX = 85;
				this.centerY = 115;
			} else {
				this.centerX = 52;
				this.centerY = 103;
			}
		}
	}

	public class TownMarket : Building {
		public TownMarket (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/market_" + type);
			texHighlight = Misc.loadTex("Images/building/market_" + type + "_highlight");
			name = NAME.Market;
			clickFunc = new ClickFunction(UI.enterMarketWrapper);
			if (type == TYPE.Desert) {
				this.centerX = 65;
				this.centerY = 91;
			} else {
				this.centerX = 63;
				this.centerY = 70;
			}
		}
	}

	public class TownInvestor : Building {
		public TownInvestor (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/investor_" + type);
			texHighlight = Misc.loadTex("Images/building/investor_" + type + "_highlight");
			name = NAME.Investor;
			clickFunc = new ClickFunction(UI.enterInvestorWrapper);
			if (type == TYPE.Desert) {
				this.centerX = 52;
				this.centerY = 83;
			} else {
				this.centerX = 63;
				this.centerY = 80;
			}
		}
	}

	public class TownSupplier : Building {
		public TownSupplier (int x, int y, TYPE type) : base(x, y) {
			texNoHighlight = Misc.loadTex("Images/building/supplies_" + type);
			texHighlight = Misc.loadTex("Images/building/supplies_" + type + "_highlight");
			name = NAME.Supplier;
			// Unlike the other buildings, this handler is UI.enterSuppliesStore itself, not a
			// Wrapper method.
			clickFunc = new ClickFunction(UI.enterSuppliesStore);
			if (type == TYPE.Desert) {
				this.centerX = 72;
				this.centerY = 60;
			} else {
				this.centerX = 95;
				this.centerY = 50;
			}
		}
	}
}

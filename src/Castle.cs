/*
 * Runs the castle store screen, where the player can view paged tables of allied ports or bounties
 * and a list of relations for the nation that Port.capitals maps the nearby port to. loadContent
 * creates the menu buttons and page arrows, and three of those buttons hand a fetch method to
 * Threaded.call. Each fetch method builds a new list, stores it, and then sets message,
 * displayType and infoPan. draw and drawText read those fields on every frame and pick the table
 * to render from displayType, while pageNumber and pageSize are shared by both paged tables and by
 * the arrow handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
	
	public class Castle : Store {

		/// <summary>
		/// Selects which table drawText renders; none draws only the menu and the message.
		/// </summary>
		public enum INFOTYPE { none, alliedPorts, bounties, relations }

		/// <summary>
		/// drawRelations reassigns this to one of the three textures below before it draws each
		/// row, so its starting value only matters before any relations are drawn.
		/// </summary>
		public static Texture2D trendImg = Misc.loadTex("Images/icons/trend_neutral");
		public static Texture2D trendUp = Misc.loadTex("Images/icons/trend_up");
		public static Texture2D trendDown = Misc.loadTex("Images/icons/trend_down");
		public static Texture2D trendNeutral = Misc.loadTex("Images/icons/trend_neutral");

		public Button leftArrow;
		public Button rightArrow;

		/// <summary>
		/// Each list is replaced in one assignment by its fetch method and is never edited in
		/// place, so draw code reading the field sees a complete list.
		/// </summary>
		public List<PortInfo> alliedPorts = new List<PortInfo>();
		public List<UserInfo> bountyList = new List<UserInfo>();
		public List<RelationsInfo> relationsList = new List<RelationsInfo>();

		public INFOTYPE displayType = INFOTYPE.none;

		/// <summary>
		/// All three panels load the same image; infoPan points at whichever one the current view
		/// set.
		/// </summary>
		public Texture2D portInfoPan = Misc.loadTex("Images/stores/alliedports_info_pan");
		public Texture2D bountyInfoPan = Misc.loadTex("Images/stores/alliedports_info_pan");
		public Texture2D relationsInfoPan = Misc.loadTex("Images/stores/alliedports_info_pan");
		
		public Texture2D infoPan = null;

		/// <summary>
		/// This value counts from one and is shared by the allied-port and bounty tables. Page n
		/// covers list indices (n-1)*pageSize through n*pageSize-1, so page 2 with a size of 5
		/// shows indices 5 to 9.
		/// </summary>
		public int pageNumber = 1;
		public int pageSize = 5;

		public Castle(int portID)
			: base(282, 125, 300) {
			message = wrap("What business do you have at the castle?  I can give you some information, but the king does not meet with commoners.");
			// Setting infoPan here means the panel backdrop is drawn before any menu choice is
			// made.
			infoPan = portInfoPan;
		}


		public override void loadContent() {
			// Load the images and their click mapping.
			tex = Misc.loadTex("Images/stores/castle");

			// Load the buttons.
			Element.addToList(x, y, 336, 219, Element.TYPE.btn110, 1F, new ThreadStart(none), buttonList);
			// Buttons sit 40 pixels apart at y offsets 219 to 379, and drawText draws their
			// captions separately, 15 pixels lower, so moving a button means moving its caption
			// too. The two buttons bound to none do nothing.
			Element.addToList(x, y, 336, 259, Element.TYPE.btn110, 1F, new ThreadStart(getAlliedPortsWrapper), buttonList);
			Element.addToList(x, y, 336, 299, Element.TYPE.btn110, 1F, new ThreadStart(getRelationsWrapper), buttonList);
			Element.addToList(x, y, 336, 339, Element.TYPE.btn110, 1F, new ThreadStart(none), buttonList);
			Element.addToList(x, y, 336, 379, Element.TYPE.btn110, 1F, new ThreadStart(getBountiesWrapper), buttonList);

			// Both arrows start disabled, and draw enables them once a paged view is showing; the
			// scroll handlers clamp pageNumber on their own.
			leftArrow = Element.addToList(x, y, 16, 393, Element.TYPE.arrowLeft, 0.5F, new ThreadStart(scrollLeft), buttonList);
			rightArrow = Element.addToList(x, y, 281, 393, Element.TYPE.arrowRight, 0.5F, new ThreadStart(scrollRight), buttonList);
			leftArrow.disabled = true;
			rightArrow.disabled = true;

			Element.addToList(x, y, 425, 5, Element.TYPE.btnX, 1F, new ThreadStart(Port.leaveStore), buttonList);
		}


		public override void update() {
		}


		public override void draw() {
			// Make sure this is the current store.
			if (Port.currentStore is Castle) {
				// Draw order sets the layering: background, portrait, info panel, buttons, text,
				// and hover images on top.
				Misc.draw(tex, x, y);
				Texture2D portrait = Port.getPortrait(App.ship.port, NPC.TYPE.castle);
				Misc.draw(portrait, x, y, 8F, 8F);

				if (infoPan != null) {
					Misc.draw(infoPan, x, y, 0F, 156F);
				}

				// The arrows are enabled here on every frame of a paged view, and nothing in this
				// class disables them again. After a switch to relations they stay enabled, but
				// scrollRight counts one page there and does not advance.
				if (displayType == INFOTYPE.alliedPorts || displayType == INFOTYPE.bounties) {
					leftArrow.disabled = false;
					rightArrow.disabled = false;
				}

				// Draw the buttons.
				foreach (Element button in buttonList) {
					button.draw();
				}

				// Draw the text and the figures.
				// Textures and buttons are just the "trimmings" here, the main display is the text.
				drawText();

				// Draw all the hover images.
				foreach (HoverImage hi in hoverImages) {
					hi.draw();
				}
			}
		}


		public void drawText() {
			// Write the store name.
			Misc.shadow(App.uiFont14, "Castle", new Vector2(x + 271, y + 22), Color.Yellow, true, true);

			// Write the message.
			Misc.shadow(App.uiFont14, message, new Vector2(x + 132, y + 44), Color.White);

			// Buttons
			Misc.shadow(App.uiFont14, "Information", new Vector2(x + 391, y + 181), Color.White, true, true);
			// Captions line up with the loadContent buttons; gray marks the two that do nothing
			// and yellow marks the three that load a view.
			Misc.shadow(App.uiFont10, "Meet King", new Vector2(x + 391, y + 234), Color.Gray, true, true);
			Misc.shadow(App.uiFont10, "Influence", new Vector2(x + 391, y + 274), Color.Yellow, true, true);
			Misc.shadow(App.uiFont10, "Relations", new Vector2(x + 391, y + 314), Color.Yellow, true, true);
			Misc.shadow(App.uiFont10, "Trade Company", new Vector2(x + 391, y + 354), Color.Gray, true, true);
			Misc.shadow(App.uiFont10, "Bounties", new Vector2(x + 391, y + 394), Color.Yellow, true, true);

			// Each fetch method sets displayType only after storing its list, so the table chosen
			// here already has its data.
			if (displayType == INFOTYPE.alliedPorts) {
				drawAlliedPorts();
			} else if (displayType == INFOTYPE.bounties) {
				drawBounties();
			} else if (displayType == INFOTYPE.relations) {
				drawRelations();
			}
		}


		/// <summary>
		/// The click handler only passes getAlliedPorts to Threaded.call, and the query work
		/// happens in that call.
		/// </summary>
		public void getAlliedPortsWrapper() {
			Threaded.call(new ThreadStart(getAlliedPorts));
		}


		public void getBountiesWrapper() {
			Threaded.call(new ThreadStart(getBounties));
		}


		public void getRelationsWrapper() {
			Threaded.call(new ThreadStart(getRelations));
		}


		public void getAlliedPorts() {
			List<PortInfo> ports = new List<PortInfo>();
			// The page resets before the new list is swapped in, so the new list is never shown at
			// a page past its end.
			pageNumber = 1;
			Nation.NAME home = Port.capitals[App.ship.getNearbyPort()];

			foreach (Port.NAME p in Enum.GetValues(typeof(Port.NAME))) {
				// Every Port.NAME value is checked, and the ports whose ally is home are kept
				// along with their level and loyalty.
				if (Port.allies[p] == home) {
					ports.Add(new PortInfo(p, Port.levels[p], Port.loyalties[p]));
				}
			}

			// Sort the allies before they are shown.
			ports.Sort();
			// Sort uses PortInfo.CompareTo, which orders by level from highest to lowest, so
			// levels 3, 7, 5 become 7, 5, 3.
			alliedPorts = ports;

			message = wrap("These are the ports throughout the world that are under our influence.");
			// displayType changes last, so drawText switches views only once alliedPorts and
			// message hold the new data.
			displayType = INFOTYPE.alliedPorts;
			infoPan = portInfoPan;
		}


		public void getRelations() {
			// This local shadows the field until the assignment below, so the drawn list is
			// replaced only after every row is read.
			List<RelationsInfo> relationsList = new List<RelationsInfo>();
			Nation.NAME home = Port.capitals[App.ship.getNearbyPort()];

			// The query returns rows where home is on either side, so each row is one relation
			// between home and another nation.
			Result r = HTTP.query("SELECT rlnNation1, rlnNation2, rlnStatus, rlnTrend FROM Relations WHERE rlnNation1 = " + (int)home + " OR rlnNation2 = " + (int)home);
			foreach (System.Collections.Hashtable row in r.rows) {
				Nation.NAME nation1 = (Nation.NAME)Misc.toInt(row["rlnNation1"]);
				Nation.NAME nation2 = (Nation.NAME)Misc.toInt(row["rlnNation2"]);
				int status = Misc.toInt(row["rlnStatus"]);
				int trend = Misc.toInt(row["rlnTrend"]);
				relationsList.Add(new RelationsInfo(nation1, nation2, status, trend));
			}

			this.relationsList = relationsList;
			message = wrap("These are our current relations with the other nations:");
			displayType = INFOTYPE.relations;
			infoPan = relationsInfoPan;
		}


		public void drawAlliedPorts() {
			Misc.shadow(App.uiFont12, "Port Name", new Vector2(x + 80, y + 175), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Level", new Vector2(x + 190, y + 175), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Loyalty", new Vector2(x + 272, y + 175), Color.Yellow, true, true);

			// getLastPage never returns less than one, so an empty list reads Page 1 of 1.
			int numberOfPages = getLastPage(alliedPorts.Count);
			Misc.shadow(App.uiFont10, "Page " + pageNumber + " of " + numberOfPages, new Vector2(x + 159, y + 404), Color.White, true, true);

			int offset = 0;
			// Every port name uses the color of the ship's current port rather than a color per
			// port.
			Color myColor = Port.getColor(App.ship.port);

			foreach (PortInfo pi in alliedPorts) {
				// IndexOf matches by reference because PortInfo does not override Equals, so each
				// entry finds its own position; entries outside the current page are skipped.
				int index = alliedPorts.IndexOf(pi);
				int minShowing = (pageNumber - 1) * pageSize;
				int maxShowing = minShowing + pageSize;
				if (index >= minShowing && index < maxShowing) {
					Misc.shadow(App.uiFont12, "" + pi.name, new Vector2(x + 80, y + 213 + offset), myColor, true, true);
					Misc.shadow(App.uiFont12, "" + pi.level, new Vector2(x + 190, y + 213 + offset), Color.White, true, true);
					Misc.shadow(App.uiFont12, "" + pi.loyalty, new Vector2(x + 272, y + 213 + offset), Color.White, true, true);
					// Each shown row moves 38 pixels down, so five rows span offsets 0 to 152.
					offset += 38;
				}
			}
		}


		public void drawRelations() {
			Misc.shadow(App.uiFont12, "Nation", new Vector2(x + 80, y + 175), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Trend", new Vector2(x + 190, y + 175), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Status", new Vector2(x + 272, y + 175), Color.Yellow, true, true);

			Nation.NAME myNation = Port.capitals[App.ship.getNearbyPort()];

			int offset = 0;
			// Relations are not paged, and every row is drawn 38 pixels apart.
			foreach (RelationsInfo ri in relationsList) {
				// RelationsInfo stores the smaller enum value first, so the code tests which side
				// is myNation instead of assuming a position.
				Nation.NAME otherNation = (ri.nation1 == myNation ? ri.nation2 : ri.nation1);

				Color nationColor = Nation.getColor(otherNation);

				String status = "Neutral";
				Color color = Color.White;

				// The thresholds are strict: 91 and up is Close, 71 to 90 Friendly, 36 to 70
				// Neutral, 21 to 35 Hostile, and 20 or below Hated, so exactly 35 reads Hostile.
				if (ri.relations > 90) {
					status = "Close";
					color = Color.Green;
				} else if (ri.relations > 70) {
					status = "Friendly";
					color = Color.Green;
				} else if (ri.relations > 35) {
					status = "Neutral";
					color = Color.White;
				} else if (ri.relations > 20) {
					status = "Hostile";
					color = Color.Red;
				} else {
					status = "Hated";
					color = Color.Red;
				}

				// Only the sign of trend picks the icon.
				if (ri.trend == 0) {
					trendImg = trendNeutral;
				} else if (ri.trend > 0) {
					trendImg = trendUp;
				} else if (ri.trend < 0) {
					trendImg = trendDown;
				}

				Misc.shadow(App.uiFont12, "" + otherNation, new Vector2(x + 80, y + 213 + offset), nationColor, true, true);
				Misc.drawTex(trendImg, new Vector2(x + 190, y + 215 + offset), Color.White, true, true);
				Misc.shadow(App.uiFont12, status, new Vector2(x + 272, y + 213 + offset), color, true, true);
				offset += 38;
			}
		}


		public void getBounties() {
			List<UserInfo> users = new List<UserInfo>();
			pageNumber = 1;
			Nation.NAME home = Port.capitals[App.ship.getNearbyPort()];
			Result r = HTTP.query("SELECT bntAmount, usrName, usrNation, shpExperience FROM Bounties JOIN Users USING (usrID) JOIN Ships USING (usrID) WHERE bntNation = " + (int)home);
			foreach (System.Collections.Hashtable row in r.rows) {
				string name = Misc.toString(row["usrName"]);
				// The stored experience is turned into a level through Ship.getLevel before it is
				// shown.
				int level = Ship.getLevel(Misc.toInt(row["shpExperience"]));
				Nation.NAME nation = (Nation.NAME)Misc.toInt(row["usrNation"]);
				int amount = Misc.toInt(row["bntAmount"]);
				users.Add(new UserInfo(name, level, nation, amount));
			}

			// UserInfo.CompareTo sorts the largest bounty first.
			users.Sort();
			bountyList = users;

			message = wrap("Our nation will pay for the apprehension of the following people:");
			displayType = INFOTYPE.bounties;
			infoPan = bountyInfoPan;
		}


		public void drawBounties() {
			Misc.shadow(App.uiFont12, "Name", new Vector2(x + 80, y + 175), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Level", new Vector2(x + 190, y + 175), Color.Yellow, true, true);
			Misc.shadow(App.uiFont12, "Reward", new Vector2(x + 272, y + 175), Color.Yellow, true, true);

			int numberOfPages = getLastPage(bountyList.Count);
			Misc.shadow(App.uiFont10, "Page " + pageNumber + " of " + numberOfPages, new Vector2(x + 159, y + 404), Color.White, true, true);

			int offset = 0;
			foreach (UserInfo user in bountyList) {

				Color nationColor = Nation.getColor(user.nation);
				// The paging here matches drawAlliedPorts, and reference equality again gives each
				// user its own index.
				int index = bountyList.IndexOf(user);
				int minShowing = (pageNumber - 1) * pageSize;
				int maxShowing = minShowing + pageSize;
				if (index >= minShowing && index < maxShowing) {

					Misc.shadow(App.uiFont12, "" + user.name, new Vector2(x + 80, y + 213 + offset), nationColor, true, true);
					Misc.shadow(App.uiFont12, "" + user.level, new Vector2(x + 190, y + 213 + offset), Color.White, true, true);
					Misc.shadow(App.uiFont12, "" + user.bounty, new Vector2(x + 272, y + 213 + offset), Color.White, true, true);
					offset += 38;
				}
			}
		}


		public int getLastPage(int count) {
			// This is the ceiling of count over pageSize, with at least one page. For example, 11
			// items give 10/5+1 = 3, 10 give 9/5+1 = 2, and 0 give -1/5+1 = 1, because integer
			// division truncates toward zero.
			return (count - 1) / pageSize + 1;
		}


		/// <summary>
		/// This is the click target for the buttons that have no action.
		/// </summary>
		public void none() {
		}

		
		public void scrollLeft() {
			// Stops at page 1, the first page.
			if (pageNumber > 1) {
				pageNumber--;
			}
		}


		public void scrollRight() {
			// For any view other than allied ports or bounties the count stays at 1, so the page
			// does not advance.
			int numberPages = 1;
			if (displayType == INFOTYPE.alliedPorts) {
				numberPages = getLastPage(alliedPorts.Count);
			} else if (displayType == INFOTYPE.bounties) {
				numberPages = getLastPage(bountyList.Count);
			}
			if (pageNumber < numberPages) {
				pageNumber++;
			}
		}
	}
}

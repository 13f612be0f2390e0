/*
 * Holds all port state in static tables and runs the in-town screen for whichever port
 * App.ship.port names. loadContent first gives every port default entries, then fills the fixed
 * layout data (capitals, map cells, town types, textures, buildings), and finally calls
 * getPortData to load investments, levels and alliances from HTTP queries. getPortData must run
 * after investmentRanks is allocated. update, draw and drawStores act only on the docked port,
 * passing control to its buildings and to the open Store. enterPort and leavePort write the ship's
 * port id (0 when at sea) into the Locations table, and leaveStore closes the store and records
 * lastExit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections;
using System.Collections.Generic;

namespace MerchantSeas
{
    /// <summary>
    /// Static-only class: nothing here depends on an instance, and every table is filled by
    /// loadContent before the per-frame methods read it.
    /// </summary>
    public class Port {
        #region Fields

        /// <summary>
        /// Amount each nation has invested in each port. loadContent zeroes every port-by-nation
        /// pair, so a lookup for any pair succeeds even when the server returns no row for it.
        /// </summary>
        static public Dictionary<PortAndNation, int> investments = new Dictionary<PortAndNation, int>();
        /// <summary>
        /// Maps whole-number grid cells to the port at that cell, or NAME.None. Keys are float
        /// vectors, so a lookup only matches if it uses the same integer coordinates that
        /// setPortLocs stored.
        /// </summary>
        static public Dictionary<Vector2, NAME> locs = new Dictionary<Vector2, NAME>();
        /// <summary>
        /// Filled only from server rows in getPortData, so a port with no Investments row has no
        /// entry here or in levelMax and waitress.
        /// </summary>
        static public Dictionary<NAME, int> levels = new Dictionary<NAME, int>();
        static public Dictionary<NAME, int> levelMax = new Dictionary<NAME, int>();
        static public Dictionary<NAME, TYPE> types = new Dictionary<NAME, TYPE>();
        static public Dictionary<NAME, Texture2D> textures = new Dictionary<NAME, Texture2D>();
        /// <summary>
        /// Grid position of each port on the map. setPortLocs defaults every name to (0,0), and
        /// NAME.None keeps that value.
        /// </summary>
        static public Dictionary<NAME, Vector2> locVecs = new Dictionary<NAME, Vector2>();
        /// <summary>
        /// Nation whose capital the port is. Every other port is Neutral; getAllyString and castle
        /// portraits read this table.
        /// </summary>
        static public Dictionary<NAME, Nation.NAME> capitals = new Dictionary<NAME, Nation.NAME>();
        static public Dictionary<NAME, Waitress.NAME> waitress = new Dictionary<NAME, Waitress.NAME>();
        /// <summary>
        /// Nation the port is allied with. It is defaulted to Neutral for every port at load, then
        /// overwritten by prtAlly values from the server.
        /// </summary>
        static public Dictionary<NAME, Nation.NAME> allies = new Dictionary<NAME, Nation.NAME>();
		static public Dictionary<NAME, LOYALTY> loyalties = new Dictionary<NAME, LOYALTY>();
        /// <summary>
        /// Clickable town buildings per port. Every name, None included, gets a list, so update and
        /// draw can index it without checking.
        /// </summary>
        static public Dictionary<NAME, List<Building>> buildings = new Dictionary<NAME, List<Building>>();
        static public int minInvestment = 10000;
        /// <summary>
        /// Store whose screen is open. It is null when no store is shown, and leaveStore and
        /// leavePort reset it to null.
        /// </summary>
        static public Store currentStore = null;
        /// <summary>
        /// While true, draw covers the town with UI.blackLayer so the store screen stands out.
        /// </summary>
        static public bool inStore = false;
        #endregion

        #region enums

		public enum LOYALTY {
            None,
            Low,
            Moderate,
            High,
		}

        /// <summary>
        /// The integer values are the prtID values used by the server tables: getPortData casts
        /// prtID straight to this enum and uses it as the first index of investmentRanks. The
        /// members are declared out of numeric order but together cover 0 to 17 exactly once.
        /// Syracuse takes 1 implicitly after None.
        /// </summary>
        public enum NAME {
            None,
            Syracuse,
            Valencia = 4,
            Barcelona = 6,
            Genoa = 7,
            Ragusa = 9,
            Venice = 10,
            Athens = 12,
            Istanbul = 13,
            Naples = 8,
            Tunis = 2,
            Ceuta = 3,
            Alexandria = 15,
            Candia = 11,
            Palma = 5,
            Nicosia = 14,
            Trebizond = 16,
            Azov = 17,
        }

        /// <summary>
        /// Starts at 1, so a defaulted TYPE value of 0 matches no member. setPortTypes gives no
        /// entry for NAME.None.
        /// </summary>
        public enum TYPE {
            seaside = 1,
            italian,
            cultured,
            desert,
            island,
            snow
        }
        #endregion

        #region Load content methods

        /// <summary>
        /// Number of NAME members, 18. Since the values run 0 to 17, every port id is a valid first
        /// index of investmentRanks.
        /// </summary>
        static public int count;
        /// <summary>
        /// Nations in order of investment per port: [portId, rank], with rank starting at 1, as
        /// filled by getPortData. Column 0 is never written there.
        /// </summary>
        static public Nation.NAME[,] investmentRanks;
        /// <summary>
        /// The order matters. Defaults come first so the server rows in getPortData only overwrite
        /// existing entries. investmentRanks is allocated before getPortData indexes it.
        /// </summary>
        static public void loadContent() {
            count = Enum.GetValues(typeof(NAME)).Length;
            investmentRanks = new Nation.NAME[count, 4];

            // Every port, None included, gets a zero investment for every nation, a Neutral ally
            // and no loyalty. This makes later lookups safe for ports the server does not mention.
            foreach (Port.NAME portName in Enum.GetValues(typeof(Port.NAME))) {
                foreach (Nation.NAME nation in Enum.GetValues(typeof(Nation.NAME))) {
                    PortAndNation portAndNation = new PortAndNation(portName, nation);
                    investments[portAndNation] = 0;
                }
                allies[portName] = Nation.NAME.Neutral;
				loyalties[portName] = LOYALTY.None;
            }

            setCapitals();
            setPortLocs();
            setPortTypes();
            setTextures();
            setBuildings();
            getPortData();
        }

        /// <summary>
        /// Per-frame update: the open store first, then each building of the docked port. Nothing
        /// runs for buildings while at sea.
        /// </summary>
        static public void update() {
            // currentStore is copied to a local so the null check and the call use the same object
            // even if the field changes meanwhile.
            Store store = currentStore;
            if (store != null) {
                store.update();
            }
            if (App.ship.port != Port.NAME.None)
                foreach (Building building in buildings[App.ship.port])
                    building.update();
        }

        static public void draw() {
            // Debug overlay: for each port it draws a 4 by 4 block of red squares, tiles X-1..X+2
            // by Y-1..Y+2, with each tile scaled by 32 to pixels. For Genoa at (64, 13), the block
            // spans pixel x 2016 to 2112 and y 384 to 480. NAME.None is included, so a block also
            // appears around tile (0,0).
            if (App.game.debugPortLocs) {
                // The first nine calls cover the 3 by 3 ring around and including the port tile.
                foreach (NAME name in Enum.GetValues(typeof(NAME))) {
                    Vector2 loc = locVecs[name];
                    Camera.drawRelative(Map.redSquare, new Vector2(loc.X * 32, loc.Y * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X - 1) * 32, (loc.Y - 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 1) * 32, (loc.Y + 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X - 1) * 32, (loc.Y + 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 1) * 32, (loc.Y - 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 0) * 32, (loc.Y + 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 0) * 32, (loc.Y - 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X - 1) * 32, (loc.Y + 0) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 1) * 32, (loc.Y + 0) * 32), Color.White);

                    // 2nd layer
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 2) * 32, (loc.Y - 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 2) * 32, (loc.Y + 0) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 2) * 32, (loc.Y + 1) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X - 1) * 32, (loc.Y + 2) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 0) * 32, (loc.Y + 2) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 1) * 32, (loc.Y + 2) * 32), Color.White);
                    Camera.drawRelative(Map.redSquare, new Vector2((loc.X + 2) * 32, (loc.Y + 2) * 32), Color.White);
                }
            }

            // Town view: the port's background is drawn at the origin, then its buildings on top.
            // The black layer goes last so it covers both when a store is open.
            if (App.ship.port != Port.NAME.None) {
                Texture2D tex = textures[App.ship.port];
                Misc.draw(tex, 0, 0);
                foreach (Building building in buildings[App.ship.port])
                    building.draw();
				if (inStore)
					Misc.draw(UI.blackLayer, 0, 0);
            }
        }

		/// <summary>
		/// Kept apart from draw so the store content comes from its own call. Nothing is drawn at
		/// sea, even if currentStore is still set.
		/// </summary>
		static public void drawStores() {
            Store store = currentStore;
            if (App.ship.port == Port.NAME.None) {
                return;
            } else if (store != null) {
				store.draw();
            }
        }
        /// <summary>
        /// Every port starts Neutral, then the three capitals are overwritten. A port's entry is
        /// replaced, never duplicated.
        /// </summary>
        static public void setCapitals() {
            foreach (NAME name in Enum.GetValues(typeof(NAME))) {
                capitals[name] = Nation.NAME.Neutral;
            }
            capitals[NAME.Valencia] = Nation.NAME.Spain;
            capitals[NAME.Genoa] = Nation.NAME.Italy;
            capitals[NAME.Istanbul] = Nation.NAME.Turkey;
        }
        static public void setPortTypes() {
            types[NAME.Syracuse] = TYPE.seaside;
            types[NAME.Valencia] = TYPE.seaside;
            types[NAME.Barcelona] = TYPE.seaside;
            types[NAME.Genoa] = TYPE.italian;
            types[NAME.Ragusa] = TYPE.italian;
            types[NAME.Venice] = TYPE.italian;
            types[NAME.Athens] = TYPE.cultured;
            types[NAME.Istanbul] = TYPE.cultured;
            types[NAME.Naples] = TYPE.cultured;
            types[NAME.Tunis] = TYPE.desert;
            types[NAME.Ceuta] = TYPE.desert;
            types[NAME.Alexandria] = TYPE.desert;
            types[NAME.Candia] = TYPE.island;
            types[NAME.Palma] = TYPE.island;
            types[NAME.Nicosia] = TYPE.island;
            types[NAME.Trebizond] = TYPE.snow;
            types[NAME.Azov] = TYPE.snow;
        }
        /// <summary>
        /// First, every integer cell from 0 to Map.width*10 and 0 to Map.height*10, both ends
        /// included, maps to None. For example, a width and height of 16 would give 161 by 161
        /// cells.
        /// </summary>
        static public void setPortLocs() {
            for (int y = 0; y <= Map.height * 10; ++y) {
                for (int x = 0; x <= Map.width * 10; ++x) {
                    locs[new Vector2(x, y)] = NAME.None;
                }
            }
            // Ports default to (0,0) so locVecs has a key for every name before the real positions
            // are assigned.
            foreach (NAME name in Enum.GetValues(typeof(NAME))) {
                locVecs[name] = new Vector2(0, 0);
            }

            locVecs[NAME.Syracuse] = new Vector2(79, 52);
            locVecs[NAME.Tunis] = new Vector2(71, 53);
            locVecs[NAME.Ceuta] = new Vector2(23, 49);
            locVecs[NAME.Valencia] = new Vector2(39, 40);
            locVecs[NAME.Palma] = new Vector2(56, 36);
            locVecs[NAME.Barcelona] = new Vector2(51, 22);
            locVecs[NAME.Genoa] = new Vector2(64, 13);
            locVecs[NAME.Naples] = new Vector2(79, 30);
            locVecs[NAME.Ragusa] = new Vector2(95, 26);
            locVecs[NAME.Venice] = new Vector2(83, 11);

            locVecs[NAME.Candia] = new Vector2(116, 50);
            locVecs[NAME.Athens] = new Vector2(111, 36);
            locVecs[NAME.Istanbul] = new Vector2(115, 25);
            locVecs[NAME.Nicosia] = new Vector2(152, 57);
            locVecs[NAME.Alexandria] = new Vector2(137, 70);
            
            locVecs[NAME.Trebizond] = new Vector2(152, 19);
            locVecs[NAME.Azov] = new Vector2(153, 11);

            // Ports still at a zero X or Y, which here is only None, are not written into locs.
            // That keeps cell (0,0) mapped to None.
            foreach (KeyValuePair<NAME, Vector2> pair in locVecs) {
                if (pair.Value.X != 0 && pair.Value.Y != 0)
                    locs[pair.Value] = pair.Key;
            }
        }
        /// <summary>
        /// Texture names come from the enum text, for example "Images/towns/Venice". An asset is
        /// requested for every name, None included.
        /// </summary>
        static public void setTextures() {
            foreach (NAME name in Enum.GetValues(typeof(NAME))) {
                Texture2D tex = Misc.loadTex("Images/towns/" + name.ToString());
                textures[name] = tex;
            }
        }
        /// <summary>
        /// Building positions are pixel offsets on the town image and each building is tagged with
        /// its ground style. TownCastle appears only in the three capitals, at a negative x offset.
        /// Note that a port's building types do not follow its TYPE value one to one, since Athens
        /// is cultured but uses Grass.
        /// </summary>
        static public void setBuildings() {
            foreach (NAME name in Enum.GetValues(typeof(NAME))) {
                buildings[name] = new List<Building>();
            }
            buildings[NAME.Alexandria].Add(new TownHouse(29, 171, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownHouse(538, 302, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownHouse(305, 454, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownShipyard(300, 55, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownTavern(760, 140, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownSupplier(140, 305, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownMarket(618, 403, Building.TYPE.Desert));
            buildings[NAME.Alexandria].Add(new TownInvestor(807, 366, Building.TYPE.Desert));

            buildings[NAME.Athens].Add(new TownHouse(61, 178, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownHouse(290, 194, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownHouse(286, 390, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownHouse(436, 543, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownShipyard(794, 91, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownSupplier(527, 218, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownMarket(121, 10, Building.TYPE.Grass));
            buildings[NAME.Athens].Add(new TownInvestor(29, 362, Building.TYPE.Grass));

            buildings[NAME.Azov].Add(new TownHouse(94, 13, Building.TYPE.Snow));
            buildings[NAME.Azov].Add(new TownHouse(766, 6, Building.TYPE.Snow));
            buildings[NAME.Azov].Add(new TownHouse(678, 384, Building.TYPE.Snow));
            buildings[NAME.Azov].Add(new TownMarket(756, 173, Building.TYPE.Snow));
            buildings[NAME.Azov].Add(new TownSupplier(13, 190, Building.TYPE.Snow));
            buildings[NAME.Azov].Add(new TownShipyard(236, 414, Building.TYPE.Snow));
            buildings[NAME.Azov].Add(new TownInvestor(454, 134, Building.TYPE.Snow));

            buildings[NAME.Barcelona].Add(new TownHouse(667, 13, Building.TYPE.Grass));
            buildings[NAME.Barcelona].Add(new TownHouse(409, 319, Building.TYPE.Grass));
            buildings[NAME.Barcelona].Add(new TownHouse(37, 433, Building.TYPE.Grass));
            buildings[NAME.Barcelona].Add(new TownMarket(22, 237, Building.TYPE.Grass));
            buildings[NAME.Barcelona].Add(new TownSupplier(742, 144, Building.TYPE.Grass));
            buildings[NAME.Barcelona].Add(new TownShipyard(635, 381, Building.TYPE.Grass));
            buildings[NAME.Barcelona].Add(new TownInvestor(427, 93, Building.TYPE.Grass));

            buildings[NAME.Candia].Add(new TownHouse(322, 385, Building.TYPE.Grass));
            buildings[NAME.Candia].Add(new TownHouse(579, 257, Building.TYPE.Grass));
            buildings[NAME.Candia].Add(new TownHouse(861, 259, Building.TYPE.Grass));
            buildings[NAME.Candia].Add(new TownMarket(10, 55, Building.TYPE.Grass));
            buildings[NAME.Candia].Add(new TownSupplier(647, 114, Building.TYPE.Grass));
            buildings[NAME.Candia].Add(new TownShipyard(702, 407, Building.TYPE.Grass));
            buildings[NAME.Candia].Add(new TownInvestor(11, 198, Building.TYPE.Grass));

            buildings[NAME.Ceuta].Add(new TownHouse(59, 103, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownHouse(413, 468, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownHouse(570, 238, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownHouse(650, 115, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownMarket(192, 56, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownSupplier(213, 295, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownShipyard(770, 281, Building.TYPE.Desert));
            buildings[NAME.Ceuta].Add(new TownInvestor(586, 435, Building.TYPE.Desert));

            buildings[NAME.Genoa].Add(new TownHouse(869, 177, Building.TYPE.Grass));
            buildings[NAME.Genoa].Add(new TownHouse(736, 40, Building.TYPE.Grass));
            buildings[NAME.Genoa].Add(new TownMarket(21, 267, Building.TYPE.Grass));
            buildings[NAME.Genoa].Add(new TownSupplier(580, 149, Building.TYPE.Grass));
            buildings[NAME.Genoa].Add(new TownShipyard(626, 372, Building.TYPE.Grass));
            buildings[NAME.Genoa].Add(new TownTavern(375, 183, Building.TYPE.Grass));
            buildings[NAME.Genoa].Add(new TownCastle(-233, 0, Building.TYPE.Grass));

            buildings[NAME.Istanbul].Add(new TownHouse(54, 259, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownHouse(280, 297, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownHouse(828, 73, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownMarket(613, 24, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownSupplier(684, 286, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownShipyard(462, 419, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownTavern(74, 407, Building.TYPE.Grass));
            buildings[NAME.Istanbul].Add(new TownCastle(-180, 0, Building.TYPE.Grass));

            buildings[NAME.Naples].Add(new TownHouse(415, 127, Building.TYPE.Grass));
            buildings[NAME.Naples].Add(new TownHouse(578, 167, Building.TYPE.Grass));
            buildings[NAME.Naples].Add(new TownHouse(814, 488, Building.TYPE.Grass));
            buildings[NAME.Naples].Add(new TownMarket(525, 292, Building.TYPE.Grass));
            buildings[NAME.Naples].Add(new TownSupplier(747, 310, Building.TYPE.Grass));
            buildings[NAME.Naples].Add(new TownShipyard(566, 440, Building.TYPE.Grass));
            buildings[NAME.Naples].Add(new TownInvestor(778, 2, Building.TYPE.Grass));

            buildings[NAME.Nicosia].Add(new TownHouse(212, 81, Building.TYPE.Grass));
            buildings[NAME.Nicosia].Add(new TownHouse(491, 385, Building.TYPE.Grass));
            buildings[NAME.Nicosia].Add(new TownHouse(835, 51, Building.TYPE.Grass));
            buildings[NAME.Nicosia].Add(new TownMarket(733, 204, Building.TYPE.Grass));
            buildings[NAME.Nicosia].Add(new TownSupplier(207, 243, Building.TYPE.Grass));
            buildings[NAME.Nicosia].Add(new TownShipyard(661, 407, Building.TYPE.Grass));
            buildings[NAME.Nicosia].Add(new TownInvestor(569, 208, Building.TYPE.Grass));

            buildings[NAME.Palma].Add(new TownHouse(195, 109, Building.TYPE.Grass));
            buildings[NAME.Palma].Add(new TownHouse(326, 240, Building.TYPE.Grass));
            buildings[NAME.Palma].Add(new TownMarket(500, 203, Building.TYPE.Grass));
            buildings[NAME.Palma].Add(new TownSupplier(748, 55, Building.TYPE.Grass));
            buildings[NAME.Palma].Add(new TownShipyard(686, 437, Building.TYPE.Grass));
            buildings[NAME.Palma].Add(new TownInvestor(847, 215, Building.TYPE.Grass));

            buildings[NAME.Ragusa].Add(new TownHouse(33, 18, Building.TYPE.Grass));
            buildings[NAME.Ragusa].Add(new TownHouse(254, 32, Building.TYPE.Grass));
            buildings[NAME.Ragusa].Add(new TownHouse(608, 113, Building.TYPE.Grass));
            buildings[NAME.Ragusa].Add(new TownMarket(468, 234, Building.TYPE.Grass));
            buildings[NAME.Ragusa].Add(new TownSupplier(778, 246, Building.TYPE.Grass));
            buildings[NAME.Ragusa].Add(new TownShipyard(648, 405, Building.TYPE.Grass));
            buildings[NAME.Ragusa].Add(new TownInvestor(232, 242, Building.TYPE.Grass));

            buildings[NAME.Syracuse].Add(new TownHouse(184, 328, Building.TYPE.Grass));
            buildings[NAME.Syracuse].Add(new TownHouse(571, 138, Building.TYPE.Grass));
            buildings[NAME.Syracuse].Add(new TownMarket(717, 261, Building.TYPE.Grass));
            buildings[NAME.Syracuse].Add(new TownSupplier(796, 145, Building.TYPE.Grass));
            buildings[NAME.Syracuse].Add(new TownShipyard(666, 440, Building.TYPE.Grass));
            buildings[NAME.Syracuse].Add(new TownTavern(359, 289, Building.TYPE.Grass));
            buildings[NAME.Syracuse].Add(new TownInvestor(400, 90, Building.TYPE.Grass));

            buildings[NAME.Trebizond].Add(new TownHouse(13, 398, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownHouse(286, 199, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownHouse(674, 397, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownHouse(833, 359, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownMarket(330, 330, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownSupplier(11, 186, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownShipyard(785, 90, Building.TYPE.Snow));
            buildings[NAME.Trebizond].Add(new TownInvestor(540, 98, Building.TYPE.Snow));

            buildings[NAME.Tunis].Add(new TownHouse(92, 140, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownHouse(110, 404, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownHouse(497, 434, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownHouse(651, 116, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownMarket(292, 19, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownSupplier(253, 423, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownShipyard(853, 177, Building.TYPE.Desert));
            buildings[NAME.Tunis].Add(new TownInvestor(744, 400, Building.TYPE.Desert));

            buildings[NAME.Valencia].Add(new TownHouse(392, 109, Building.TYPE.Grass));
            buildings[NAME.Valencia].Add(new TownHouse(638, 272, Building.TYPE.Grass));
            buildings[NAME.Valencia].Add(new TownMarket(48, 233, Building.TYPE.Grass));
            buildings[NAME.Valencia].Add(new TownSupplier(369, 256, Building.TYPE.Grass));
            buildings[NAME.Valencia].Add(new TownShipyard(133, 462, Building.TYPE.Grass));
            buildings[NAME.Valencia].Add(new TownTavern(771, 123, Building.TYPE.Grass));
            buildings[NAME.Valencia].Add(new TownCastle(-180, 0, Building.TYPE.Grass));

            buildings[NAME.Venice].Add(new TownHouse(95, 10, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownHouse(33, 400, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownHouse(789, 7, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownHouse(830, 393, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownMarket(28, 189, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownSupplier(557, 211, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownShipyard(471, 347, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownTavern(821, 151, Building.TYPE.Grass));
            buildings[NAME.Venice].Add(new TownInvestor(334, 171, Building.TYPE.Grass));
        }
        #endregion

        #region Other methods

        /// <summary>
        /// The first query gives one row per port and nation investment. The per-port fields
        /// (level, levelMax, waitress, ally, loyalty) are rewritten for every row of that port, so
        /// the last row for a port decides them. Ids are cast straight to the enums, so server ids
        /// must match the enum values.
        /// </summary>
        static public void getPortData() {
            Result result = HTTP.query("SELECT prtID, couID, invAmount, prtLevel, prtLevelMax, prtWaitress, prtAlly, prtLoyalty FROM Investments JOIN Ports USING (prtID);");
            int prt, cou;
            NAME portName;
            Nation.NAME nation;
            int amount, level, levelMax, waitress, ally, loyalty;
            foreach (Hashtable row in result.rows) {
                prt = Misc.toInt(row["prtID"]);
                cou = Misc.toInt(row["couID"]);
                amount = Misc.toInt(row["invAmount"]);
                level = Misc.toInt(row["prtLevel"]);
                levelMax = Misc.toInt(row["prtLevelMax"]);
                waitress = Misc.toInt(row["prtWaitress"]);
                ally = Misc.toInt(row["prtAlly"]);
				loyalty = Misc.toInt (row ["prtLoyalty"]);
                portName = (Port.NAME)prt;
                nation = (Nation.NAME)cou;
                investments[new PortAndNation(portName, nation)] = amount;
                levels[portName] = level;
                Port.levelMax[portName] = levelMax;
                Port.waitress[portName] = (Waitress.NAME)waitress;
                allies[portName] = (Nation.NAME)ally;
				loyalties [portName] = (LOYALTY) loyalty;
            }
            // The second query sorts by port, then by amount from high to low, so walking the rows
            // assigns ranks within each port. For example, the rows (7, a, 500), (7, b, 300), (9,
            // c, 100) give investmentRanks[7,1]=a, [7,2]=b and [9,1]=c.
            result = HTTP.query("SELECT prtID, couID, invAmount FROM Investments GROUP BY prtID,couID ORDER BY prtID ASC, invAmount DESC;");
            int rank = 1;
            int prevPrt = 0;
            foreach (Hashtable row in result.rows) {
                prt = Misc.toInt(row["prtID"]);
                cou = Misc.toInt(row["couID"]);
                amount = Misc.toInt(row["invAmount"]);
                // A row for the same port as the previous one moves to the next rank, and a new
                // port restarts at rank 1.
                if (prt == prevPrt) {
                    rank++;
                } else {
                    rank = 1;
                }
                investmentRanks[prt, rank] = (Nation.NAME)cou;
                prevPrt = prt;
            }
        }

        /// <summary>
        /// Hands enterPort to Threaded.call instead of calling it inline.
        /// </summary>
        static public void enterPortWrapper() {
            Threaded.call(enterPort);
        }
        /// <summary>
        /// Does nothing unless getNearbyPort finds a port. Otherwise it refreshes all port data
        /// from the server, then stores the port's numeric id as locAtPort for this ship's user id.
        /// </summary>
        static public void enterPort() {
            Ship ship = App.ship;
            NAME name = ship.getNearbyPort();
            if (name != NAME.None) {
                getPortData();
                HTTP.query("UPDATE Locations SET locAtPort=" + (int)name + " WHERE usrID=" + ship.id);
            }
        }

        static public void leavePortWrapper() {
            Threaded.call(leavePort);
        }
        /// <summary>
        /// Sailing is blocked while supplies are zero or less: a message is shown and the method
        /// returns before anything is reset. On success it closes the store, stores 0 (the value of
        /// NAME.None) as locAtPort and hides all menus.
        /// </summary>
        static public void leavePort() {
            Ship ship = App.ship;
            if (ship.supplies <= 0) {
                Message.setText("Your crew refuses \nto sail until you \npurchase supplies! \n");
                Message.show = true;
                return;
            }
            currentStore = null;
            HTTP.query("UPDATE Locations SET locAtPort=0 WHERE usrID=" + ship.id);
            Menu.hideAllMenus();
        }
        /// <summary>
        /// Clears the open store and the dimming flag, and stamps the exit time from
        /// App.totalSeconds into lastExit.
        /// </summary>
        static public void leaveStore() {
            currentStore = null;
            inStore = false;
            lastExit = App.totalSeconds;
        }
        /// <summary>
        /// Seconds value of App.totalSeconds at the last leaveStore call, or 0 if none has happened
        /// yet.
        /// </summary>
        static public double lastExit = 0;
        /// <summary>
        /// Castle portraits use the capital nation's enum value as the sprite column. Other NPC
        /// types cycle through columns 1 to 6 by port id. For example, Venice (10) gives 10 % 6 + 1
        /// = 5, while a castle in Genoa gives the column equal to (int)Nation.NAME.Italy.
        /// </summary>
        static public Texture2D getPortrait(NAME name, NPC.TYPE type) {
            int spriteNum = 0;
            if (type == NPC.TYPE.castle) {
				spriteNum = (int) capitals [name];
            } else {
                spriteNum = ((int)name)%6 + 1;
            }
            return NPC.textures[(int)type, spriteNum];
        }
        /// <summary>
        /// allies holds an entry for every port after loadContent, so this lookup does not miss.
        /// The colour follows the current ally, not the capital owner.
        /// </summary>
        static public Color getColor(NAME name) {
            Nation.NAME nation = allies[name];
            return Nation.getColor(nation);
        }
		/// <summary>
		/// The capital checks come before the nation argument, so a capital always reports its own
		/// nation: Genoa with nation Spain returns "Capital of Italy". Any nation other than the
		/// three named falls through to "Neutral Port".
		/// </summary>
		static public String getAllyString(Nation.NAME nation, NAME name) {
			if (capitals[name] == Nation.NAME.Spain) {
				return "Capital of Spain";
			} else if (capitals[name] == Nation.NAME.Italy) {
				return "Capital of Italy";
			} else if (capitals[name] == Nation.NAME.Turkey) {
				return "Capital of Turkey";
			} else if (nation == Nation.NAME.Spain) {
				return "Allied with Spain";
			} else if (nation == Nation.NAME.Italy) {
				return "Allied with Italy";
			} else if (nation == Nation.NAME.Turkey) {
				return "Allied with Turkey";
			} else return "Neutral Port";
		}
		#endregion
    }
}

/*
 * Represents each player's ship. It loads the ship's state from the server through HTTP.query,
 * eases it smoothly across the map, draws it, and writes moves and attacks back to the database.
 * The static loadContent and loadLightTextures must fill the per-type texture, origin, offset,
 * size and level tables before any Ship is built or drawn, because setTextures, submitMovement,
 * drawLights and getLevel index those tables. getAllShipData polls recent rows into each ship's
 * newX/newY and stats, creating ships through get, and update then moves x,y toward those targets.
 * submitMovement and attack change only database rows, so their effect appears locally only after
 * a later poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MerchantSeas {
    /// <summary>
    /// One instance per user id. The constructor registers it in App.ships, and its fields mirror
    /// the joined Ships, Locations, Users and Activity row for that user.
    /// </summary>
    public class Ship {
        public TYPE type;
        public float layerDepth = 0;
        /// <summary>
        /// cargoHolds and supplyHolds are capacities. getCargoOpen, getSuppliesOpen and
        /// truncateCargo compare them against the current amounts.
        /// </summary>
        public int cargoHolds, supplyHolds, crew, supplies;
        public Goods.TYPE cargo1Type, cargo2Type;
        /// <summary>
        /// cargo1 and cargo2 are the amounts in the two cargo slots. Their goods kinds are in
        /// cargo1Type and cargo2Type.
        /// </summary>
        public int cargo1, cargo2, gold, experience, turns;
        public int health, healthMax;
        /// <summary>
        /// target holds the user id of the ship being aimed at, and 0 means no target (see
        /// changeStatus and draw). attack subtracts damage from the target's shpHealth.
        /// </summary>
        public int target = 0, damage = 10;
        /// <summary>
        /// Multiplies the easing speed in updateMovement. When it is 2, submitMovement tries a
        /// two-tile step first.
        /// </summary>
        public int moveModifier = 1;
        /// <summary>
        /// Drawn pixel position. updateMovement moves it toward newX,newY a little each call.
        /// </summary>
        public float x, y;
        public Port.NAME port;
        public Nation.NAME nation;
        public string name;
        public int id, portrait;
        public int home;
        /// <summary>
        /// Copied from the static origin tables by setTextures. draw picks currentOrigin from these
        /// by facing, and drawText and drawLights reuse it.
        /// </summary>
        public Vector2 leftOrigin, rightOrigin, upOrigin, downOrigin, currentOrigin;
        /// <summary>
        /// Server-reported pixel position: the stored tile times 32. submitMovement also reads it
        /// as the current tile.
        /// </summary>
        public float newX, newY;
        /// <summary>
        /// Derived from x,y by integer division by 32, so during easing they follow the drawn
        /// position, not newX,newY.
        /// </summary>
        public int tileX, tileY;
        /// <summary>
        /// Set by getAllShipData when the polled type differs from the local one. draw calls
        /// setTextures whenever it is true.
        /// </summary>
        public bool updateTexture = false;
        public Texture2D texLeft, texRight, texUp, texDown, currentTex;
        /// <summary>
        /// Offset lists filled by setTargetVectors. Each call appends ten entries to each list.
        /// </summary>
        public List<Vector2> horizontalTargetVectors = new List<Vector2>();
        public List<Vector2> verticalTargetVectors = new List<Vector2>();
        /// <summary>
        /// Static textures, loaded when the class is first used.
        /// </summary>
        public static Texture2D targetTex = Misc.loadTex("Images/ships/combat/target_grid2");
        public static Texture2D lifebarTex = Misc.loadTex("Images/ships/combat/lifebar");
        public static Texture2D targettedTex = Misc.loadTex("Images/icons/targetted");
        public static Texture2D attackableTex = Misc.loadTex("Images/icons/attackable");
        public static Texture2D healthBarTex = Misc.loadTex("Images/icons/healthBar");
        public static Texture2D skullTex = Misc.loadTex("Images/icons/skull");
        /// <summary>
        /// Keyed by Combat row id, so each combat row spawns at most one cannonball per source ship
        /// (see getAllCombatData).
        /// </summary>
        public Dictionary<int, Cannonball> cannonballList = new Dictionary<int, Cannonball>();
        public DIRECTION direction = DIRECTION.none;
        public FACING facing = FACING.right;
        public bool dead = false;
        /// <summary>
        /// Compared with App.currentTime against logoutDelay (20 seconds) in update and drawText to
        /// decide whether the ship counts as active.
        /// </summary>
        public DateTime lastActivity = DateTime.Now;
        public static TimeSpan logoutDelay = new TimeSpan(0, 0, 20);
        public DateTime loginTime = DateTime.Now;
        public bool goHome = false; //True if the ship just died
        public bool anchored = false;
        /// <summary>
        /// Signed horizontal pixels moved by the last updateMovement call. It is reset to 0 at the
        /// start of every call.
        /// </summary>
        public float distanceMovedSideways = 0;
        public bool active = true;
        /// <summary>
        /// Static switches read by submitMovement. They decide whether moving costs a turn, needs a
        /// turn, and kills the player when supplies are gone.
        /// </summary>
        public static bool subtractTurns = true;
        public static bool requireTurns = true;
        public static bool requireSupplies = true;
        public static double lastAttack = 0, attackSpeedLimit = 1; //Delay between attacksd in seconds
        /// <summary>
        /// Toggled at random by drawLights, depending on Weather.darkness.
        /// </summary>
        public bool lightsOn = false;

        /// <summary>
        /// Maps a level number to the minimum experience for that level. setLevels fills keys 1 to
        /// 51, and getLevel scans them in order.
        /// </summary>
        public static Dictionary<int, int> levels = new Dictionary<int, int>();
        //key is the ship type, values are the offsets for the origin
        public static Dictionary<TYPE, Vector2> leftOrigins = new Dictionary<TYPE, Vector2>();
        public static Dictionary<TYPE, Vector2> rightOrigins = new Dictionary<TYPE, Vector2>();
        public static Dictionary<TYPE, Vector2> upOrigins = new Dictionary<TYPE, Vector2>();
        public static Dictionary<TYPE, Vector2> downOrigins = new Dictionary<TYPE, Vector2>();
        /// <summary>
        /// Extra tiles per type that submitMovement adds to the destination tile it checks for
        /// passability.
        /// </summary>
        public static Dictionary<TYPE, int> widthOffset = new Dictionary<TYPE, int>();
        public static Dictionary<TYPE, int> heightOffset = new Dictionary<TYPE, int>();
        /// <summary>
        /// Maps a type to a size class. drawLights uses it to pick the glow texture.
        /// </summary>
        public static Dictionary<TYPE, SIZE> sizes = new Dictionary<TYPE, SIZE>();
        //Type, texture.  example: carrack_up, carrack_down; these dictionaries store all of those textures.
        public static Dictionary<TYPE, Texture2D> texturesRight = new Dictionary<TYPE, Texture2D>();
        public static Dictionary<TYPE, Texture2D> texturesLeft = new Dictionary<TYPE, Texture2D>();
        public static Dictionary<TYPE, Texture2D> texturesUp = new Dictionary<TYPE, Texture2D>();
        public static Dictionary<TYPE, Texture2D> texturesDown = new Dictionary<TYPE, Texture2D>();
        /// <summary>
        /// Glow textures per size and orientation. loadLightTextures fills them and drawLights
        /// reads them.
        /// </summary>
        public static Dictionary<SIZE, Texture2D> lightTexturesUp = new Dictionary<SIZE, Texture2D>();
        public static Dictionary<SIZE, Texture2D> lightTexturesDown = new Dictionary<SIZE, Texture2D>();
        public static Dictionary<SIZE, Texture2D> lightTexturesSide = new Dictionary<SIZE, Texture2D>();
        /// <summary>
        /// These int values are what the locFacing column stores: the constructor casts them in,
        /// and submitMovement writes (int)facing back.
        /// </summary>
        public enum FACING { up = 1, right = 2, down = 3, left = 4 }
        public enum TYPE { Pinnace=1, Sloop=2, Nao=3, Carrack=4, Frigate=5, Galleon=6, ManilaGalleon=7, SpanishGalleon=8 };
        /// <summary>
        /// none means no move is requested, and submitMovement returns early for it.
        /// </summary>
        public enum DIRECTION { up = 1, right = 2, down = 3, left = 4, none = 5 };
        public enum SIZE { small = 1, medium = 2, large = 3 } //Used for rendering and combat

        /// <summary>
        /// Fills the fields from the joined row for userID; with several rows, the last one wins.
        /// If no row comes back, type stays 0, which is not a key of the texture tables, so
        /// setTextures throws KeyNotFoundException.
        /// </summary>
        public Ship(int userID) {
            id = userID;
            Result result = HTTP.query("SELECT shpType, shpCargoHolds, shpSupplyHolds, shpCrew, shpSupplies, shpCargo1Type, shpCargo1, shpCargo2Type, shpCargo2, shpGold, shpExperience, shpTurns, shpHealth, shpHealthMax, locID_x, locID_y, locFacing, locAtPort, actTime, usrLoginTime, usrNation, usrName, usrDead, usrHome, usrPortrait " +
                    "FROM Ships JOIN Locations USING (usrID) JOIN Activity USING (usrID) JOIN Users USING (usrID) " +
                    "WHERE usrID=" + userID);
            foreach (Hashtable row in result.rows) {
                type=(TYPE)Misc.toInt(row["shpType"]);
                cargoHolds = Misc.toInt(row["shpCargoHolds"]);
                supplyHolds = Misc.toInt(row["shpSupplyHolds"]);
                crew = Misc.toInt(row["shpCrew"]);
                supplies = Misc.toInt(row["shpSupplies"]);
                cargo1Type=(Goods.TYPE)Misc.toInt(row["shpCargo1Type"]);
                cargo1 = Misc.toInt(row["shpCargo1"]);
                cargo2Type=(Goods.TYPE)Misc.toInt(row["shpCargo2Type"]);
                cargo2 = Misc.toInt(row["shpCargo2"]);
                gold = Misc.toInt(row["shpGold"]);
                experience = Misc.toInt(row["shpExperience"]);
                turns = Misc.toInt(row["shpTurns"]);
                health = Misc.toInt(row["shpHealth"]);
                healthMax = Misc.toInt(row["shpHealthMax"]);
                // Locations are stored as tiles; multiplying by 32 gives pixels. For example, tile
                // (5,3) becomes x=160, y=96.
                x = Misc.toInt(row["locID_x"]) * 32;
                y = Misc.toInt(row["locID_y"]) * 32;
                facing=(FACING)Misc.toInt(row["locFacing"]);
                port=(Port.NAME)Misc.toInt(row["locAtPort"]);
                name = Misc.toString(row["usrName"]);
                nation = (Nation.NAME)Misc.toInt(row["usrNation"]);
                lastActivity = Misc.toDate(row["actTime"]);
                loginTime = Misc.toDate(row["usrLoginTime"]);
                dead = Misc.toBool(row["usrDead"]);
                portrait = Misc.toInt(row["usrPortrait"]);
                home = Misc.toInt(row["usrHome"]);
            }
            // Needs loadContent to have run, because it indexes the static per-type tables.
            setTextures();
            direction = DIRECTION.none;
            // Starting the targets at the loaded position gives updateMovement nothing to ease
            // until a poll changes newX,newY.
            newX = x; newY = y;
            tileX = (int)x / 32;
            tileY = (int)y / 32;
            setTargetVectors();
            // Registering here lets Ship.get return this same instance on later polls instead of
            // querying again.
            App.ships[userID] = this;
        }

        /// <summary>
        /// For every TYPE, loads the four directional hull textures named
        /// Images/ships/&lt;Type&gt;_&lt;dir&gt;, passes each through ColorAdjust.brighten with 0,
        /// and stores them. It then fills the origin, offset, size and level tables. This must run
        /// before any Ship is constructed.
        /// </summary>
        public static void loadContent() {
            foreach (TYPE type in Enum.GetValues(typeof(TYPE))) {
                string typeName = type.ToString();
                Texture2D right = Misc.loadTex("Images/ships/" + typeName + "_right");
                ColorAdjust.brighten(right, 0);
                texturesRight[type] = right;
                Texture2D left = Misc.loadTex("Images/ships/" + typeName + "_left");
                ColorAdjust.brighten(left, 0);
                texturesLeft[type] = left;
                Texture2D up = Misc.loadTex("Images/ships/" + typeName + "_up");
                ColorAdjust.brighten(up, 0);
                texturesUp[type] = up;
                Texture2D down = Misc.loadTex("Images/ships/" + typeName + "_down");
                ColorAdjust.brighten(down, 0);
                texturesDown[type] = down;
            }
            setOrigins();
            setOffsets();
            setSizes();
            setLevels();
        }

        /// <summary>
        /// Advances this ship's cannonballs, recomputes active, and then either jumps the ship home
        /// or eases it toward its server position.
        /// </summary>
        public void update() {
            updateCannonballs();
            // Both times come from the server clock, because getAllShipData sets App.currentTime
            // from NOW(). Activity 19 seconds old keeps the ship active; 21 seconds makes it
            // inactive, which hides it in draw and blocks attacks on it.
            if (App.currentTime - lastActivity <= logoutDelay) {
                active = true;
            }
            else {
                active = false;
            }
            // Reached only after a poll has cleared dead while goHome is still set. The ship jumps
            // straight to newX,newY without easing. goHome clears once its tile is one greater in
            // each axis than the capital's location vector. While dead, the else branch keeps
            // easing it as usual.
            if (goHome && !dead) { //Delay a tick for the ship to return to port
                x = newX; y = newY; tileX = (int)x/32; tileY = (int)y/32;
                // The return point is the nation's capital, taken from Nation.capitals, not the
                // home field.
                Port.NAME homePortName = Nation.capitals[nation];
                if (Port.locVecs[homePortName] == new Vector2(tileX - 1, tileY - 1)) {
                    goHome = false;
                }
            }
            else {
                updateMovement();
            }
        }

        //Vary speed of movement depending on how far away the new location is
        public void updateMovement() {
            // Each axis is eased separately, so a diagonal gap closes on both axes at once.
            float distX = Math.Abs(x - newX), distY = Math.Abs(y - newY);
            distanceMovedSideways = 0;
            // Pixels per frame that add up to about moveModifier tiles per second; the Math.Max
            // guards against a frame rate of 0. At 60 fps with modifier 1, 32/60 × 0.85 ≈ 0.45 px
            // per frame, so one tile takes about 71 frames.
            float speed = (moveModifier*32) / (float)Math.Max(FPSWatcher.frameRate, 1);
            speed = speed * .85f;
            // Within 1 pixel the ship snaps to newY, so fractional steps cannot leave it hovering
            // near the target.
            if (distY > 1) {
                int multiplierY = newY > y ? 1 : -1;
                // This boost is applied to speed itself, so when both axes are more than 32 px
                // behind, the x step gets it twice (×1.44).
                if (distY > 32) { //If we are behind the server, speed up to catch up
                    speed = speed * 1.2f;
                }
                if (FPSWatcher.frameRate <= 15) { //This is necessary when the CPU spikes to 100% (such as when the game starts) and the framerate dips.  The players need to be teleported to their proper location
                    y = newY;
                }
                else {
                    y += speed * multiplierY;
                }
            }
            else {
                y = newY;
            }
            if (distX > 1) {
                int multiplierX = newX > x ? 1 : -1;
                if (distX > 32) { //If we are behind the server, speed up to catch up
                    speed = speed * 1.2f;
                }
                if (FPSWatcher.frameRate <= 15)
                    x = newX;
                else
                    x += speed * multiplierX;
                // Records the signed step even when the low-frame-rate branch snapped x, and stays
                // 0 when there was no horizontal gap.
                distanceMovedSideways = speed * multiplierX;
            }
            else {
                x = newX;
            }
            // Tiles follow the eased position, so attack checks range against where ships are
            // drawn, not where the server says they are.
            tileX = (int)x / 32;
            tileY = (int)y / 32;
        }

        public void updateCannonballs() {
            // Expired keys are collected first and removed afterwards, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<int> deleteList = new List<int>();
            foreach (KeyValuePair<int, Cannonball> entry in cannonballList) {
                entry.Value.update();
                if (entry.Value.timeAlive >= Cannonball.lifeMax) {
                    deleteList.Add(entry.Key);
                }
            }
            foreach (int key in deleteList) {
                cannonballList.Remove(key);
            }
        }

        /// <summary>
        /// Cannonballs are drawn even when the hull is hidden in port or inactive. Depth is
        /// y/10000, so a ship at y=3200 draws at 0.32 and depth grows down the map.
        /// </summary>
        public void draw() {
            foreach (KeyValuePair<int, Cannonball> entry in cannonballList) {
                entry.Value.draw();
            }
            if (updateTexture) {
                setTextures();
            }
            // The fallback for a facing outside the four named values. In that case currentOrigin
            // keeps whatever it held before.
            currentTex = texRight;
            layerDepth = y / 10000f;
            if (facing==FACING.left) {
                currentTex = texLeft;
                currentOrigin = leftOrigin;
            }
            else if (facing == FACING.right) {
                currentTex = texRight;
                currentOrigin = rightOrigin;
            }
            else if (facing == FACING.up) {
                currentTex = texUp;
                currentOrigin = upOrigin;
            }
            else if (facing == FACING.down) {
                currentTex = texDown;
                currentOrigin = downOrigin;
            }
            // Adding 16 (half a 32-pixel tile) pivots the sprite on the tile centre.
            Vector2 drawLocation = new Vector2(x + 16, y + 16);
            if (active && port == Port.NAME.None) {
                Camera.drawRelative(currentTex, drawLocation, null, Color.White, 0, currentOrigin, 1f, SpriteEffects.None, layerDepth);
            }
            
            // The grid is placed from the tile's top-left corner without the +16 and drawn at
            // depth 0. For example, with v=(4,0) and x=320, the square lands at pixel x 448.
            if (App.ship.id == id && target != 0) { //Draw grid of lighter blue circles indicating where the player might attack
                foreach (Vector2 v in getTargetVectors()) {
                    Vector2 squareLocation = new Vector2(x+(v.X*32), y+(v.Y*32)); //Take grid coordinates and make pixel coordinates
                    Camera.drawRelative(targetTex, squareLocation, null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                }
            }
        }

        //Ship HP bar, name, "under attack" alert. But not the target reticle
        public void drawText() {
            // Same visibility test as active, written inline against logoutDelay. Ships in port or
            // idle too long get no label.
            if (port == Port.NAME.None && App.currentTime - lastActivity <= logoutDelay) {
                string name = this.name;
                name += anchored ? " (anchored)" : "";
                Color nameColor = Nation.getColor(nation);
                Vector2 offset = Camera.getRelativePosition(new Vector2(x, y));
                // Places the name above the sprite by currentOrigin.Y plus 10 pixels. This uses
                // the origin chosen by the most recent draw call.
                Vector2 nameLocation = new Vector2(offset.X+16, offset.Y - currentOrigin.Y - 10);
                Misc.shadow(App.uiFont10, name, nameLocation, nameColor, true);
                if (id == App.ship.target) {
                    //Draw a red flag.
                    float flagYOffset = (float)(4 * Math.Sin(4 * App.totalSeconds)); //Oscillate up and down for coolness
                    Vector2 flagVector = new Vector2(nameLocation.X, nameLocation.Y - 25 + flagYOffset);
                    // Subtracting half the texture size centres the flag on flagVector.
                    Vector2 flagOffset = new Vector2(targettedTex.Width / 2, targettedTex.Height / 2);
                    Misc.draw(targettedTex, flagVector.X - flagOffset.X, flagVector.Y - flagOffset.Y);
                }
                if (underAttack()) {
                    //Draw a healthbar below the name
                    Vector2 healthOffset = new Vector2(nameLocation.X - lifebarTex.Width/2, nameLocation.Y + 7);
                    // The product and division are done in ints before the float conversion. Width
                    // 40, health 37, max 100 gives 1480/100 = 14. A healthMax of 0 throws
                    // DivideByZeroException.
                    float amountHealth = (lifebarTex.Width*health)/healthMax;
                    // Keeps the bar inside the frame when health is negative or above healthMax.
                    amountHealth = MathHelper.Clamp(amountHealth, 0, lifebarTex.Width);
                    // Passes amountHealth as the width argument, so the filled part shrinks with
                    // health. The frame is drawn over it next.
                    Misc.draw(healthBarTex, healthOffset.X, healthOffset.Y + 3, 0, 0, (int)amountHealth, healthBarTex.Height);
                    Misc.draw(lifebarTex, healthOffset.X, healthOffset.Y);
                    Vector2 healthBarLocation = new Vector2(nameLocation.X, nameLocation.Y + 7 + lifebarTex.Height/2);
                    Misc.shadow(App.uiFont10, health + "", healthBarLocation, Color.White, true);
                }
            }
        }

        /// <summary>
        /// Builds two five-tile arcs three to four tiles from the ship: one to the left and right,
        /// one above and below. Each set holds the negation of every entry, so attack's
        /// attacker-minus-target difference and draw's attacker-plus-offset agree.
        /// </summary>
        public void setTargetVectors() {
            horizontalTargetVectors.Add(new Vector2(-3, -2));
            horizontalTargetVectors.Add(new Vector2(-4, -1));
            horizontalTargetVectors.Add(new Vector2(-4, 0));
            horizontalTargetVectors.Add(new Vector2(-4, 1));
            horizontalTargetVectors.Add(new Vector2(-3, 2));
            horizontalTargetVectors.Add(new Vector2(3, -2));
            horizontalTargetVectors.Add(new Vector2(4, -1));
            horizontalTargetVectors.Add(new Vector2(4, 0));
            horizontalTargetVectors.Add(new Vector2(4, 1));
            horizontalTargetVectors.Add(new Vector2(3, 2));

            verticalTargetVectors.Add(new Vector2(-2, -3));
            verticalTargetVectors.Add(new Vector2(-1, -4));
            verticalTargetVectors.Add(new Vector2(0, -4));
            verticalTargetVectors.Add(new Vector2(1, -4));
            verticalTargetVectors.Add(new Vector2(2, -3));
            verticalTargetVectors.Add(new Vector2(-2, 3));
            verticalTargetVectors.Add(new Vector2(-1, 4));
            verticalTargetVectors.Add(new Vector2(0, 4));
            verticalTargetVectors.Add(new Vector2(1, 4));
            verticalTargetVectors.Add(new Vector2(2, 3));
        }

        //Fetch the correct grid of potential targets depending on whether the player is facing up or down or left or right
        public List<Vector2> getTargetVectors() {
            // Broadside aiming: facing left or right targets the tiles above and below, and facing
            // up or down targets the sides.
            if (this.facing == FACING.left || this.facing == FACING.right) {
                return verticalTargetVectors;
            }
            else if (this.facing == FACING.up || this.facing == FACING.down) {
                return horizontalTargetVectors;
            }
            // Reached only when facing holds a value outside the four named ones, for example from
            // an unexpected locFacing number.
            throw new Exception("Invalid FACING direction in getTargetVectors");
        }

        //Attack target ship
        public void attack() {
            int targetID = target;
            if (!App.ships.ContainsKey(targetID)) {
                return;
            }
            Ship attackee = App.ships[targetID];
            if (attackee.dead || !attackee.active) //Don't attack inactive users
                return;
            // The offset is this ship's tile minus the target's. With symmetric target sets, the
            // sign order does not change the result.
            int xDiff = tileX - attackee.tileX;
            int yDiff = tileY - attackee.tileY;
            List<Vector2> targetVectors = this.getTargetVectors();
            //Determine if the sources's ship is within range of the target's current tile
            if (!targetVectors.Contains(new Vector2(xDiff, yDiff))) {
                return;
            }
            HTTP.query("INSERT INTO Combat (cbtSourceID, cbtTargetID) VALUES(" + id + ", " + attackee.id + ")");
            HTTP.query("UPDATE Ships SET shpHealth = GREATEST(shpHealth - " + damage + ", 0) WHERE usrID = " + targetID);
        }

        //Indicates whether or not to draw the lifebar beneath the ship.
        public bool underAttack() {
            // Cannonball.attackHistory holds a time per ship id on the App.totalSeconds clock. The
            // bar shows for 30 seconds after the latest entry.
            if (Cannonball.attackHistory.ContainsKey(id) && App.totalSeconds - Cannonball.attackHistory[id] < 30) {
                return true;
            }
            return false;
        }

        //Get the nearest port within a square of 4 tiles
        public Port.NAME getNearbyPort() {
            // Scans a 4×4 block from two tiles left/up to one tile right/down, x outer and y
            // inner. It returns the first port found in that scan order.
            for (int x = -2; x <= 1; x++) {
                for (int y = -2; y <= 1; y++) {
                    Vector2 tile = new Vector2(tileX + x, tileY + y);
                    if (Port.locs[tile] != Port.NAME.None) {
                        return Port.locs[tile];
                    }
                }
            }
            return Port.NAME.None;
        }

        public int getSuppliesOpen() {
            // Free supply capacity. Buying more than this would exceed supplyHolds.
            return supplyHolds - supplies;
        }

        public int getCargoOpen() {
            return cargoHolds - cargo1 - cargo2;
        }

        /// <summary>
        /// True if either slot is empty (amount 0), or if a slot already holds this kind. For
        /// example, cargo1=0 allows any type.
        /// </summary>
        public bool canHold(Goods.TYPE type) {
            if (cargo1 == 0 || cargo2 == 0) {
                return true;
            }
            else if (cargo1Type == type || cargo2Type == type) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clamps stored cargo and supplies to new capacities by writing to the database only; the
        /// local fields stay unchanged until the next poll.
        /// </summary>
        public void truncateCargo(int newSupplyHolds, int newCargoHolds) {
            int newSupplies = Math.Min(newSupplyHolds, supplies);
            int totalCargo = cargo1 + cargo2;
            int newCargo1 = cargo1, newCargo2 = cargo2;
            // Slot 2 is trimmed first. With 30+20 and 40 holds, slot 2 becomes 10. With 50+10 and
            // 40 holds, slot 2 goes to -10 and is floored to 0, and slot 1 is cut to 40.
            if (totalCargo > newCargoHolds) {
                newCargo2 = cargo2 - (totalCargo - newCargoHolds);
                newCargo2 = Math.Max(newCargo2, 0);
                if (cargo1 > newCargoHolds)
                    newCargo1 = newCargoHolds;
                HTTP.query("UPDATE Ships SET shpCargo1=" + newCargo1 + ", shpCargo2=" + newCargo2 + " WHERE usrID=" + id + ";");
            }
            // Writes supplies only when the new capacity is below the current amount.
            if (newSupplies < supplies) {
                HTTP.query("UPDATE Ships SET shpSupplies=" + newSupplies + " WHERE usrID=" + id + ";");
            }
        }

        /// <summary>
        /// Returns one less than the first level whose threshold exceeds experience. Experience 100
        /// passes 25 but not 116, so it returns 2. Experience 0 returns 1, and anything at or above
        /// 999999 returns 50.
        /// </summary>
        public int getLevel() {
            for (int i = 1; i <= 51; i++) {
                if (experience < levels[i]) {
                    return i - 1;
                }
            }
            return 50; //Max level
        }

        /// <summary>
        /// Copies this type's textures and origins from the static tables. A type missing from them
        /// throws KeyNotFoundException.
        /// </summary>
        public void setTextures() {
            texRight = texturesRight[type];
            texLeft = texturesLeft[type];
            texUp = texturesUp[type];
            texDown = texturesDown[type];
            //update the origins, too
            leftOrigin = leftOrigins[type];
            rightOrigin = rightOrigins[type];
            upOrigin = upOrigins[type];
            downOrigin = downOrigins[type];
        }

        /// <summary>
        /// Each call gives a 1% chance to switch lights on when darkness is at least 15, or off
        /// when it is 8 or less, so switching takes about 100 calls on average. Between those
        /// thresholds the state holds. It reads currentTex and currentOrigin, so draw must have run
        /// first.
        /// </summary>
        public void drawLights(Vector2 drawLocation, float layerDepth) {
            Random rand; double roll;
            if (Weather.darkness >= 15 && !lightsOn) {
                rand = new Random();
                roll = rand.NextDouble();
                if (roll <= .01) {
                    lightsOn = true;
                }
            }
            if (Weather.darkness <= 8 && lightsOn) {
                rand = new Random();
                roll = rand.NextDouble();
                if (roll <= .01) {
                    lightsOn = false;
                }
            }
            if (lightsOn) {
                SIZE size = sizes[type];
                // The side glow is the default, and the up/down checks below override it.
                Texture2D lightTexture = lightTexturesSide[size];
                if (facing == FACING.left || facing == FACING.right) {
                    lightTexture = lightTexturesSide[size];
                }
                if (facing == FACING.up) {
                    lightTexture = lightTexturesUp[size];
                }
                if (facing == FACING.down) {
                    lightTexture = lightTexturesDown[size];
                }
                // These locals shadow the static widthOffset and heightOffset tables. They measure
                // how far the sprite's centre is from its pivot.
                float widthOffset = currentTex.Width / 2 - currentOrigin.X;
                float heightOffset = currentTex.Height / 2 - currentOrigin.Y;
                // Shifts the glow's 80,80 pivot by that gap so the glow stays centred on the hull
                // whatever the origin.
                Vector2 lightOrigin = new Vector2(80 - widthOffset, 80 - heightOffset);
                Camera.drawRelative(lightTexture, drawLocation, null, Color.White, 0, lightOrigin, 1f, SpriteEffects.None, layerDepth);
            }
        }

        //Ship origin location
        public static void setOrigins() {
            leftOrigins[Ship.TYPE.Pinnace] = new Vector2(42, 46);
            rightOrigins[Ship.TYPE.Pinnace] = new Vector2(36, 46);
            upOrigins[Ship.TYPE.Pinnace] = new Vector2(18, 47);
            downOrigins[Ship.TYPE.Pinnace] = new Vector2(14, 54);

            leftOrigins[Ship.TYPE.Sloop] = new Vector2(48, 48);
            rightOrigins[Ship.TYPE.Sloop] = new Vector2(37, 48);
            upOrigins[Ship.TYPE.Sloop] = new Vector2(30, 51);
            downOrigins[Ship.TYPE.Sloop] = new Vector2(30, 51);

            leftOrigins[Ship.TYPE.Nao] = new Vector2(47, 65);
            rightOrigins[Ship.TYPE.Nao] = new Vector2(41, 65);
            upOrigins[Ship.TYPE.Nao] = new Vector2(30, 50);
            downOrigins[Ship.TYPE.Nao] = new Vector2(28, 71);

            leftOrigins[Ship.TYPE.Carrack] = new Vector2(50, 71);
            rightOrigins[Ship.TYPE.Carrack] = new Vector2(45, 71);
            upOrigins[Ship.TYPE.Carrack] = new Vector2(30, 51);
            downOrigins[Ship.TYPE.Carrack] = new Vector2(30, 70);

            leftOrigins[Ship.TYPE.Frigate] = new Vector2(45, 55);
            rightOrigins[Ship.TYPE.Frigate] = new Vector2(39, 55);
            upOrigins[Ship.TYPE.Frigate] = new Vector2(17, 53);
            downOrigins[Ship.TYPE.Frigate] = new Vector2(15, 64);

            leftOrigins[Ship.TYPE.Galleon] = new Vector2(72, 74);
            rightOrigins[Ship.TYPE.Galleon] = new Vector2(43, 74);
            upOrigins[Ship.TYPE.Galleon] = new Vector2(31, 76);
            downOrigins[Ship.TYPE.Galleon] = new Vector2(30, 75);

            leftOrigins[Ship.TYPE.ManilaGalleon] = new Vector2(63, 70);
            rightOrigins[Ship.TYPE.ManilaGalleon] = new Vector2(41, 70);
            upOrigins[Ship.TYPE.ManilaGalleon] = new Vector2(29, 78);
            downOrigins[Ship.TYPE.ManilaGalleon] = new Vector2(29, 71);

            leftOrigins[Ship.TYPE.SpanishGalleon] = new Vector2(71, 76);
            rightOrigins[Ship.TYPE.SpanishGalleon] = new Vector2(52, 76);
            upOrigins[Ship.TYPE.SpanishGalleon] = new Vector2(30, 72);
            downOrigins[Ship.TYPE.SpanishGalleon] = new Vector2(31, 75);
        }

        /// <summary>
        /// The three galleon types get 2, the rest 1. A Galleon moving right from tile 10 checks
        /// passability at tile 13 (10+1+2), while its stored move is still 11.
        /// </summary>
        public static void setOffsets() {
            widthOffset[Ship.TYPE.Pinnace] = 1;
            heightOffset[Ship.TYPE.Pinnace] = 1;
            widthOffset[Ship.TYPE.Sloop] = 1;
            heightOffset[Ship.TYPE.Sloop] = 1;
            widthOffset[Ship.TYPE.Nao] = 1;
            heightOffset[Ship.TYPE.Nao] = 1;
            widthOffset[Ship.TYPE.Carrack] = 1;
            heightOffset[Ship.TYPE.Carrack] = 1;
            widthOffset[Ship.TYPE.Frigate] = 1;
            heightOffset[Ship.TYPE.Frigate] = 1;
            widthOffset[Ship.TYPE.Galleon] = 2;
            heightOffset[Ship.TYPE.Galleon] = 2;
            widthOffset[Ship.TYPE.ManilaGalleon] = 2;
            heightOffset[Ship.TYPE.ManilaGalleon] = 2;
            widthOffset[Ship.TYPE.SpanishGalleon] = 2;
            heightOffset[Ship.TYPE.SpanishGalleon] = 2;
        }

        /// <summary>
        /// Size groups choose which glow textures drawLights uses.
        /// </summary>
        public static void setSizes() {
            sizes[Ship.TYPE.Pinnace] = Ship.SIZE.small;
            sizes[Ship.TYPE.Sloop] = Ship.SIZE.small;
            sizes[Ship.TYPE.Nao] = Ship.SIZE.small;
            sizes[Ship.TYPE.Frigate] = Ship.SIZE.small;
            sizes[Ship.TYPE.Carrack] = Ship.SIZE.medium;
            sizes[Ship.TYPE.ManilaGalleon] = Ship.SIZE.medium;
            sizes[Ship.TYPE.Galleon] = Ship.SIZE.large;
            sizes[Ship.TYPE.SpanishGalleon] = Ship.SIZE.large;
        }

        /// <summary>
        /// Polls every ship whose activity is newer than 60 seconds and copies the row into the
        /// matching Ship. Unknown ids are constructed through get, which runs its own query. Ships
        /// missing from the result keep their last values and stay in App.ships.
        /// </summary>
        public static void getAllShipData() {
            Result result = HTTP.query("SELECT usrID, locID_x, locID_y, locFacing, locAtPort, usrDead, shpExperience, shpTurns, shpType, shpGold, shpSupplies, shpCargo1, shpCargo1Type, shpCargo2, shpCargo2Type, shpCargoHolds, shpCrew, shpHealth, shpHealthMax, usrHome, shpSupplyHolds, usrNation, usrName, actTime, usrLoginTime, NOW() AS currentTime " +
                    "FROM Locations JOIN Users USING (usrID) JOIN Ships USING (usrID) JOIN Activity USING (usrID) WHERE (actTime > (NOW() - INTERVAL 60 SECOND));"); //Retrieve stats from users who haven't been active for ~1 minute.  This is needed because users might have a slow connection, or no connection at all.
            foreach (Hashtable row in result.rows) {
                int userID = Misc.toInt(row["usrID"]);
                Ship ship = Ship.get(userID);
                // This must run before type is overwritten below; otherwise the change could not
                // be detected.
                if (ship.type != (TYPE)(Misc.toInt(row["shpType"]))) {
                    ship.updateTexture = true;
                }
                // Only the targets are set here; update and updateMovement ease the drawn x,y
                // toward them.
                ship.newX = Misc.toInt(row["locID_x"]) * 32;
                ship.newY = Misc.toInt(row["locID_y"]) * 32;
                ship.facing = (FACING)Misc.toInt(row["locFacing"]);
                ship.port = (Port.NAME)Misc.toInt(row["locAtPort"]);
                ship.dead = Misc.toBool(row["usrDead"]);
                ship.experience = Misc.toInt(row["shpExperience"]);
                ship.turns = Misc.toInt(row["shpTurns"]);
                ship.type = (TYPE)Misc.toInt(row["shpType"]);
                ship.gold = Misc.toInt(row["shpGold"]);
                ship.supplies = Misc.toInt(row["shpSupplies"]);
                ship.cargo1 = Misc.toInt(row["shpCargo1"]);
                ship.cargo1Type = (Goods.TYPE)Misc.toInt(row["shpCargo1Type"]);
                ship.cargo2 = Misc.toInt(row["shpCargo2"]);
                ship.cargo2Type = (Goods.TYPE)Misc.toInt(row["shpCargo2Type"]);
                ship.cargoHolds = Misc.toInt(row["shpCargoHolds"]);
                ship.crew = Misc.toInt(row["shpCrew"]);
                ship.home = Misc.toInt(row["usrHome"]);
                ship.supplyHolds = Misc.toInt(row["shpSupplyHolds"]);
                ship.nation = (Nation.NAME)Misc.toInt(row["usrNation"]);
                ship.health = Misc.toInt(row["shpHealth"]);
                ship.healthMax = Misc.toInt(row["shpHealthMax"]);
                ship.lastActivity = Misc.toDate(row["actTime"]);
                ship.loginTime = Misc.toDate(row["usrLoginTime"]);
                // Using the server's clock keeps the active and logout comparisons on one time
                // base with actTime.
                App.currentTime = Misc.toDate(row["currentTime"]);
                if (ship.dead) {
                    // Dead ships are flagged to return home. Only update clears the flag, after
                    // the ship reaches the capital.
                    ship.goHome = true;
                }
            }
            // Runs after the ship pass, so cannonballs can link ships that were just created.
            getAllCombatData();
        }

        public static void getAllCombatData() {
            // Reads combat rows from the last 5 seconds. Overlapping polls see the same rows
            // again, so the key check below keeps one cannonball per row.
            Result result = HTTP.query("SELECT cbtID, cbtSourceID, cbtTargetID, cbtTime FROM Combat WHERE cbtTime > (NOW() - INTERVAL 5 SECOND)");
            foreach (Hashtable row in result.rows) {
                int combatID = Misc.toInt(row["cbtID"]);
                int sourceID = Misc.toInt(row["cbtSourceID"]);
                int targetID = Misc.toInt(row["cbtTargetID"]);
                // Rows whose source or target ship is not loaded are skipped rather than
                // triggering a load.
                if (App.ships.ContainsKey(sourceID) && App.ships.ContainsKey(targetID)) {
                    Ship sourceShip = Ship.get(sourceID);
                    Ship targetShip = Ship.get(targetID);
                    if (!sourceShip.cannonballList.ContainsKey(combatID)) {
                        sourceShip.cannonballList[combatID] = new Cannonball(sourceShip, targetShip);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the up, down and side glow textures named glow2_&lt;size&gt;_&lt;dir&gt; for each
        /// SIZE, brightened with 10. This is separate from loadContent and must run before
        /// drawLights shows a glow.
        /// </summary>
        public static void loadLightTextures() {
            foreach (SIZE size in Enum.GetValues(typeof(SIZE))) {
                Texture2D lightUp = Misc.loadTex("Images/ships/glows/glow2_" + size + "_up");
                ColorAdjust.brighten(lightUp, 10);
                lightTexturesUp[size] = lightUp;
                Texture2D lightDown = Misc.loadTex("Images/ships/glows/glow2_" + size + "_down");
                ColorAdjust.brighten(lightDown, 10);
                lightTexturesDown[size] = lightDown;
                Texture2D lightSide = Misc.loadTex("Images/ships/glows/glow2_" + size + "_side");
                ColorAdjust.brighten(lightSide, 10);
                lightTexturesSide[size] = lightSide;
            }
        }

        /// <summary>
        /// Turns the local player's chosen direction into a database move. It works from newX/newY,
        /// the last server position, not the eased x,y. It returns early with no direction, with no
        /// turns when requireTurns is set, or when dead.
        /// </summary>
        public static void submitMovement() {
            Ship ship = App.ship;
            FACING facing = ship.facing;
            int currentX = (int)ship.newX / 32;
            int currentY = (int)ship.newY / 32;
            int changeX = 0, changeY = 0, originX = 0, originY = 0;
            // A dead player's direction is cleared as well as the move being refused.
            if (ship.dead) {
                ship.direction = DIRECTION.none;
            }
            if (ship.direction == DIRECTION.left) {
                changeX = -1;
                facing = FACING.left;
                // The origin offset only widens the passability check; the location written below
                // leaves it out.
                originX = -widthOffset[ship.type];
            }
            if (ship.direction == DIRECTION.right) {
                changeX = 1;
                facing = FACING.right;
                originX = widthOffset[ship.type];
            }
            if (ship.direction == DIRECTION.up) {
                changeY = -1;
                facing = FACING.up;
                originY = -heightOffset[ship.type];
            }
            if (ship.direction == DIRECTION.down) {
                changeY = 1;
                facing = FACING.down;
                originY = heightOffset[ship.type];
            }
            if (changeX == 0 && changeY == 0) {
                return;
            }
            if (requireTurns && ship.turns <= 0) {
                return;
            }
            if (ship.dead) {
                return;
            }
            // With newX=320 (tile 10) moving right, a small ship checks tile 12 while a galleon
            // checks 13.
            Vector2 spot = new Vector2(currentX + changeX + originX, currentY + changeY + originY);
            int step = 1;
            // If the two-tile spot is blocked, the one-tile spot and step 1 remain.
            if (App.ship.moveModifier == 2) {//if the player is in the process of using "wind in the sails"
                Vector2 spot2 = new Vector2(currentX + (changeX * App.ship.moveModifier) + originX, currentY + (changeY * App.ship.moveModifier) + originY);
                if (Map.passable[spot2]) {
                    spot = spot2;
                    step = App.ship.moveModifier;
                }
            }
            if (Map.passable[spot]) {
                if (ship.supplies <= 0 && requireSupplies) {
                    // Running out of supplies kills the player and empties both cargo slots, but
                    // the move below is still written.
                    HTTP.query("UPDATE Users JOIN Ships USING (usrID) SET usrDead=1, shpCargo1=0, shpCargo2=0, shpCargo1Type=0, shpCargo2Type=0 WHERE usrID=" + App.ship.id);
                }
                // Each move also costs crew/5 supplies by integer division: 23 crew uses 4. The
                // WHERE clause skips the update when the stored tile already equals the one-tile
                // destination, so a repeat before the next poll is not charged twice.
                string turns = subtractTurns ? ", shpTurns=GREATEST(shpTurns-1, 0) " : "";
                HTTP.query("UPDATE Locations JOIN Ships USING (usrID) SET locID_x=" + (currentX + changeX*step) + ", locID_y=" + (currentY + changeY*step) +
                    ", locFacing=" + (int)facing + turns + ", shpSupplies = GREATEST(0, shpSupplies-" + ship.crew / 5+ ") WHERE usrID=" + App.ship.id +" AND (locID_x != " + (currentX+changeX) + " OR locID_y != " + (currentY+changeY) + ")");
                // Marks exploration at the starting tile and eight tiles away in each direction,
                // not at the destination.
                Ship.updateExploration(currentX, currentY);
                Ship.updateExploration(currentX - 8, currentY);
                Ship.updateExploration(currentX + 8, currentY);
                Ship.updateExploration(currentX, currentY - 8);
                Ship.updateExploration(currentX, currentY + 8);
            }
        }

        //Returns level for given experience
        public static int getLevel(int experience) {
            for (int i = 1; i <= 51; i++) {
                if (experience < levels[i]) {
                    return i - 1;
                }
            }
            return 50; //Max level
        }

        /// <summary>
        /// Thresholds rise strictly. Key 51 acts as a ceiling so the scan stops at level 50:
        /// experience 499999 gives 49, and 500000 gives 50.
        /// </summary>
        public static void setLevels() {
            levels[1] = 0;
            levels[2] = 25;
            levels[3] = 116;
            levels[4] = 294;
            levels[5] = 568;
            levels[6] = 1016;
            levels[7] = 1600;
            levels[8] = 2360;
            levels[9] = 3318;
            levels[10] = 4517;
            levels[11] = 5962;
            levels[12] = 7673;
            levels[13] = 9674;
            levels[14] = 11986;
            levels[15] = 14663;
            levels[16] = 17696;
            levels[17] = 21109;
            levels[18] = 24923;
            levels[19] = 29160;
            levels[20] = 33885;
            levels[21] = 39080;
            levels[22] = 44765;
            levels[23] = 50964;
            levels[24] = 57698;
            levels[25] = 65045;
            levels[26] = 72972;
            levels[27] = 81503;
            levels[28] = 90659;
            levels[29] = 100462;
            levels[30] = 111001;
            levels[31] = 122234;
            levels[32] = 134181;
            levels[33] = 146865;
            levels[34] = 160310;
            levels[35] = 174615;
            levels[36] = 189724;
            levels[37] = 205660;
            levels[38] = 222450;
            levels[39] = 240104;
            levels[40] = 258745;
            levels[41] = 278304;
            levels[42] = 298801;
            levels[43] = 320260;
            levels[44] = 342700;
            levels[45] = 366255;
            levels[46] = 390330;
            levels[47] = 416463;
            levels[48] = 443167;
            levels[49] = 470970;
            levels[50] = 500000;
            levels[51] = 999999;
        }

        /// <summary>
        /// Returns the registered instance, or constructs one, which queries the server and
        /// registers itself.
        /// </summary>
        public static Ship get(int userID) {
            if (App.ships.ContainsKey(userID)) {
                return App.ships[userID];
            }
            else {
                return new Ship(userID);
            }
        }

        public static void changeStatus() { //Anchor / stop attacking
            if (App.ship.target != 0) { //If we are currently targeting something, shift-M unsets this and doesn't anchor
                App.ship.target = 0;
                return;
            }
            // Anchoring toggles only when no target was set; otherwise the first call just clears
            // the target.
            App.ship.anchored = !App.ship.anchored;
        }

        public static void updateExploration(int newXTile, int newYTile) {
            // Groups tiles into 10×10 cells in row-major order. Tile (57,23) gives cell
            // 2×Map.width+5. Division truncates toward zero, so tiles −9 to 9 all fall in cell
            // column 0.
            int mapTile = (newYTile / 10) * Map.width + (newXTile / 10);
            WorldMap.addExplored(mapTile);
        }
    }
}

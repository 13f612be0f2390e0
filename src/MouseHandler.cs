/*
 * Each frame, update polls the mouse, picks a cursor texture and routes clicks. On the login
 * screen only the login buttons are considered. In the running state it handles clicks on ships at
 * sea, gathers the buttons of whichever panels are open and checks clicks on port buildings. It
 * then updates every gathered button and switches to the hover cursor over any of them. draw uses
 * the texture update last chose, so update has to run first in a frame for the cursor to match the
 * state.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace MerchantSeas
{
    public class MouseHandler
    {
        /// <summary>
        /// These textures are loaded by the static field initializers when the class is first used,
        /// not in loadContent.
        /// </summary>
        public static Texture2D texEnabled = Misc.loadTex("Images/mouse");
        public static Texture2D texDisabled = Misc.loadTex("Images/mouse_disabled");
        public static Texture2D texHover = Misc.loadTex("Images/mouse_green");
        public static Texture2D texExamine = Misc.loadTex("Images/icons/magnify_24");

        public static bool disabled = false;
        public static MouseState mouseState;
        public static Vector2 pos;
        public static Texture2D tex;
        /// <summary>
        /// Value of App.totalSeconds at the last accepted building click; a new building click
        /// needs more than two seconds since then.
        /// </summary>
        public static double lastBuildingClick = 0;

        public static void update()
        {
            mouseState = Mouse.GetState();

            pos.X = mouseState.X;
            pos.Y = mouseState.Y;

            if (App.mouseLock == 0)
            {
                tex = texEnabled;
            }
            else
            {
                tex = texDisabled;
            }

            // Rebuilt every frame, so a button whose panel is closed gets no update call and no
            // hover cursor.
            List<Element> allButtons = new List<Element>();

            if (App.state == App.STATE.login)
            {
                allButtons.AddRange(Login.buttonList);
            }
            else if (App.state == App.STATE.running)
            {
                handleShipClicks();

                addActiveButtons(allButtons);

                if (App.ship.port != Port.NAME.None && Port.currentStore == null)
                {
                    foreach (Building b in Port.buildings[App.ship.port])
                    {
                        if (isOverBuilding(b))
                        {
                            tex = texHover;

                            // The button state is polled, not edge-detected, so a held press is
                            // seen on every frame; the two-second gap through lastBuildingClick
                            // limits it to one call per two seconds.
                            bool clicked = mouseState.LeftButton == ButtonState.Pressed;
                            if (clicked && (App.totalSeconds - lastBuildingClick > 2))
                            {
                                // A House still gets the hover cursor but never runs its click
                                // handler.
                                if (b.name != Building.NAME.House)
                                {
                                    // Don't allow building clicks right after leaving a building or menu
                                    if (App.totalSeconds - Port.lastExit > 0.3)
                                    {
                                        lastBuildingClick = App.totalSeconds;
                                        b.clickFunc();
                                    }
                                }
                            }

                            // Stops at the first building under the pointer, so where buildings
                            // overlap only the earliest in the port's list can be hovered or
                            // clicked.
                            break;
                        }
                    }
                }
            }

            foreach (Element b in allButtons)
            {
                b.update();

                if (isOverElement(b))
                {
                    tex = texHover;
                }
            }
        }

        public static void draw()
        {
            App.spriteBatch.Draw(tex, pos, Color.White);
        }

        public static void loadContent()
        {
            tex = Misc.loadTex("Images/mouse");
        }

        /// <summary>
        /// Left and right edges use &gt;= and &lt;, but the top edge uses &gt;, so an element's
        /// first pixel row is not a hit: at (100, 50) with a 64x32 texture, X hits for 100..163 and
        /// Y for 51..81.
        /// </summary>
        public static bool isOverElement(Element b)
        {
            if (pos.X >= b.position.X && pos.X < (b.position.X + b.tex.Width) && pos.Y > b.position.Y && pos.Y < (b.position.Y + b.tex.Height))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always false while any menu is open, which keeps building hovers and clicks off behind
        /// menus; otherwise it uses the same edge rules as isOverElement.
        /// </summary>
        public static bool isOverBuilding(Building b)
        {
            if (Menu.current == Menu.MENU.none)
            {
                if (pos.X >= b.x && pos.X < (b.x + b.tex.Width) && pos.Y > b.y && pos.Y < (b.y + b.tex.Height))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// UI and chat log buttons are always added. At most one menu list is added, the one
        /// matching Menu.current. The death, message, player info and store lists each depend on
        /// their own condition, so several can be active together.
        /// </summary>
        private static void addActiveButtons(List<Element> allButtons)
        {
            allButtons.AddRange(UI.buttonList);
            allButtons.AddRange(ChatLog.buttonList);

            if (Menu.current == Menu.MENU.main)
            {
                allButtons.AddRange(Menu.buttonList);
            }
            else if (Menu.current == Menu.MENU.dump)
            {
                allButtons.AddRange(DumpCargo.buttonList);
            }
            else if (Menu.current == Menu.MENU.map)
            {
                allButtons.AddRange(WorldMap.buttonList);
            }
            else if (Menu.current == Menu.MENU.options)
            {
                allButtons.AddRange(Options.buttonList);
            }
            else if (Menu.current == Menu.MENU.rankings)
            {
                allButtons.AddRange(Rankings.buttonList);
            }
            else if (Menu.current == Menu.MENU.players)
            {
                allButtons.AddRange(CurrentPlayers.buttonList);
            }

            if (App.ship.dead)
            {
                allButtons.AddRange(Death.buttonList);
            }

            if (Message.show)
            {
                allButtons.AddRange(Message.buttonList);
            }

            if (PlayerInfo.selectedPlayer != 0)
            {
                allButtons.AddRange(PlayerInfo.buttonList);
            }

            Store store = Port.currentStore;
            if (store != null)
            {
                allButtons.AddRange(store.buttonList);

                if (store is Market)
                {
                    allButtons.AddRange(((Market)store).marketButtons);
                }    
            }
        }

        /// <summary>
        /// Acts only at sea with no menu, no message and a living ship. A left press selects the
        /// ship under the pointer for the player info panel. A right press, only when combat is on,
        /// makes that ship the target. Inactive or docked ships are skipped, and where ships
        /// overlap the last one in the dictionary's order wins.
        /// </summary>
        private static void handleShipClicks()
        {
            if (Menu.current == Menu.MENU.none && !Message.show && !App.ship.dead)
            {
                if (mouseState.LeftButton == ButtonState.Pressed && App.ship.port == Port.NAME.None)
                {
                    foreach (KeyValuePair<int, Ship> kv in App.ships)
                    {
                        Ship s = kv.Value;
                        if (s.active && s.port == Port.NAME.None)
                        {
                            if (isOverShip(s))
                            {
                                PlayerInfo.selectedPlayer = s.id;
                            }
                        }
                    }
                }
                else if (mouseState.RightButton == ButtonState.Pressed && App.ship.port == Port.NAME.None && App.combatOn)
                {
                    foreach (KeyValuePair<int, Ship> kv in App.ships)
                    {
                        Ship s = kv.Value;
                        if (s.active && s.port == Port.NAME.None)
                        {
                            if (isOverShip(s))
                            {
                                App.ship.target = s.id;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ship x and y mark its centre in world space. Subtracting the camera gives screen space,
        /// and subtracting half the texture size gives the top-left corner. For ship.x 500,
        /// Camera.x 200 and a 40-pixel-wide texture, x is 280 and the hit range is 280..319.
        /// </summary>
        private static bool isOverShip(Ship ship)
        {
            int x = (int)(ship.x - Camera.x) - ship.currentTex.Width / 2;
            int y = (int)(ship.y - Camera.y) - ship.currentTex.Height / 2;
            if (pos.X >= x && pos.X < (x + ship.currentTex.Width) && pos.Y > y && pos.Y < (y + ship.currentTex.Height))
            {
                return true;
            }

            return false;
        }
    }
}

/*
 * Reads the keyboard once per call and takes only the first held key in allowed order. It acts
 * only when that key differs from the one seen on the previous call, so holding a key triggers
 * once; releasing it and pressing again triggers again. Arrow keys toggle the ship's direction
 * while at sea and not anchored; other keys attack, open the map, start text entry, change weather
 * or exit.
 */
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas
{
	class KeyInput
	{
		private static Keys previous = Keys.None;
		/// <summary>
		/// Order sets priority: with Left and Up both held, only Left is seen.
		/// </summary>
		private static Keys[] allowed = new Keys[] { Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.Escape, Keys.Enter, Keys.P, Keys.O, Keys.I, Keys.U, Keys.M, Keys.C, Keys.Space, Keys.Y };

		public static void processInput ()
		{
			KeyboardState ks = Keyboard.GetState();
			Keys key = Keys.None;

			foreach (Keys possibleKey in allowed)
			{
				if (ks.IsKeyDown(possibleKey))
				{
					key = possibleKey;
					break;
				}
			}

			Ship ship = App.ship;
            // Runs on every call, not only on a key change, so an anchored ship can never keep a
            // direction.
            if (ship.anchored)
            {
                ship.direction = Ship.DIRECTION.none;
            }
			if (key != previous)
			{
                if (!ship.anchored)
                {
                    // Each arrow key toggles: pressing the key for the current direction stops the
                    // ship, any other sets that direction. Arrows act only when ship.port is None.
                    if (key == Keys.Left && ship.port == Port.NAME.None)
                    {
                        if (ship.direction == Ship.DIRECTION.left)
                        {
                            ship.direction = Ship.DIRECTION.none;
                        }
                        else
                        {
                            ship.direction = Ship.DIRECTION.left;
                        }
                    }
                    if (key == Keys.Right && ship.port == Port.NAME.None)
                    {
                        if (ship.direction == Ship.DIRECTION.right)
                        {
                            ship.direction = Ship.DIRECTION.none;
                        }
                        else
                        {
                            ship.direction = Ship.DIRECTION.right;
                        }
                    }
                    if (key == Keys.Up && ship.port == Port.NAME.None)
                    {
                        if (ship.direction == Ship.DIRECTION.up)
                        {
                            ship.direction = Ship.DIRECTION.none;
                        }
                        else
                        {
                            ship.direction = Ship.DIRECTION.up;
                        }
                    }
                    if (key == Keys.Down && ship.port == Port.NAME.None)
                    {
                        if (ship.direction == Ship.DIRECTION.down)
                        {
                            ship.direction = Ship.DIRECTION.none;
                        }
                        else
                        {
                            ship.direction = Ship.DIRECTION.down;
                        }
                    }
                }

				// Checked after the arrow handling, so with turns required and none left any
				// direction just set is cleared again.
				if (ship.turns <= 0 && Ship.requireTurns)
				{
					ship.direction = Ship.DIRECTION.none;
				}

				if (key == Keys.Enter && !App.getString)
				{
                    ChatInput.last_ks = ks;
					App.getString = true;
				}

				// An attack starts on another thread only with a non-zero target and more than
				// attackSpeedLimit seconds since the last one. For example, with a limit of 1,
				// last attack at 10.0 and now 10.5, nothing happens.
				if (key == Keys.Space)
				{
					if (ship.target != 0)
					{
						if ((App.totalSeconds - Ship.lastAttack) > Ship.attackSpeedLimit)
						{
							Threaded.call(new ThreadStart(ship.attack));
							Ship.lastAttack = App.totalSeconds;
						}
					}
				}
							

				if (key == Keys.M)
				{
					if (Menu.current == Menu.MENU.map)
					{
						Menu.current = Menu.MENU.none;
					}
					else
					{
						Menu.current = Menu.MENU.map;
					}
				}
				if (key == Keys.I && !App.getString)
				{
					// Sets visibility directly to 80; Weather.update then eases it back toward the
					// current weather's target by 0.1 per update.
					Weather.cloudVisibility = 80;
				}
				if (key == Keys.U && !App.getString)
				{
					Weather.rainVisibility = 80;
				}
				if (key == Keys.Escape)
				{
					// Escape either quits at once or opens the main menu, depending on
					// App.quickExit.
					if (App.quickExit)
					{
						App.game.Exit();
					}
					else
					{
						Menu.current = Menu.MENU.main;
					}
				}

				previous = key;
			}
		}
	}
}

/*
 * Runs the game as a three-stage state machine: a splash image for about one second, then a login
 * screen, then the running game. Update adds to a shared clock, totalSeconds, and in the running
 * state it handles input, updates every ship and interface subsystem each frame, and starts server
 * work on new threads at fixed intervals through timedUpdate. Draw follows the same states and
 * layers the map, the ships sorted by depth, and the interface across three sprite batches.
 * Content loads in two steps: the splash texture in LoadContent and everything else when the
 * splash ends. startGame must run before the running state is drawn or updated, because that state
 * uses ship and map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Threading;
using System.Runtime.InteropServices;

namespace MerchantSeas
{
    public class App : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Keys of lastUpdate, one for each periodic background job that Update schedules through
        /// timedUpdate.
        /// </summary>
        public enum UPDATE { main, activity, weather, investment, status };
        /// <summary>
        /// Numbering starts at 1; the game begins in splash and moves forward through login to
        /// running.
        /// </summary>
        public enum STATE { splash = 1, login, running }

        public static int loginWindowWidth = 320;
        public static int loginWindowHeight = 240;
        public static int windowWidth = 1024;
        public static int windowHeight = 768;
        public static Dictionary<int, Ship> ships = new Dictionary<int, Ship>();
        /// <summary>
        /// Holds the totalSeconds value at each job's last launch. loadRemainingContent fills it
        /// for every UPDATE value, and that must happen before timedUpdate reads it, because the
        /// dictionary indexer throws on a missing key.
        /// </summary>
        public static Dictionary<UPDATE, double> lastUpdate = new Dictionary<UPDATE, double>();

        public static double splashTime = 0;
        /// <summary>
        /// The server's time minus Misc.unixTimestamp(), set once in the constructor.
        /// </summary>
        public static int timeOffset = 0;
        public static int mouseLock = 0;
        public static int version = 10134;
        public static bool effectsOn = false;
        public static bool musicOn = false;
        public static bool loggedIn = false;
        public static bool showDarkness = false;
        public static bool quickExit = false;
        public static bool showRain = true;
        public static bool showClouds = true;
        public static bool fullscreen = false;
        public static bool combatOn = false;
        public static STATE state = STATE.splash;
        public static bool getString = false;

        public GraphicsDeviceManager graphics;
        public static SpriteBatch spriteBatch;
        public static SpriteFont uiFont8;
        public static SpriteFont uiFont10;
        public static SpriteFont uiFont11;
        public static SpriteFont uiFont12;
        public static SpriteFont uiFont14;
        public static SpriteFont uiFont16;
        public static ContentManager content;
        public static GraphicsDeviceManager graphicsDeviceManager;
        Map map;

        public static App game;
        public static Ship ship;
        public static DateTime currentTime;
        /// <summary>
        /// Game time in seconds, summed from ElapsedGameTime. It is the only clock that the splash
        /// timer and timedUpdate use.
        /// </summary>
        public static double totalSeconds;
        /// <summary>
        /// Set to 1 in the constructor and changed through setID; startGame passes it to the
        /// player's Ship.
        /// </summary>
        private static int staticID;

        public static AudioEngine engine;
        public static SoundBank soundBank;
        public static WaveBank waveBank;

        public static Texture2D splashTex;

        /// <summary>
        /// Binds SDL2's simple message box from the shared library, so MessageBox works only where
        /// that library can be loaded.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_ShowSimpleMessageBox(UInt32 flags, String title, String message, IntPtr window);

        /// <summary>
        /// Takes arguments in window-handle, text, caption, type order and passes them to SDL in
        /// its own order, with caption as the title and type as the SDL flags. Returns SDL's status
        /// cast to unsigned.
        /// </summary>
        public static UInt32 MessageBox(IntPtr hWnd, String text, String caption, UInt32 type)
        {
            return (UInt32)SDL_ShowSimpleMessageBox(type, caption, text, hWnd);
        }

        public App()
        {
            graphics = new GraphicsDeviceManager(this);
            base.Content.RootDirectory = "Content";
            content = Content;
            graphicsDeviceManager = graphics;
            App.staticID = 1;
            App.game = this;

            // A zero inactive sleep time keeps the loop running at full rate while the window is
            // unfocused, so the timed jobs and ship updates keep running.
            this.InactiveSleepTime = new TimeSpan();

            // Makes a blocking HTTP request during construction; if it fails, the exception leaves
            // the constructor.
            int serverTime = HTTP.getTime();
            timeOffset = serverTime - Misc.unixTimestamp();
        }

        protected override void LoadContent()
        {
            splashTex = Misc.loadTex("Images/splash");
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void Initialize()
        {
            // Starts with the small login-sized back buffer; applyFullscreen switches to the game
            // size once the game starts.
            App.graphicsDeviceManager.PreferredBackBufferWidth = loginWindowWidth;
            App.graphicsDeviceManager.PreferredBackBufferHeight = loginWindowHeight;
            App.graphicsDeviceManager.IsFullScreen = App.fullscreen;
            App.graphicsDeviceManager.ApplyChanges();

            // This batch serves only the splash; loadRemainingContent disposes it and creates a
            // new one.
            App.spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            engine = new AudioEngine("Content/Audio/MerchantSeas.xgs");
            soundBank = new SoundBank(engine, "Content/Audio/Sound Bank.xsb");
            waveBank = new WaveBank(engine, "Content/Audio/Wave Bank.xwb");
            
            base.Initialize();
        }

        public bool debug = false;
        public bool debugGrid = false;
        public bool debugPassable = false;
        public bool debugPortLocs = false;

        protected override void Update(GameTime gameTime)
        {
            App.totalSeconds += gameTime.ElapsedGameTime.TotalSeconds;
            
            if (App.state == STATE.splash)
            {
                // Once more than one second of game time has built up, the state switches to login
                // and the remaining content loads. This runs once, because the state is no longer
                // splash afterwards.
                if (App.totalSeconds > 1)
                {
                    App.state = STATE.login;
                    loadRemainingContent();
                }
            }
            else
            {
                // Refreshes the mouse state before the login or game logic reads it.
                MouseHandler.update();
             
                if (App.state == STATE.login)
                {
                    Login.update();
                    base.Update(gameTime);
                }
                else
                {
                    engine.Update();
                    Sound.update();
                    // While getString is set, keystrokes go to the chat input instead of the game
                    // controls.
                    if (App.getString)
                        ChatInput.processInput();
                    else
                        KeyInput.processInput();
                    FPSWatcher.setFPS(gameTime);
                    // Each call starts its job on a new thread at most once per interval: main
                    // every 1 s, activity and weather every 15 s, investment every 30 s, status
                    // every 60 s.
                    App.timedUpdate(UPDATE.main, 1, new ThreadStart(autoQueries));
                    App.timedUpdate(UPDATE.activity, 15, new ThreadStart(activityUpdate));
                    App.timedUpdate(UPDATE.weather, 15, new ThreadStart(Weather.setWeather));
                    App.timedUpdate(UPDATE.investment, 30, new ThreadStart(Port.getPortData));
                    App.timedUpdate(UPDATE.status, 60, new ThreadStart(checkServerStatus));
                    foreach( KeyValuePair<int, Ship> s in ships )
                        s.Value.update();
                    // While the ship is docked, its direction is cleared every frame so it cannot
                    // move; at sea, the store menus are hidden.
                    if (ship.port != Port.NAME.None)
                        ship.direction = Ship.DIRECTION.none;
                    else
                        Menu.hideStoreMenus();
                    Camera.update();
                    Weather.update();
                    UI.update();
                    Port.update();
                    Menu.update();
                    Death.update();
                    Message.update();
                    PlayerInfo.update();
                    base.Update(gameTime);
                }

            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
        
            if (App.state == STATE.splash)
            {
                // Every batch uses NonPremultiplied blending, so textures with straight alpha
                // blend correctly.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.Draw(splashTex, new Vector2(0, 0), Color.White);
                spriteBatch.End();
            }
            else if (App.state == STATE.login)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                Login.draw();
                MouseHandler.draw();
                spriteBatch.End();
                base.Draw(gameTime);
            }
            else
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                map.draw();
                spriteBatch.End();

                // FrontToBack sorting lets each ship's layer depth decide which ship overlaps
                // which.
                spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.NonPremultiplied);
                foreach (KeyValuePair<int, Ship> s in ships)
                    s.Value.draw();
                spriteBatch.End();

                // The third batch draws text and interface in call order, with later calls on top;
                // the mouse cursor is drawn last so it stays above everything.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                foreach (KeyValuePair<int, Ship> s in ships)
                    s.Value.drawText();
                Map.drawEntrances();
                Port.draw();
                Weather.draw();
                Port.drawStores();
                UI.draw();
                ChatLog.draw();

                UI.drawHoverImages();
                Death.draw();
                Menu.draw();
                Message.draw();
                PlayerInfo.draw();

                FPSWatcher.draw();
                LatencyWatcher.draw();
                Debug.draw();

                MouseHandler.draw();
                spriteBatch.End();
                base.Draw(gameTime);
            }
        }

        private void loadRemainingContent()
        {
            spriteBatch.Dispose();
            spriteBatch = new SpriteBatch(graphics.GraphicsDevice);
            uiFont8 = Content.Load< SpriteFont >("Fonts/Pescadero8");
            uiFont10 = Content.Load< SpriteFont >("Fonts/Pescadero10");
            uiFont11 = Content.Load< SpriteFont >("Fonts/Pescadero10");
            uiFont12 = Content.Load< SpriteFont >("Fonts/Pescadero12");
            uiFont14 = Content.Load< SpriteFont >("Fonts/Pescadero14");
            uiFont16 = Content.Load< SpriteFont >("Fonts/Pescadero16");
            Map.mapString = Content.Load<string>("map");
    
            // Sets every job's last-run time to zero. Because totalSeconds is already past one
            // second at this point, each job is due on the first running frame that reaches
            // timedUpdate.
            foreach(UPDATE type in Enum.GetValues(typeof(UPDATE)))
                App.lastUpdate[type] = 0;
            Tex.loadContent();
            Ship.loadContent();
            Map.loadContent();
            Goods.loadContent();
            UI.loadContent();
            ChatLog.loadContent();
            Nation.loadContent();
            Port.loadContent();
            Weather.loadContent();
            Sound.loadContent();
            Login.loadContent();
            Menu.loadContent();
            Death.loadContent();
            MouseHandler.loadContent();
            NPC.loadContent();
            Message.loadContent();
            PlayerInfo.loadContent();
            LatencyWatcher.loadContent();
        }

        public void startGame()
        {
            // Creates the map and the player's ship from the ID set through setID, or 1 if setID
            // was never called.
            map = new Map();
            ship = new Ship(App.staticID);

            if (ship.port != Port.NAME.None)
                Port.enterPort();

            // Centers the camera on the ship: 512 and 384 are half of the 1024x768 game window.
            Camera.x = ship.x - 512;
            Camera.y = ship.y - 384;

            Options.getOptions();
            App.applyFullscreen();
            // Records the login time and activity time on the server for this ship's user ID.
            HTTP.query("UPDATE Activity JOIN Users USING (usrID) SET usrLoginTime=NOW(), actTime=NOW() WHERE usrID=" + ship.id);
            WorldMap.getExploration();
            Sound.play();
        }

        /// <summary>
        /// Runs on a background thread every 60 s. If the Server table returns several rows, the
        /// last row wins. With no rows the status stays up and the game continues. Any other status
        /// shows a blocking message box with the server's message and then exits the game.
        /// </summary>
        private void checkServerStatus()
        {
            Server.STATUS status = Server.STATUS.up;
            string message = "";

            Result result = HTTP.query("SELECT srvStatus, srvMessage FROM Server;");
            foreach (Hashtable row in result.rows)
            {
                status = (Server.STATUS)Misc.toInt(row["srvStatus"]);
                message = Misc.toString(row["srvMessage"]);
            }

            if (status != Server.STATUS.up)
            {
                App.MessageBox(new IntPtr(0), message, "Server down", 0);
                App.game.Exit();
            }
        }

        private void activityUpdate()
        {
            // Runs every 15 s and refreshes this user's activity timestamp on the server.
            HTTP.query("UPDATE Activity SET actTime=NOW() WHERE usrID=" + ship.id);
        }

        /// <summary>
        /// Runs every second on one background thread: it sends movement, then fetches all ship
        /// data, then fetches chat messages, each after the previous one returns.
        /// </summary>
        private void autoQueries()
        {
            Ship.submitMovement();
            Ship.getAllShipData();
            ChatLog.getMessages(App.ship.id);
        }

        private static void timedUpdate(UPDATE type, double timeAmount, ThreadStart func)
        {
            // Example: with a 15 s interval and a last launch at 30.2, the job starts again once
            // totalSeconds reaches 45.2. lastUpdate records the launch time, not the finish time,
            // so a job that runs longer than its interval gets a second thread started alongside
            // it.
            if (App.totalSeconds - App.lastUpdate[type] >= timeAmount)
            {
                Thread thread = new Thread(func);
                thread.Start();
                App.lastUpdate[type] = App.totalSeconds;
            }
        }

        /// <summary>
        /// Sets the back buffer to the game window size and applies the fullscreen flag; startGame
        /// calls it after the options are loaded.
        /// </summary>
        public static void applyFullscreen()
        {
            App.graphicsDeviceManager.PreferredBackBufferWidth = App.windowWidth;
            App.graphicsDeviceManager.PreferredBackBufferHeight = App.windowHeight;
            App.graphicsDeviceManager.IsFullScreen = App.fullscreen;
            App.graphicsDeviceManager.ApplyChanges();
        }

        public static void setID(int id)
        {
            staticID = id;
        }

        public static int getID()
        {
            return staticID;
        }

    }
}

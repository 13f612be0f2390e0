/*
 * Runs the login screen. It reads the keyboard every frame to fill a name field and a masked
 * password field, and moves focus with Enter, Tab or clicks. On submit, login runs its checks in a
 * fixed order: banned characters, server status and client version, email validation, the
 * active-user cap, and finally the credentials. A successful login stores the user id and sets
 * submitLogin. The next update then resizes the window, starts the game and switches the app
 * state. All state is static and shared between update, draw and the button callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Diagnostics;
using System.Collections;

namespace MerchantSeas
{
  public class Login
  {
    /// <summary>
    /// Says which field receives typed characters. none means no field takes input.
    /// </summary>
    public enum INPUT { none, name, pass };

    public static Texture2D
      loginTex,
      blackTexture;

    /// <summary>
    /// Set only by login after exactly one matching user row is found. update reads it to start the
    /// game, and draw reads it to blank the screen.
    /// </summary>
    public static bool submitLogin = false;

    public static string userName = "";
    public static string userPass = "";

    public static INPUT inputType = INPUT.name;

    /// <summary>
    /// The current and previous frame's keyboard states. Comparing them turns a held key into a
    /// single press.
    /// </summary>
    public static KeyboardState
      ks,
      last_ks;

    /// <summary>
    /// Indexed by (int)INPUT and sized 3, so the none slot stays 0. With no field focused,
    /// currentLength 0 &lt; 0 is false, and no characters are added.
    /// </summary>
    public static int[] maxLength;

    public static Keys[] keymap;

    public static List<Element> buttonList = new List<Element>();

    public static void loadContent()
    {
      loginTex = Misc.loadTex("Images/login/login");

      // A 1x1 opaque black texture. draw uses it with a window-sized source rectangle as the
      // backdrop.
      blackTexture = new Texture2D(App.game.graphics.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
      blackTexture.SetData(new[] { new Color(0f, 0f, 0f, 1f) });

      maxLength = new int[3];
      maxLength[(int)INPUT.name] = 10;
      maxLength[(int)INPUT.pass] = 15;

      // Invisible click areas over the two fields set the focus. The third element is the Login
      // button.
      Element.addToList(0, 0, 125, 86, Element.TYPE.trans165, 0.5f, focusName, buttonList);
      Element.addToList(0, 0, 125, 133, Element.TYPE.trans165, 0.5f, focusPass, buttonList);

      Element.addToList(0, 0, 120, 189, Element.TYPE.btn80, 1f, login, buttonList);
    }

    public static void update()
    {
      // Checking the state makes the startup run once. Once the state becomes running, this branch
      // is skipped even though submitLogin stays true.
      if (submitLogin && App.state == App.STATE.login)
      {
        // Applies the configured window size and fullscreen setting before the game starts.
        adjustScreenSize();

        App.game.startGame();

        App.state = App.STATE.running;
      }

      processInput();
    }

    public static void draw()
    {
      // After a successful submit, only a black screen is drawn until update hands control to the
      // game.
      if (submitLogin)
      {
        App.game.graphics.GraphicsDevice.Clear(Color.Black);
        App.spriteBatch.Draw(blackTexture, new Vector2(0, 0), new Rectangle(0, 0, App.windowWidth, App.windowHeight), Color.White);
      }
      else
      {
        App.spriteBatch.Draw(blackTexture, new Vector2(0, 0), new Rectangle(0, 0, App.windowWidth, App.windowHeight), Color.White);
        App.spriteBatch.Draw(loginTex, new Vector2(0, 0), Color.White);
        foreach (Element button in buttonList)
        {
          button.draw();
        }
        drawText();
      }
    }

    private static void drawText()
    {
      Misc.shadow(App.uiFont16, "User:", new Vector2(64, 106), Color.White, true);
      Misc.shadow(App.uiFont16, "Pass:", new Vector2(64, 153), Color.White, true);

      Misc.shadow(App.uiFont14, userName, new Vector2(135, 92), Color.Yellow, false);
      // Shows one asterisk per password character, never the characters themselves.
      string hidden = new string('*', userPass.Length);
      Misc.shadow(App.uiFont14, hidden, new Vector2(135, 145), Color.Yellow, false);

      Misc.shadow(App.uiFont12, "Login", new Vector2(160, 204), Color.Yellow, true);

      // Add version info
      Misc.shadow(App.uiFont8, "Version " + (App.version / 10000f), new Vector2(272, 226), Color.Yellow, true);

      drawPrompt();
    }

    private static void drawPrompt()
    {
      if (inputType != INPUT.none)
      {
        // Render typing prompt if necessary
        if (App.totalSeconds % 1 >= 0.5)
        {
          Vector2 cursor = new Vector2(0, 0);

          if (inputType == INPUT.name)
          {
            // The cursor sits right after the measured width of the typed name.
            cursor = new Vector2(135, 92) + new Vector2(App.uiFont14.MeasureString(userName).X, 0);
          }
          else if (inputType == INPUT.pass)
          {
            cursor = new Vector2(135, 142) + new Vector2(App.uiFont14.MeasureString(userPass).X, 0);
          }

          Misc.shadow(App.uiFont14, "_", cursor, Color.Yellow, false);
        }
      }
    }

    private static void processInput()
    {
      // currentLength is read before Backspace is handled. If a backspace and a new key arrive in
      // the same frame, the limit check uses the old length.
      ks = Keyboard.GetState();
      int currentLength = 0;
      if (inputType == INPUT.name)
      {
        currentLength = userName.Length;
      }
      else if (inputType == INPUT.pass)
      {
        currentLength = userPass.Length;
      }

      // Delete
      if (ks.IsKeyDown(Keys.Back) && last_ks.IsKeyUp(Keys.Back) && currentLength > 0)
      {
        if (inputType == INPUT.name)
        {
          userName = userName.Substring(0, userName.Length - 1);
        }
        else if (inputType == INPUT.pass)
        {
          userPass = userPass.Substring(0, userPass.Length - 1);
        }
      }

      // Stops accepting characters at the limit. For example, a 10-character name ignores further
      // keys until one is deleted.
      if (currentLength < maxLength[(int)inputType])
      {
        keymap = ks.GetPressedKeys();

        // Check each pressed key
        foreach (Keys key in keymap)
        {
          // Compare each key with our chart of keys
          for (int i = 0; i < ChatInput.KeyConvert.GetLength(0); i++)
          {
            // Only keys that went down this frame are typed, so holding a key does not repeat it.
            if (key.ToString() == ChatInput.KeyConvert[i][0] && last_ks.IsKeyUp(key))
            {
              int column = 1;
              //if the array from the keyconvert array at index i is a length of 3
              //then it has a shift character
              //either shift button works for shift
              if ((keymap.Contains(Keys.LeftShift) || keymap.Contains(Keys.RightShift)) && ChatInput.KeyConvert[i].Length == 3)
              {
                column = 2;
              }

              if (inputType == INPUT.name)
              {
                userName += ChatInput.KeyConvert[i][column];
              }
              if (inputType == INPUT.pass)
              {
                userPass += ChatInput.KeyConvert[i][column];
              }

              // Stops after the first matching row, so one key press adds at most one character.
              break;
            }
          }
        }
      }

      // Enter
      if (ks.IsKeyDown(Keys.Enter) && last_ks.IsKeyUp(Keys.Enter))
      {
        // Enter moves from a non-empty name to the password field. On a non-empty password it
        // submits. In every other case it clears the focus.
        if (inputType == INPUT.name && userName.Length >= 1)
        {
          inputType = INPUT.pass;
        }
        else if (inputType == INPUT.pass && userPass.Length >= 1)
        {
          login();
        }
        else
        {
          inputType = INPUT.none;
        }
      }

      // Tab
      if (ks.IsKeyDown(Keys.Tab) && last_ks.IsKeyUp(Keys.Tab))
      {
        // Tab goes from name to password. From password or none it returns to name.
        if (inputType == INPUT.name)
        {
          inputType = INPUT.pass;
        }
        else
        {
          inputType = INPUT.name;
        }
      }

      // Saved so the next frame can tell new presses from held keys.
      last_ks = ks;
    }

    private static void focusName()
    {
      inputType = INPUT.name;
    }

    private static void focusPass()
    {
      inputType = INPUT.pass;
    }

    private static void login()
    {
      // Focus is cleared first, so typing stays off even when a check below fails.
      inputType = INPUT.none;

      // Input containing a single quote, double quote or backslash is dropped with no message.
      if (userName.Contains("'") || userName.Contains("\"") || userPass.Contains("'") || userPass.Contains("\"") || userName.Contains("\\") || userPass.Contains("\\"))
      {
        return;
      }

      // Each check shows its own message box and returns false. The first failure ends the
      // attempt, and later checks do not run.
      if (!checkServerStatusAndVersion())
      {
        return;
      }

      if (!checkValidation())
      {
        return;
      }

      if (!checkActiveUserCount())
      {
        return;
      }

      // Sends the name and password as the values for @text1 and @text2.
      Result r = HTTP.safeQuery("SELECT usrID FROM Users WHERE usrName=@text1 AND usrPass=@text2;", userName, userPass);

      foreach (Hashtable h in r.rows)
      {
        // The id is set only when exactly one row matches. Zero or several rows leave submitLogin
        // false, which leads to the incorrect-login message.
        if (r.rows.Count == 1)
        {
          App.setID(Misc.toInt(h["usrID"]));
          submitLogin = true;
        }
      }

      if (!submitLogin)
      {
        App.MessageBox(new IntPtr(0), "Incorrect user/pass", "Login Incorrect", 0);
      }
    }

    private static void adjustScreenSize()
    {
      App.game.graphics.PreferredBackBufferWidth = App.windowWidth;
      App.game.graphics.PreferredBackBufferHeight = App.windowHeight;

      App.game.graphics.IsFullScreen = App.fullscreen;

      App.game.graphics.ApplyChanges();
    }

    private static bool checkServerStatusAndVersion()
    {
      Server.STATUS status = Server.STATUS.up;
      int version = 0;
      string message = "";
      Result result = HTTP.query("SELECT srvStatus, srvVersion, srvMessage FROM Server;");
      // If there are several rows, the last one wins. With no rows, the defaults (status up,
      // version 0) let the login continue.
      foreach (Hashtable h in result.rows)
      {
        status = (Server.STATUS)Misc.toInt(h["srvStatus"]);
        version = Misc.toInt(h["srvVersion"]);
        message = Misc.toString(h["srvMessage"]);
      }
      if (status != Server.STATUS.up)
      {
        // Simply show the server's message
        App.MessageBox(new IntPtr(0), message, "Server down", 0);
        return false;
      }
      else if (version > App.version)
      {
        App.MessageBox(new IntPtr(0), "You are running an outdated version of the client. Please check www.harbor-game.example for information about the new version.", "New version available", 0);
        return false;
      }
      return true;
    }

    private static bool checkValidation()
    {
      Result valQ = HTTP.safeQuery("SELECT emlValidated FROM Emails JOIN Users USING (usrID) WHERE usrName=@text1 LIMIT 1;", userName);
      // An unknown user, or a user without an email row, returns no rows and passes. The
      // credential query then rejects an unknown name.
      foreach (Hashtable val in valQ.rows)
      {
        if (Misc.toInt(val["emlValidated"]) != 1)
        {
          App.MessageBox(new IntPtr(0), "The account must be validated before you can log in.", "Account not validated", 0);
          return false;
        }
      }
      return true;
    }

    private static bool checkActiveUserCount()
    {
      int userCount = 0;
      int maxUsers = 0;
      string maxBlurb = "";

      // Counts Activity rows stamped within the last minute.
      Result r = HTTP.query("SELECT COUNT(*) as userCount FROM Activity WHERE DATE_SUB(NOW(), INTERVAL 1 MINUTE) < actTime;");
      foreach (Hashtable h in r.rows)
      {
        userCount = Misc.toInt(h["userCount"]);
      }
      r = HTTP.query("SELECT svmMax, svmMessage FROM ServerMax;");
      foreach (Hashtable h in r.rows)
      {
        maxUsers = Misc.toInt(h["svmMax"]);
        maxBlurb = Misc.toString(h["svmMessage"]);
      }

      // Reaching the cap already blocks. With no ServerMax row, maxUsers stays 0, and any count
      // blocks the login.
      if (userCount >= maxUsers)
      {
        App.MessageBox(new IntPtr(0), maxBlurb, "Server full", 0);
        return false;
      }
      return true;
    }
  }
}

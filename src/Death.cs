/*
 * Shows the death notice when the player's ship is flagged dead, and revives the player through
 * its OK button. The revive updates the server records: it moves the ship next to its nation's
 * capital, clears the dead flag and adds a log entry. loadContent must run before draw, so that
 * the texture and the button exist.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Timers;

namespace MerchantSeas
{
  public class Death
  {
    /// <summary>
    /// Top-left corner of the notice panel. The texture and both text blocks are positioned
    /// relative to it.
    /// </summary>
    public static int x = 400, y = 250;

    public static Texture2D tex;

    public static List<Element> buttonList = new List<Element>();

    public static void loadContent()
    {
      tex = Misc.loadTex("Images/UI/message");

      // Registers the OK button, with resurrect as its callback.
      Element.addToList(x, y, 80, 140, Element.TYPE.btn64, 3f, resurrect, buttonList);
    }

    public static void update()
    {
    }

    public static void draw()
    {
      // Nothing is drawn while the ship is alive, so the panel and its button appear only after
      // the server marks the crew dead.
      if (App.ship.dead)
      {
        Misc.draw(tex, x, y);
        foreach (Element e in buttonList)
        {
          e.draw();
        }
        drawText();
      }
    }

    public static void drawText()
    {
      Misc.shadow(App.uiFont12, "Your crew has died from\nlack of food and water.\n\nAs you collapse, the world\nbegins to fade to black...\n", new Vector2(x + 16, y + 82), Color.White, false, true);
      Misc.shadow(App.uiFont12, "OK", new Vector2(x + 112, y + 156), Color.Yellow, true, true);
    }

    /// <summary>
    /// Every step is a server update keyed by the ship's id. This method changes no local ship
    /// fields itself.
    /// </summary>
    public static void resurrect()
    {
      Ship myship = App.ship;

      Port.NAME capital = Nation.capitals[myship.nation];
      Vector2 capVec = Port.locVecs[capital];

      // Puts the ship one tile right of and one tile below the capital's location, facing right,
      // with its port set to that capital.
      HTTP.query("UPDATE Locations SET " +
        "locID_x=" + (capVec.X + 1) + ", " +
        "locID_y=" + (capVec.Y + 1) + ", " +
        "locFacing=" + (int)Ship.FACING.right + ", " +
        "locAtPort=" + (int)capital +
        " WHERE usrID=" + myship.id
      );

      // Clears the dead flag. Without this, draw keeps showing the notice.
      HTTP.query("UPDATE Users SET usrDead=0 WHERE usrID=" + myship.id);

      HTTP.query(
        "INSERT INTO Log" +
        " (usrID, logActionType, logText)" +
        " VALUES(" + myship.id + ", " + (int)Log.ACTION.death + ", 'When you come to, you find yourself back at home.')"
      );
    }
  }
}

/*
 * Runs the shipyard store screen, which lists up to three unsold ships at the player's current
 * port. getShips loads them from the server into a static list, and draw shows them in fixed
 * slots. Three buy buttons map to those slots. buy checks gold and level, re-reads the ship's sold
 * flag, marks it bought, rewrites the player's Ships row, trims local cargo and reloads the list.
 * loadContent must run before draw, because draw indexes its textures by ship type.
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

namespace MerchantSeas
{
  public class Shipyard : Store
  {
    /// <summary>
    /// Holds one small image per Ship.TYPE value, loaded in loadContent. draw looks textures up by
    /// type, so every enum value needs an image.
    /// </summary>
    public static Dictionary<Ship.TYPE, Texture2D> smallTextures = new Dictionary<Ship.TYPE, Texture2D>();
    /// <summary>
    /// Static and shared by every Shipyard instance. The list order defines slots 1 to 3, and its
    /// size is capped by LIMIT 3 in getShips.
    /// </summary>
    public static List<ShipForSale> shipList = new List<ShipForSale>();

    public static Texture2D emptyShipSlot;

    public Shipyard(int portID)
      : base(211, 100, 450)
    {
      // getShips clears the list again and reads ships for App.ship.port.
      shipList.Clear();
      getShips();
      this.message = wrap("Welcome to the shipyard.  Let me show you the ships I currently have available.  Remember that a larger crew will consume more supplies during your voyages.");
    }

    public override void loadContent()
    {
      this.tex = Misc.loadTex("Images/stores/shipyard");
      emptyShipSlot = Misc.loadTex("Images/UI/empty_ship_slot");

      foreach (Ship.TYPE t in Enum.GetValues(typeof(Ship.TYPE)))
      {
        smallTextures[t] = Misc.loadTex("Images/ships/small/" + t + "_small");
      }

      Element.addToList(this.x, this.y, 528, 203, Element.TYPE.btn56, 1, buy1, buttonList);
      Element.addToList(this.x, this.y, 528, 267, Element.TYPE.btn56, 1, buy2, buttonList);
      Element.addToList(this.x, this.y, 528, 331, Element.TYPE.btn56, 1, buy3, buttonList);
      Element.addToList(this.x, this.y, 567, 5, Element.TYPE.btnX, 1, Port.leaveStore, buttonList);

      // A blank 32x32 texture serves as the hover area over each column heading. Each heading
      // shows its text on hover.
      Texture2D tex = new Texture2D(App.graphicsDeviceManager.GraphicsDevice, 32, 32);
      hoverImages.Add(new HoverImage(tex, new Vector2(this.x + 196, this.y + 162), "Level required to use this ship"));
      hoverImages.Add(new HoverImage(tex, new Vector2(this.x + 260, this.y + 162), "Cargo holds available"));
      hoverImages.Add(new HoverImage(tex, new Vector2(this.x + 316, this.y + 162), "Supply holds available"));
      hoverImages.Add(new HoverImage(tex, new Vector2(this.x + 360, this.y + 162), "Crew required to sail this ship"));
      // Prices appear in two columns: gold bars (cost / 10000) and leftover coins.
      hoverImages.Add(new HoverImage(tex, new Vector2(this.x + 421, this.y + 162), "Price (1 gold bar = 10,000 coins)"));
      hoverImages.Add(new HoverImage(tex, new Vector2(this.x + 469, this.y + 162), "Price"));
    }

    public override void update()
    {
    }
    public override void draw()
    {
      // Draws only while this shipyard is the open store.
      if (Port.currentStore is Shipyard)
      {
        Ship myship = App.ship;
        Misc.draw(tex, this.x, this.y);
        Texture2D pic = Port.getPortrait(myship.port, NPC.TYPE.shipyard);
        Misc.draw(pic, this.x, this.y, 8, 8);

        foreach (Element button in buttonList)
        {
          button.draw();
        }

        // Slots are 1-based and 64 pixels apart. The first ship is drawn at y offset 188, and any
        // slot past the list's end gets the empty-slot image.
        int count = 1;
        foreach (ShipForSale s in shipList)
        {
          Misc.draw(smallTextures[s.type], this.x, this.y, 23, 124 + count * 64);
          ++count;
        }

        while (count <= 3)
        {
          Misc.draw(emptyShipSlot, this.x, this.y, 16, 121 + count * 64);
          ++count;
        }

        drawText();

        foreach (HoverImage h in hoverImages)
        {
          h.draw();
        }
      }
    }

    public void drawText()
    {
      Misc.shadow(App.uiFont14, "Shipyard", new Vector2(this.x + 344, this.y + 22), Color.Yellow, true, true);
      Misc.shadow(App.uiFont14, message, new Vector2(this.x + 133, this.y + 46), Color.White, false, false);

      for (int i = 1; i <= 3; ++i)
      {
        // A slot's Buy label is grey when it has no ship.
        Color buyColor = slotEmpty(i) ? Color.Gray : Color.Yellow;
        Misc.shadow(App.uiFont12, "Buy", new Vector2(this.x + 556, this.y + 152 + 64 * i), buyColor, true, true);
      }

      int count = 1;
      foreach (ShipForSale s in shipList)
      {
        string type = s.type.ToString();
        // Shortens the two long type names to fit their column.
        if (type == "ManilaGalleon") type = "Manila G.";
        if (type == "SpanishGalleon") type = "Spanish G.";

        Misc.shadow(App.uiFont12, type, new Vector2(this.x + 141, this.y + 152 + count * 64), Color.White, true, true);
        Misc.shadow(App.uiFont12, s.level.ToString(), new Vector2(this.x + 213, this.y + 152 + count * 64), Color.Red, true, true);
        Misc.shadow(App.uiFont12, s.cargo.ToString(), new Vector2(this.x + 277, this.y + 152 + count * 64), Color.White, true, true);
        Misc.shadow(App.uiFont12, s.supplies.ToString(), new Vector2(this.x + 333, this.y + 152 + count * 64), Color.White, true, true);
        Misc.shadow(App.uiFont12, s.crew.ToString(), new Vector2(this.x + 381, this.y + 152 + count * 64), Color.White, true, true);

        // Splits the cost into bars and coins. For example, 123456 becomes 12 gold and 3456 coins.
        int gold = s.cost / 10000;
        int coins = s.cost % 10000;

        Misc.shadow(App.uiFont12, gold.ToString(), new Vector2(this.x + 437, this.y + 152 + count * 64), Color.Yellow, true, true);
        Misc.shadow(App.uiFont12, coins.ToString(), new Vector2(this.x + 484, this.y + 152 + count * 64), Color.Yellow, true, true);
        ++count;
      }
    }

    /// <summary>
    /// buy1, buy2 and buy3 map a slot to its list index and do nothing when that slot is empty.
    /// </summary>
    public void buy1()
    {
      ShipForSale[] ships = shipList.ToArray();

      if (ships.Length >= 1)
      {
        buy(ships[0].id);
      }
    }

    public void buy2()
    {
      ShipForSale[] ships = shipList.ToArray();

      if (ships.Length >= 2)
      {
        buy(ships[1].id);
      }
    }

    public void buy3()
    {
      ShipForSale[] ships = shipList.ToArray();

      if (ships.Length >= 3)
      {
        buy(ships[2].id);
      }
    }

    public void buy(int shipID)
    {
      Ship myship = App.ship;

      ShipForSale s = getShipForSale(shipID);

      // Ignores an id of 0 or any id not in the current list.
      if (shipID == 0 || s == null)
      {
        return;
      }

      // Returns silently when the player lacks the gold or the level.
      if (myship.gold < s.cost || myship.getLevel() < s.level)
      {
        return;
      }

      // Re-reads the sold flag from the server, since the local list may be out of date.
      bool bought = getShipBought(s.id);

      if (bought)
      {
        return;
      }

      // Set s4s table so no one else can buy this particular ship.
      HTTP.query("UPDATE ShipsForSale SET s4sBought=1 WHERE s4sID=" + s.id);

      // Update the users ship
      HTTP.query("UPDATE Ships SET " +
        "shpGold=shpGold-" + s.cost + ", " +
        "shpCargoHolds=" + s.cargo + ", " +
        "shpCrew=" + s.crew + ", " +
        "shpSupplyHolds=" + s.supplies + ", " +
        "shpType=" + (int)s.type + " " +
        "WHERE usrID=" + myship.id + ";"
      );

      // Passes the new ship's supply and cargo hold counts to the local ship.
      myship.truncateCargo(s.supplies, s.cargo);

      // Get a new list of ships for sale
      getShips();

      // Replaces the greeting only after a completed purchase. Failed attempts leave the message
      // unchanged.
      message = wrap("A fine choice, friend!  You won't regret it.");
    }

    public static void getShips()
    {
      shipList.Clear();
      Ship myship = App.ship;

      Result shipsForSale = HTTP.query(
        "SELECT s4sType, s4sCargo, s4sCrew, s4sSupplies, s4sCost, s4sLevel, s4sID" +
        " FROM ShipsForSale" +
        " WHERE s4sBought=0" +
        " AND prtID=" + (int)myship.port +
        " LIMIT 3;"
      );

      // Turns each row into a ShipForSale, casting s4sType to Ship.TYPE.
      foreach (Hashtable h in shipsForSale.rows)
      {
        Ship.TYPE type = (Ship.TYPE)Misc.toInt(h["s4sType"]);
        int cargo = Misc.toInt(h["s4sCargo"]);
        int crew = Misc.toInt(h["s4sCrew"]);
        int supplies = Misc.toInt(h["s4sSupplies"]);
        int cost = Misc.toInt(h["s4sCost"]);
        int level = Misc.toInt(h["s4sLevel"]);
        int id = Misc.toInt(h["s4sID"]);

        shipList.Add(new ShipForSale(type, cargo, crew, supplies, cost, level, id));
      }
    }

    public bool getShipBought(int id)
    {
      Result bought = HTTP.query("SELECT s4sBought FROM ShipsForSale WHERE s4sID=" + id);
      int isBought = 0;
      foreach (Hashtable h in bought.rows)
      {
        // With no matching row, isBought stays 0 and the ship counts as not bought.
        isBought = Misc.toInt(h["s4sBought"]);
      }
      return isBought == 1;
    }

    public ShipForSale getShipForSale(int id)
    {
      foreach (ShipForSale s in shipList)
      {
        if (s.id == id)
        {
          return s;
        }
      }

      // A null return makes buy ignore the request.
      return null;
    }

    public bool slotEmpty(int slot)
    {
      ShipForSale[] ships = shipList.ToArray();

      // Slots are 1-based. With two ships listed, slot 3 is empty, because 2 >= 3 is false.
      if (ships.Length >= slot)
      {
        return false;
      }

      return true;
    }
  }

  /// <summary>
  /// One row of ShipsForSale. Its id is the s4sID that buy uses to mark the row bought.
  /// </summary>
  public class ShipForSale
  {
    public Ship.TYPE type;
    public int cargo, crew, supplies, cost, level, id;

    public ShipForSale(Ship.TYPE type, int cargo, int crew, int supplies, int cost, int level, int id)
    {
      this.type = type;
      this.cargo = cargo;
      this.crew = crew;
      this.supplies = supplies;
      this.cost = cost;
      this.level = level;
      this.id = id;
    }
  }
}

/*
 * Represents the tavern waitress: the id picks the portrait and the name, and balance mirrors the
 * Balance row for this user and port, reloaded after each change.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace MerchantSeas
{
    public class Waitress
    {
        public enum NAME { none, Alexandra, Melanie, Helen, Theresa, Lucia, Carlotta, Elaine, Lillian };
        public Texture2D tex;
        public int id;
        public string name;
        public int balance;

        public Waitress(int id)
        {
            this.id = id;
            tex = Misc.loadTex("Images/portraits/npcs/pub/" + id);
            name = ((NAME)id).ToString();
            setBalance();
        }

        /// <summary>
        /// Reads the balance for the current port. With no matching row the balance keeps its
        /// previous value, which is 0 on a new Waitress.
        /// </summary>
        public void setBalance()
        {
            Result result = HTTP.query("SELECT balAmount FROM Balance WHERE usrID=" + App.ship.id + " AND prtID=" + (int)App.ship.port);
            foreach (Hashtable row in result.rows)
            {
                balance = Convert.ToInt32(row["balAmount"]);
            }
        }

        /// <summary>
        /// Subtracts the amount on the server for the nearby port, then re-reads so balance matches
        /// the stored value.
        /// </summary>
        public void decreaseBalance(int amount)
        {
            int port = (int)App.ship.getNearbyPort();
            HTTP.query("UPDATE Balance SET balAmount=balAmount-"+amount+" WHERE usrID=" + App.ship.id + " AND prtID=" + port);
            setBalance();
        }
    }
}

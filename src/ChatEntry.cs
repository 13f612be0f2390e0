/*
 * Holds one line of the chat and activity log: a chat message, a trade, or a notice. ChatLog
 * builds these from database rows, and its drawing code uses actionType to choose which fields to
 * show.
 */
using Microsoft.Xna.Framework;

namespace MerchantSeas
{
    public class ChatEntry
    {
        public string text;
        public string userName;
        /// <summary>
        /// Selects the layout in ChatLog.drawText; the amount, goodType, price and experience
        /// fields are read there only for buy and sell entries, while chat reads userName and text.
        /// </summary>
        public ChatLog.ACTIONTYPE actionType;
        public int amount;
        public Goods.TYPE goodType;
        public int price;
        public int experience;
        public Nation.NAME nation;
        public Color color;

        public ChatEntry( string text, string userName, ChatLog.ACTIONTYPE actionType, int amount, Goods.TYPE goodType, int price, int experience, Nation.NAME nation, Color color)
        {
            this.text = text;
            this.userName = userName;
            this.actionType = actionType;
            this.amount = amount;
            this.goodType = goodType;
            this.price = price;
            this.experience = experience;
            this.nation = nation;
            this.color = color;
        }

        //Default
        public ChatEntry()
        {
            text = "";
            userName = "";
            actionType = ChatLog.ACTIONTYPE.none;
            amount = 0;
            goodType = Goods.TYPE.None;
            price = 0;
            experience = 0;
            nation = Nation.NAME.Neutral;
            color = Color.White;
        }
    }
}

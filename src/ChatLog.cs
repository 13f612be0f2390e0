/*
 * Keeps the chat and activity log, with its scroll arrows and the player's typing line.
 * getMessages refills entryList from the Log table, newest first, and submitChat writes a new chat
 * row. drawText turns each entry into one or more text lines and shows a four-line window of them,
 * chosen by logOffset. loadContent must run before drawing, because drawText reads entryList keys
 * 0 to logSize-1 and a missing key throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace MerchantSeas
{
    public class ChatLog
    {
        /// <summary>
        /// These numbers are stored in the logActionType column and cast back from it, so they must
        /// stay fixed; any value drawText does not handle draws as a blank line.
        /// </summary>
        public enum ACTIONTYPE
        {
            none = -1,
            buy,
            sell,
            chat = 3,
            beg,
            reborn,
            invest,
        }

        public static List<Element> buttonList = new List<Element>();
        /// <summary>
        /// Keyed 0 to logSize+logMsgCount-1, which is 34 entries with the defaults; key 0 is the
        /// newest entry and is drawn lowest.
        /// </summary>
        public static Dictionary<int, ChatEntry> entryList = new Dictionary<int, ChatEntry>();

        /// <summary>
        /// Counts wrapped lines, not entries, that are hidden below the visible window; 0 shows the
        /// newest lines.
        /// </summary>
        public static int logOffset = 0;
        public static int logSize = 30;
        public static int logMsgCount = 4;

        public static void loadContent()
        {
            for(int i = 0; i < logSize + logMsgCount; i++)
            {
                entryList[i] = new ChatEntry();
            }
            Element.addToList(0, 0, 671, 661, Element.TYPE.arrowUp, .25f, scrollUp, buttonList);
            Element.addToList(0, 0, 671, 738, Element.TYPE.arrowDown, .25f, scrollDown, buttonList);
        }

        public static void draw()
        {
            foreach (Element e in buttonList)
                e.draw();

            // While the log is scrolled back, the down arrow flashes: Sin(5t) is positive for half
            // of every 2π/5 ≈ 1.26 seconds.
            if (logOffset != 0)
            {
                if (Math.Sin(5*App.totalSeconds) > 0)
                    Misc.drawTex(Tex.downArrowFlash, new Vector2(672, 739), Color.White, false, false);
            }

            drawText();
        }

        public static void drawText()
        {
            int i = 0, line = 0, y = 0;
            for(int j = 0; j < logSize; j++)
            { 
                ChatEntry log = entryList[j];
                List<string> drawList = new  List<String>();
                
                //Chat messages need to be parsed
                if( log.actionType == ACTIONTYPE.chat)
                {
                    // Chat is word-wrapped, so one entry can yield several lines.
                    List<string> parse = parseText(log.userName + ": " +  log.text);
                    foreach(String s in parse)
                        drawList.Add(s);

                    log.color = Nation.getColor(log.nation);
                }
                else if(log.actionType == ACTIONTYPE.beg | log.actionType == ACTIONTYPE.reborn | log.actionType == ACTIONTYPE.invest)
                {
                    drawList.Add(log.text);
                    log.color = Color.Yellow;
                }
                else if(log.actionType == ACTIONTYPE.buy | log.actionType == ACTIONTYPE.sell)
                {
                    string verb = "";
                    verb = log.actionType == ACTIONTYPE.buy ? "bought" : verb;
                    verb = log.actionType == ACTIONTYPE.sell ? "sold" : verb;
                    drawList.Add("[" + log.experience + " XP] You " + verb + " " + log.amount + " " + log.goodType + " for " + log.price + " gold!");
                    log.color = new Color(0, 192, 0);
                }
                else
                {
                    // Empty or unknown entries still take one blank line, so they use up a slot in
                    // the window.
                    drawList.Add("");
                }

                // Lines are drawn bottom-up, so a wrapped message's last line must come first for
                // it to read top-down.
                drawList.Reverse();     //Reverse list because drawing upward

                foreach( String s in drawList )
                {
                    //Left aligned, increment down
                    if(i >= logOffset && i < logOffset + logMsgCount)
                    {
                        // i counts every line across all entries, and only lines logOffset to
                        // logOffset+3 are drawn, at y 714, 698, 682 and 666. With logOffset 2, the
                        // first two lines are skipped and the third lands at 714.
                        y = 714 - line*16;

                        Misc.shadow(App.uiFont10, s, new Vector2(282, y), log.color, false);

                        line++;
                    }

                    i++;
                }
            }

            // Draw entered text
            if(App.getString)
            {
                Color color = Nation.getColor(App.ship.nation);
                string text = Misc.drawInputString(App.uiFont10, ChatInput.inputString, new Vector2(282, 740), color, false, .65f);
                Misc.drawPrompt(App.uiFont10, new Vector2(282, 740), color, .65f, text);
            }
        }

        public static void submitChat(object textObject)
        {
            string text = textObject.ToString();
            // Empty input sends nothing. The text goes to HTTP.safeQuery as a separate argument
            // matching @text1 instead of being joined into the SQL.
            if (text.Length > 0)
            {
                string s = "INSERT INTO Log (usrID, logActionType, logText) VALUES(" + App.ship.id + ", " + (int)ACTIONTYPE.chat + ", @text1)";
                HTTP.safeQuery(s, text);
            }
        }

        public static void getMessages(int userID)
        {
            //Get messages from everyone that happened since last logging in
            Result r = HTTP.query("SELECT logActionType, logText, logCargoType, logAmount, logPrice, logExperience, logTime, usrName, UNIX_TIMESTAMP(logTime), usrNation " +
                "FROM Log " + 
                "JOIN Users USING (usrID) " + 
                "WHERE (usrID=" + userID + " OR logActionType=" + (int)ACTIONTYPE.chat +") " + 
                "AND logTime > (SELECT usrLoginTime FROM Users WHERE usrID=" + userID + ") ORDER BY logTime DESC LIMIT " + logSize + ";");

            //Reset the log structure
            for (int i = 0; i < logSize + logMsgCount; i++)
            {
                // Clearing every key first keeps older entries from staying on screen when fewer
                // than logSize rows come back.
                entryList[i] = new ChatEntry();
            }

            int j = 0;
            // Rows arrive newest first, at most logSize of them, so entry 0 is the newest.
            // Color.White is replaced in drawText according to the action type.
            foreach (System.Collections.Hashtable row in r.rows)
            {
                entryList[j] = new ChatEntry(
                    Misc.toString(row["logText"]),
                    Misc.toString(row["usrName"]),
                    (ACTIONTYPE)Misc.toInt(row["logActionType"]), 
                    Misc.toInt(row["logAmount"]),
                    (Goods.TYPE)Misc.toInt(row["logCargoType"]),
                    Misc.toInt(row["logPrice"]),
                    Misc.toInt(row["logExperience"]),
                    (Nation.NAME)Misc.toInt(row["usrNation"]),
                    Color.White
                );
                j++;
            }
        }

        public static void scrollUp()
        {
            if( logOffset < logSize )
                logOffset++;
        }

        public static void scrollDown()
        {
            if (logOffset > 0)
                logOffset--;
        }

        public static List<string> parseText(string text)
        {
            const string whitespace = " "; 

            string line = "";
            string[] words = text.Split(whitespace.ToCharArray()); 
            List<string> wrappedlines = new List<string>(); 

            foreach (string str in words) 
            {
                // Greedy wrap: a word that would push the line past ChatInput.lineLength starts a
                // new line. Lines keep a trailing space, a word wider than the limit is never
                // split, and if the first word is too wide an empty line is added before it.
                if (App.uiFont10.MeasureString(line + str).Length() > ChatInput.lineLength)
                {
                    wrappedlines.Add(line); 
                    line = ""; 
                } 
                line = line + str + ' '; 
            } 

            if (line != "") 
                wrappedlines.Add(line); 

            return wrappedlines; 
        }
    }
}

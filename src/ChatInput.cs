/*
 * Builds a chat line from raw keyboard state, one frame at a time. Each call to processInput
 * compares the current keyboard state with the one saved at the end of the previous call, so only
 * keys that have just gone down act. Those keys are turned into text through the KeyConvert table,
 * and Backspace removes text. Enter sends the line to ChatLog on a background thread, clears it
 * and sets App.getString to false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Linq;

namespace MerchantSeas
{
    public class ChatInput
    {
        //             key ; small ; large/alt
        public static string[][] KeyConvert = new string[][] { 
            new string[]{"D1", "1", "!"}, new string[]{"D2", "2", "@"}, new string[]{"D3", "3", "#"}, new string[]{"D4", "4", "$"}, new string[]{"D5", "5", "%"},
            new string[]{"D6", "6", "^"}, new string[]{"D7", "7", "&"}, new string[]{"D8", "8", "*"}, new string[]{"D9", "9", "("}, new string[]{"D0", "0", ")"},
            new string[]{"NumPad1", "1"}, new string[] {"NumPad2", "2"}, new string[] {"NumPad3", "3"}, new string[] {"NumPad4", "4"}, new string[] {"NumPad5", "5"},
            new string[] {"NumPad6", "6"}, new string[] {"NumPad7", "7"}, new string[] {"NumPad8", "8"}, new string[] {"NumPad9", "9"}, new string[] {"NumPad0", "0"},
            new string[] {"Space", " "}, new string[]{"A", "a", "A"}, new string[]{"B", "b", "B"}, new string[]{"C", "c", "C"}, new string[]{"D", "d", "D"},
            new string[]{"E", "e", "E"}, new string[]{"F", "f", "F"}, new string[]{"G", "g", "G"}, new string[]{"H", "h", "H"}, new string[]{"I", "i", "I"},
            new string[]{"J", "j", "J"}, new string[]{"K", "k", "K"}, new string[]{"L", "l", "L"}, new string[]{"M", "m", "M"}, new string[]{"N", "n", "N"},
            new string[]{"O", "o", "O"}, new string[]{"P", "p", "P"}, new string[]{"Q", "q", "Q"}, new string[]{"R", "r", "R"}, new string[]{"S", "s", "S"},
            new string[]{"T", "t", "T"}, new string[]{"U", "u", "U"}, new string[]{"V", "v", "V"}, new string[]{"W", "w", "W"}, new string[]{"X", "x", "X"},
            new string[]{"Y", "y", "Y"}, new string[]{"Z", "z", "Z"}, new string[] {"Subtract", "-", "_"}, new string[]{"OemSemicolon", ";", ":"}, new string[]{"OemQuotes", "\'", "\""}, 
            new string[]{"OemQuestion", "/", "?"}, new string[] {"OemPlus", "=", "+"}, new string[]{"OemPipe", "\\", "|"}, new string[]{"OemPeriod", ".", ">"}, 
            new string[]{"OemOpenBrackets", "[", "{"}, new string[] {"OemMinus", "-", "_"}, new string[]{"OemComma", ",", "<"}, new string[]{"OemCloseBrackets", "]", "}"},
            new string[]{"OemBackslash", "\\", "|"}
        };

        public static string inputString = "";
        public static int lineLength = 375;
        static int maxLength = 900; //maximum pixel width of the displayed input line before typing stops
        public static KeyboardState ks;
        public static KeyboardState last_ks;
        /// <summary>
        /// The keys pressed in this frame, filled from ks before the key lookup.
        /// </summary>
        static Keys[] keymap;

        public static void processInput() {
            ks = Keyboard.GetState();
            // Backspace only acts on the frame it goes down, so holding it removes exactly one
            // character.
            if (ks.IsKeyDown(Keys.Back) && last_ks.IsKeyUp(Keys.Back)) {
                //backspace
                if (inputString.Length > 0)
                    inputString = inputString.Substring(0, inputString.Length-1);
            }
            // The width counts the "shipname: " prefix drawn before the input, so a longer ship
            // name leaves fewer pixels for typing. It is measured once, before the keys are added,
            // so several keys pressed in one frame can push the line past maxLength.
            float displayLength = App.uiFont10.MeasureString(inputString).X + App.uiFont10.MeasureString(App.ship.name + ": ").X;
            if(displayLength < maxLength){
                keymap = ks.GetPressedKeys();
                foreach (Keys k in keymap) {
                    for (int i = 0; i < KeyConvert.GetLength(0); i++) {
                        // k.ToString() gives the enum name (for example "D1"), which is matched
                        // against column 0. The last_ks check drops keys that were already held on
                        // the previous frame.
                        if (k.ToString() == KeyConvert[i][0] && last_ks.IsKeyUp(k)) {
                            int column = 1;
                            // For example, Shift with D1 matches the row {"D1","1","!"}, which has
                            // length 3, so column 2 adds "!". Shift with NumPad1 matches a
                            // two-entry row, so column stays 1 and adds "1".
                            if ((keymap.Contains(Keys.LeftShift) || keymap.Contains(Keys.RightShift)) && KeyConvert[i].Length == 3)
                                column = 2;
                            inputString += KeyConvert[i][column];
                            break;
                        }
                    }
                } 
            }
            if (ks.IsKeyDown(Keys.Enter) && last_ks.IsKeyUp(Keys.Enter)) {
                // The send runs on its own thread, so this frame does not wait for it. inputString
                // is reassigned afterwards and is not changed in place.
                Threaded.call(ChatLog.submitChat, inputString);
                inputString = "";
                App.getString = false;

            }
            // This must stay the last step. Every edge check above reads last_ks as the previous
            // frame's state.
            last_ks = ks;
        }
    }
}

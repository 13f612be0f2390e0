using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace MerchantSeas {
    public class Element {

        public enum TYPE { btn56 = 1, btn64, btn80, btn133, btnBrown, btnX, trans165, arrowLeft, arrowRight, arrowUp, arrowDown, supplies, market, shipyard, investor, pub, castle, btnMarketSlot, btn110 }

        public Vector2 position;
        public Texture2D tex;
        public bool disabled = false;
        public string tooltip = "";
        public int tooltipX = 0;
        public int tooltipY = 0;


        public virtual void update() {
        }


        /// <summary> Draw the element onscreen. </summary>
        public virtual void draw() {
        }


        /// <summary>
        /// Adds the chosenElement to the supplied list.  An element is a graphical module like a button (e.g. one of the Supplies/Market/etc. at left).
        /// Note that this calls The thread's function at click.  To create a fully threaded Element, you have to pass it the delegate method,
        /// then call Threaded.call( delegate ) when you actually want the function executed.  This protects us from having hundreds of
        /// threads running at the same time if the user starts clicking on buttons fast.
        /// </summary>
        /// <param name="panelX"> The panel's X position onscreen. </param>
        /// <param name="panelY"> The panel's Y position onscreen. </param>
        /// <param name="offsetX"> The element's X offset within the panel. </param>
        /// <param name="offsetY"> The element's Y offset within the panel. </param>
        /// <param name="elementType"> What Element we'd like to add, e.g. Element.TYPE.supplies. </param>
        /// <param name="clickFunction"> The method we'd like to assign to this element. </param>
        public static Button addToList(int panelX, int panelY, int offsetX, int offsetY, Element.TYPE elementType, float clickSpeed, ThreadStart clickFunction, List<Element> list) {
            return addToList(panelX, panelY, offsetX, offsetY, elementType, clickSpeed, clickFunction, list, "hover", "click");
        }


        /// <summary>
        /// Adds the chosenElement to the supplied list.  An element is a graphical module like a button (e.g. one of the Supplies/Market/etc. at left).
        /// Note that this calls The thread's function at click.  To create a fully threaded Element, you have to pass it the delegate method,
        /// then call Threaded.call( delegate ) when you actually want the function executed.  This protects us from having hundreds of
        /// threads running at the same time if the user starts clicking on buttons fast.
        /// </summary>
        /// <param name="panelX"> The panel's X position onscreen. </param>
        /// <param name="panelY"> The panel's Y position onscreen. </param>
        /// <param name="offsetX"> The element's X offset within the panel. </param>
        /// <param name="offsetY"> The element's Y offset within the panel. </param>
        /// <param name="elementType"> What Element we'd like to add, e.g. Element.TYPE.supplies. </param>
        /// <param name="clickFunction"> The method we'd like to assign to this element. </param>
        public static Button addToList(int panelX, int panelY, int offsetX, int offsetY, Element.TYPE elementType, float clickSpeed, ThreadStart clickFunction, List<Element> list, string hoverCue, string clickCue) {
            ButtonTex textures = getTextures(elementType);
            Button b = new Button(new Vector2(panelX + offsetX, panelY + offsetY), textures.up, textures.hvr, textures.clk, clickSpeed, new Button.ClickFunction(clickFunction), hoverCue, clickCue);
            list.Add(b);
            return b;
        }


        /// <summary>
        /// Adds the chosenElement to the supplied list.  An element is a graphical module like a button (e.g. one of the Supplies/Market/etc. at left).
        /// Note that this calls The thread's function at click.  To create a fully threaded Element, you have to pass it the delegate method,
        /// then call Threaded.call( delegate ) when you actually want the function executed.  This protects us from having hundreds of
        /// threads running at the same time if the user starts clicking on buttons fast.
        /// </summary>
        public static Button addToList(int panelX, int panelY, int offsetX, int offsetY, Texture2D up, Texture2D hvr, Texture2D clk,
            float clickSpeed, ThreadStart clickFunction, List<Element> list) {
            Button b = new Button(new Vector2(panelX + offsetX, panelY + offsetY), up, hvr, clk, clickSpeed, new Button.ClickFunction(clickFunction));
            list.Add(b);
            return b;
        }


        /// <summary>
        /// Adds a button on the market page to the supplied list.
        /// </summary>
        public static MarketButton addToList(int panelX, int panelY, int offsetX, int offsetY, Element.TYPE elementType, float clickSpeed, Goods.TYPE type,
            List<Element> list, string hoverCue, string clickCue) {
            ButtonTex textures = getTextures(elementType);
            MarketButton b = new MarketButton(new Vector2(panelX + offsetX, panelY + offsetY), textures.up, textures.hvr, textures.clk, clickSpeed, type, hoverCue, clickCue);
            list.Add(b);
            return b;
        }


        /// <summary>
        /// Adds a slider to the supplied list.
        /// </summary>
        /// <param name="panelX"> The panel's X position onscreen. </param>
        /// <param name="panelY"> The panel's Y position onscreen. </param>
        /// <param name="offsetX"> The element's X offset within the panel. </param>
        /// <param name="offsetY"> The element's Y offset within the panel. </param>
        /// <param name="leftBound"> The slider's left bound, relative to the panel. </param>
        /// <param name="rightBound"> The slider's right bound, relative to the panel. </param>
        public static Slider addToList(int panelX, int panelY, int offsetX, int offsetY, float leftBound, float rightBound, List<Element> list) {
            leftBound = panelX + leftBound;
            rightBound = panelX + rightBound;
            Slider b = new Slider(new Vector2(panelX + offsetX, panelY + offsetY), Tex.sliderTex, leftBound, rightBound);
            list.Add(b);
            return b;
        }


        /// <summary> Return the textures for a given element type, i.e. Tex.btnTrans165 for Element.TYPE.trans165. </summary>
        public static ButtonTex getTextures(Element.TYPE type) {
            ButtonTex buttonTex = null;

            if (type == Element.TYPE.btn56) {
                buttonTex = new ButtonTex(Tex.btn56Up, Tex.btn56Hvr, Tex.btn56Clk);
            }

            if (type == Element.TYPE.btn64) {
                buttonTex = new ButtonTex(Tex.btn64Up, Tex.btn64Hvr, Tex.btn64Clk);
            }

            if (type == Element.TYPE.btn80) {
                buttonTex = new ButtonTex(Tex.btn80Up, Tex.btn80Hvr, Tex.btn80Clk);
            }

            if (type == Element.TYPE.btn110) {
                buttonTex = new ButtonTex(Tex.btn110Up, Tex.btn110Hvr, Tex.btn110Clk);
            }

            if (type == Element.TYPE.btn133) {
                buttonTex = new ButtonTex(Tex.btn133Up, Tex.btn133Hvr, Tex.btn133Clk);
            }

            if (type == Element.TYPE.btnBrown) {
                buttonTex = new ButtonTex(Tex.btnBrownUp, Tex.btnBrownHvr, Tex.btnBrownClk);
            }

            if (type == Element.TYPE.btnX) {
                buttonTex = new ButtonTex(Tex.xTex, Tex.xTexHvr, Tex.xTexClk);
            }

            if (type == Element.TYPE.trans165) {
                buttonTex = new ButtonTex(Tex.btnTrans165, Tex.btnTrans165, Tex.btnTrans165);
            }

            if (type == Element.TYPE.arrowLeft) {
                buttonTex = new ButtonTex(Tex.arrowLeftUp, Tex.arrowLeftHvr, Tex.arrowLeftClk);
            }

            if (type == Element.TYPE.arrowRight) {
                buttonTex = new ButtonTex(Tex.arrowRightUp, Tex.arrowRightHvr, Tex.arrowRightClk);
            }

            if (type == Element.TYPE.arrowUp) {
                buttonTex = new ButtonTex(Tex.arrowUp, Tex.arrowUpHvr, Tex.arrowUpClk);
            }

            if (type == Element.TYPE.arrowDown) {
                buttonTex = new ButtonTex(Tex.arrowDownUp, Tex.arrowDownHvr, Tex.arrowDownClk);
            }

            if (type == Element.TYPE.supplies) {
                buttonTex = new ButtonTex(Tex.btnSuppliesUp, Tex.btnSuppliesHvr, Tex.btnSuppliesClk);
            }

            if (type == Element.TYPE.market) {
                buttonTex = new ButtonTex(Tex.btnMarketUp, Tex.btnMarketHvr, Tex.btnMarketClk);
            }

            if (type == Element.TYPE.shipyard) {
                buttonTex = new ButtonTex(Tex.btnShipyardUp, Tex.btnShipyardHvr, Tex.btnShipyardClk);
            }

            if (type == Element.TYPE.investor) {
                buttonTex = new ButtonTex(Tex.btnInvestorUp, Tex.btnInvestorHvr, Tex.btnInvestorClk);
            }

            if (type == Element.TYPE.pub) {
                buttonTex = new ButtonTex(Tex.btnTavernUp, Tex.btnTavernHvr, Tex.btnTavernClk);
            }

            if (type == Element.TYPE.castle) {
                buttonTex = new ButtonTex(Tex.btnCastleUp, Tex.btnCastleHvr, Tex.btnCastleClk);
            }

            if (type == Element.TYPE.btnMarketSlot) {
                buttonTex = new ButtonTex(Tex.btnMarketSlotUp, Tex.btnMarketSlotClk, Tex.btnMarketSlotClk);
            }

            return buttonTex;
        }


        public void drawTooltip() {
            if (tooltip.Length > 0) {
                Vector2 tooltipPos = ((tooltipX == 0 && tooltipY == 0) ? MouseHandler.pos : new Vector2(tooltipX, tooltipY));
                tooltipPos.Y = tooltipPos.Y - 30;
                Misc.drawTooltip(tooltip, tooltipPos.X, tooltipPos.Y, false);
            }
        }
    }


    public class ButtonTex {
        public Texture2D up;
        public Texture2D hvr;
        public Texture2D clk;


        public ButtonTex(Texture2D up, Texture2D hvr, Texture2D clk) {
            this.up = up;
            this.hvr = hvr;
            this.clk = clk;
        }
    }

    public class Result {
        public List<Hashtable> rows;

        public Result(List<Hashtable> rows) {
            this.rows = rows;
        }

        public String get(String key) {
            return get(1, key);
        }

        public String get(int requestedRow, String key) {
            int rowNum = 1;
            Hashtable row = null;
            foreach (Hashtable r in rows) {
                if (rowNum == requestedRow) {
                    row = r;
                    break;
                }
                rowNum++;
            }

            if (row == null) {
                throw new Exception("The requested row num (" + requestedRow + ") was not found.  Key: " + key);
            }

            if (row[key] == null) {
                throw new Exception("The requested key (" + key + " was not found in the resultset.");
            }

            return row[key].ToString();
        }
    }
}

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace MerchantSeas
{
    /**
     * A button for the market place that sets the market items
     * Uses the param supplied
     */
    public class MarketButton : Button
    {
        public Goods.TYPE type = Goods.TYPE.None;

        /// <summary>
        /// No click function is set here, because activate is overridden to select a goods type
        /// instead.
        /// </summary>
        public MarketButton(Vector2 loc, Texture2D up, Texture2D hvr, Texture2D clk, float clickSpeed, Goods.TYPE type, string hoverCue, string clickCue) {
            this.position = loc;
            this.tex = up;
            this.texHover = hvr;
            this.texClick = clk;
            this.timeLimit = clickSpeed;
            this.hoverCue = hoverCue;
            this.clickCue = clickCue;
            this.type = type;
        }

        /**
         * What happens if we click the button
         */
        public override void activate() {
            // Throttling is the same as in Button, but MouseHandler.disabled is not consulted
            // here.
            if (App.totalSeconds - lastClicked < timeLimit || disabled) {
                return;
            }
            
            App.soundBank.PlayCue(clickCue);
            Market.selectedType = this.type;
            lastClicked = App.totalSeconds;
        }
    }
}

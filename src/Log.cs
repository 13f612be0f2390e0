namespace MerchantSeas
{
    /// <summary>
    /// Action types of the Log table's rows, numbered as ChatLog.ACTIONTYPE shows them.
    /// </summary>
    public class Log
    {
        public enum TYPE { Beg = ChatLog.ACTIONTYPE.beg }
        public enum ACTION { death = ChatLog.ACTIONTYPE.reborn }
    }
}

/*
 * A minimal reply that carries a success flag, a message and the anti-forgery token key, with no
 * payload.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    /// <summary>
    /// The compare-list check in SearchProductService returns this type and reads only IsSuccess.
    /// </summary>
    public class ResultMessage : IMessage, IAntiForgeryMessage
    {
        #region IMessage Members

        public bool IsSuccess
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }
        #endregion

        #region IAntiForgeryMessage Members

        public string TokenKey
        {
            get;
            set;
        }

        #endregion
    }
}

/*
 * Reply for review operations: success and message, the anti-forgery login flag and token key, and
 * the list of reviews returned.
 */
using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class RecentReviewsResult : IMessage, IAntiForgeryMessage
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

        /// <summary>
        /// Part of the anti-forgery members, alongside TokenKey.
        /// </summary>
        public bool IsLoggedIn
        {
            get;
            set;
        }

        public string TokenKey
        {
            get;
            set;
        }

        #endregion

        public IEnumerable<RecentReview> Items
        {
            get;
            set;
        }
    }
}

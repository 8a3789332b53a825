/*
 * Scheduled job that fetches comments through CommentHandler, removes each one whose IsAvailable()
 * check fails, and returns a message with how many were removed. Execute builds its query with
 * CreateGetAllCommentsQuery and gets message text from the LocalizationService property each time
 * it needs one.
 */
using System;
using System.Globalization;
using System.Linq;

using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Framework.Localization;
using EPiServer.PlugIn;
using EPiServer.ServiceLocation;

using log4net;

namespace EPiServer.Business.Commerce.Welvoria.Admin.Plugins
{
    [ScheduledPlugIn(DisplayName = "Remove Invalid Comments", Description = "A scheduled job for removing invalid comments.", LanguagePath = "/Welvoria/admin/plugins/removecommentjob")]
    public class RemoveCommentJob
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RemoveCommentJob));

        public static string Execute()
        {
            var deletedCommentCount = 0;
            var allComments = CommentHandler.Instance.GetQueryResult(CreateGetAllCommentsQuery());
            // Comments for which IsAvailable() returns false are the ones removed; they are listed
            // before the first removal, so the query is not enumerated while comments are removed.
            var invalidComments = allComments.Where(comment => !comment.IsAvailable()).ToList();
            foreach (var comment in invalidComments)
            {
                try
                {
                    CommentHandler.Instance.RemoveComment(comment);
                    deletedCommentCount++;
                }
                catch (Exception ex)
                {
                    // A failed removal is logged with the comment's ID and then skipped, so the
                    // remaining comments are still processed and the failure is not counted.
                    Logger.Error(string.Format(CultureInfo.CurrentCulture,
                        LocalizationService.GetString("/Welvoria/admin/plugins/removecommentjob/failedmessage"),
                        comment.ID), ex);
                }
            }

            // The count covers only successful removals; for example, five invalid comments with
            // one failed removal give a reported count of 4.
            return string.Format(CultureInfo.CurrentCulture, LocalizationService.GetString("/Welvoria/admin/plugins/removecommentjob/successmessage"), deletedCommentCount);
        }

        private static CommentQuery CreateGetAllCommentsQuery()
        {
            return new CommentQuery { Created = new DateTimeCriterion() };
        }

        private static LocalizationService LocalizationService
        {
            // Resolved from the service locator on every access rather than cached.
            get { return ServiceLocator.Current.GetInstance<LocalizationService>(); }
        }
    }
}

/*
 * Base for commands that act on the selected rows of a list view. Invoke checks IsEnable, collects
 * the selected IDs through CommandHandlerHelper, and passes them to the subclass's
 * ProcessSelectedItems. A refused permission or any exception is turned into a status message on
 * the page instead of propagating.
 */
using System;
using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common
{

    public abstract class CalretecListViewSelectionHandlerBase : CommandHandlerBase
    {
        /// <summary>
        /// Processes the selected items.
        /// </summary>
        /// <param name="items">The items.</param>
        protected abstract void ProcessSelectedItems(string[] items);

        public override bool IsEnable(object sender, object element)
        {
            return base.IsEnable(sender, element);
        }

        public override void Invoke(object sender, object element)
        {
            base.Invoke(sender, element);

            //Get the command parameters
            CommandParameters cp = element as CommandParameters;

            try
            {
                if (IsEnable(sender, element))
                {
                    //If there are selected items to get from a list view, get them.
                    string[] items = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, sender as System.Web.UI.Control);
                    // Items hold the single primaryKeyId for a grid command, or else the
                    // GridSelectedItems or checked rows, and can be null when no list view is
                    // found.
                    ProcessSelectedItems(items);
                }
                else
                {
                    CommandHandlerHelper.ShowStatusMessage("You do not have permission to perform that action", sender as CommandManager);
                }
            }
            catch (Exception ex)
            {
                // This also catches exceptions thrown by ProcessSelectedItems; the message only
                // shows when the sender is a CommandManager.
                CommandHandlerHelper.ShowStatusMessage(String.Format("Failed to process item(s). Error: {0}", ex.Message), sender as CommandManager);
            }
        }
    }
}

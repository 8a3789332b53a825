using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.BusinessFoundation;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common
{
    /// <summary>
    /// Static helpers that command handlers use to read typed arguments, pass error messages and
    /// collect the rows selected in a list grid.
    /// </summary>
    public static class CommandHandlerHelper
    {
        public const string ErrorMessageParameterKey = "ErrorMessage";

        public static void AddErrorMessageToCommandParameters(CommandParameters cp, string errorMsg)
        {
            cp.CommandArguments.Add(ErrorMessageParameterKey, errorMsg);
        }

        public static string GetErrorMessageFromCommandParameters(CommandParameters cp)
        {
            // Returns null when the argument is missing or holds an empty string.
            return GetValueFromCommandParameter<string>(cp, ErrorMessageParameterKey, null);
        }

        /// <summary>
        /// Shows the info message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="manager">The manager.</param>
        public static void ShowInfoMessage(string message, CommandManager manager)
        {
            // An empty message or a missing manager leaves the current info message unchanged.
            if (!string.IsNullOrEmpty(message) && manager != null)
            {
                manager.InfoMessage = message;
            }
        }
        public static void ShowStatusMessage(string message, CommandManager manager)
        {
            if (manager != null)
            {
                // Each line break is one new line, and the text is escaped so it fits inside the
                // single-quoted script literal built below, e.g. it's becomes it\'s.
                message = System.Web.HttpUtility.JavaScriptStringEncode(message.Replace(Environment.NewLine, "\n"));
                // A new key per call gives each message its own script key, so several messages in
                // one request do not share one.
                ClientScript.RegisterStartupScript(manager.Page, manager.Page.GetType(), Guid.NewGuid().ToString("N"), String.Format("CSManagementClient.SetSaveStatus('{0}');", message), true);
            }
        }

        #region GetValueFromCommandParameter <T>(CommandParameters cp, string key, T defaultValue)
        /// <summary>
        /// Gets the value from command parameter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cp">The cp.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public static T GetValueFromCommandParameter<T>(CommandParameters cp, string key, T defaultValue)
        {
            // The default is returned when the key is missing or its value is null or empty.
            object result = defaultValue;

            if (cp.CommandArguments.ContainsKey(key))
            {
                string val = cp.CommandArguments[key];

                if (!string.IsNullOrEmpty(val))
                {
                    Type valType = typeof(T);
                    // Types are matched by Name only. Any other T gets the raw string, so the
                    // final cast succeeds only when T accepts a string.
                    if (valType.Name == typeof(int).Name)
                    {
                        // Malformed text throws a FormatException, which is not caught here.
                        result = Int32.Parse(val);
                    }
                    else if (valType.Name == typeof(Guid).Name)
                    {
                        result = new Guid(val);
                    }
                    else if (valType.Name == typeof(bool).Name)
                    {
                        result = Boolean.Parse(val);
                    }
                    else if (valType.Name == typeof(decimal).Name)
                    {
                        // Parsing uses the current culture, so whether "1,5" or "1.5" means one
                        // and a half depends on the request thread.
                        result = decimal.Parse(val);
                    }
                    else
                    {
                        result = val;
                    }
                }
            }


            return (T)result;
        }
        #endregion

        #region GetSecurityPermissionsFromCommandParameters(CommandParameters cp)
        /// <summary>
        /// Gets the security permissions from command parameters.
        /// </summary>
        /// <param name="cp">The cp.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">cp</exception>
        public static IEnumerable<string> GetSecurityPermissionsFromCommandParameters(CommandParameters cp)
        {
            if (cp == null)
            {
                throw new ArgumentNullException("cp");
            }

            IEnumerable<string> permissions = null;
            // Missing or empty permissions yield null, not an empty sequence.
            string permissionsStr = GetValueFromCommandParameter<string>(cp, "permissions", string.Empty);
            if (!string.IsNullOrEmpty(permissionsStr))
            {
                // Entries are trimmed but empty ones are kept, e.g. "read, ,write" gives "read",
                // "" and "write".
                permissions = permissionsStr.Split(',').Select(x => x.Trim()).ToArray();
            }
            return permissions;
        } 
        #endregion

        #region GetCalretecListViewSelectedItems(CommandParameters cp, Control sender)
        /// <summary>
        /// Gets the items from calretec list view.
        /// </summary>
        /// <param name="cp">The cp.</param>
        /// <param name="sender">The sender.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">cp</exception>
        public static string[] GetCalretecListViewSelectedItems(CommandParameters cp, System.Web.UI.Control sender)
        {
            if (cp == null)
            {
                throw new ArgumentNullException("cp");
            }

            //If there are selected items to get from a list view, get them.
            string[] items = new string[0];

            //If this is a grid command, simply get the selected id
            if (GetValueFromCommandParameter(cp, "GridCommand", false))
            {
                // Grid commands act on the single row named by primaryKeyId.
                var selectedId = cp.CommandArguments["primaryKeyId"];
                items = new string[1] { selectedId };
            }
            else
            {
                string lvId = GetValueFromCommandParameter(cp, "GridId", string.Empty);
                string clientListViewId = GetValueFromCommandParameter(cp, "GridClientId", string.Empty);

                // "12;34;" gives "12" and "34". Empty segments are dropped.
                string[] gridSelectedItems = GetValueFromCommandParameter(cp, "GridSelectedItems", string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                // With no explicit selection, the checked rows are read from the list view. The
                // result is null if that list view cannot be found.
                items = (gridSelectedItems == null || gridSelectedItems.Length == 0) ?
                    GetCheckedCollection(sender.Page, lvId, clientListViewId) :
                    gridSelectedItems;

                ManagementHelper.SetBindGridFlag(lvId);
            }

            return items;
        } 
        #endregion

        /// <summary>
        /// Gets the checked collection.
        /// </summary>
        /// <param name="currentPage">The current page.</param>
        /// <param name="lvId">The lv id.</param>
        /// <param name="clientLvId">The client lv id.</param>
        /// <returns></returns>
        private static string[] GetCheckedCollection(System.Web.UI.Page currentPage, string lvId, string clientLvId)
        {
            CalretecListView lv = null;
            // The first lookup matches both the server ID and the client table ID. The fallback
            // matches the server ID alone.
            lv = GetCalretecListViewFromCollection(currentPage.Controls, lvId, clientLvId);
            if (lv == null)
            {
                lv = ManagementHelper.GetControlFromCollection<CalretecListView>(currentPage.Controls, lvId);
            }

            if (lv != null)
            {
                return lv.GetCheckedCollection();
            }

            return null;
        }

        /// <summary>
        /// Gets the calretec list view from collection, found by the controlID and ClientId.
        /// </summary>
        /// <param name="controls">The controls.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="clientLvId">The client list view id.</param>
        /// <returns></returns>
        private static CalretecListView GetCalretecListViewFromCollection(System.Web.UI.ControlCollection controls, string controlId, string clientLvId)
        {
            CalretecListView lv = null;
            // An empty controlId returns null without searching.
            if (controls != null && controls.Count > 0 && !string.IsNullOrEmpty(controlId))
            {
                foreach (System.Web.UI.Control c in controls)
                {
                    CalretecListView l = (c as CalretecListView);
                    if (l != null)
                    {
                        // Both comparisons ignore case. A list view whose ClientID is "ctl00_Grid"
                        // matches only the client id "ctl00_Grid_lvTable".
                        if (string.Compare(l.ID, controlId, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(l.ClientID + "_lvTable", clientLvId, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            lv = l;
                            break;
                        }
                    }
                    else
                    {
                        // The search goes depth first and stops at the first match. It never
                        // descends into a list view that failed to match.
                        lv = GetCalretecListViewFromCollection(c.Controls, controlId, clientLvId);
                        if (lv != null)
                        {
                            break;
                        }
                    }
                }
            }

            return lv;
        }
    }
}

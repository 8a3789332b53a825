using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.Commerce.Customization
{
    /// <summary>
    /// Keeps the back office's customizations of its left-menu navigation as customization items,
    /// each a navigation item's full id ("tab/link/...") with a command type and named arguments:
    /// items added to the menu (<see cref="ItemCommandType.ClientAction"/>), changes of the
    /// configured items (<see cref="ItemCommandType.Xml"/>) and hidden items
    /// (<see cref="ItemCommandType.Remove"/>).
    /// </summary>
    public static class NavigationManager
    {
        private const string ArgumentText = "text";
        private const string ArgumentOrder = "order";
        private const string ArgumentPermissions = "permissions";
        private const string ArgumentCommandType = "commandtype";
        private const string ArgumentClientScript = "clientscript";
        private const string ArgumentUrl = "url";
        private const string CommandTypeClientAction = "ClientAction";
        private const string CommandTypeNavigate = "Navigate";

        /// <summary>
        /// Gets the customization item of the navigation item with the command type, or null.
        /// </summary>
        public static CustomizationItemEntity GetCustomizationItem(string fullId, ItemCommandType commandType)
        {
            return BusinessManager.List(CustomizationItemEntity.ClassName, new FilterElement[]
                {
                    FilterElement.EqualElement(CustomizationItemEntity.FieldXmlFullId, fullId),
                    FilterElement.EqualElement(CustomizationItemEntity.FieldCommandType, (int)commandType)
                }).Cast<CustomizationItemEntity>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the arguments of the navigation item's customization with the command type, by
        /// name; empty when it has none.
        /// </summary>
        public static Dictionary<string, CustomizationItemArgumentEntity> GetCustomizationItemArguments(string fullId, ItemCommandType commandType)
        {
            Dictionary<string, CustomizationItemArgumentEntity> arguments = new Dictionary<string, CustomizationItemArgumentEntity>(StringComparer.OrdinalIgnoreCase);
            CustomizationItemEntity item = GetCustomizationItem(fullId, commandType);
            if (item != null)
            {
                foreach (CustomizationItemArgumentEntity argument in ListArguments(item))
                    arguments[(string)argument[CustomizationMetaDataModule.FieldArgumentName]] = argument;
            }
            return arguments;
        }

        /// <summary>
        /// Hides the navigation item.
        /// </summary>
        public static void HideCustomizationItem(string fullId)
        {
            if (GetCustomizationItem(fullId, ItemCommandType.Remove) == null)
                SaveItem(fullId, ItemCommandType.Remove, null, null);
        }

        /// <summary>
        /// Shows the hidden navigation item again.
        /// </summary>
        public static void ShowCustomizationItem(string fullId)
        {
            DeleteItems(fullId, ItemCommandType.Remove);
        }

        /// <summary>
        /// Adds an item running a client script under the navigation item <paramref name="parentId"/>.
        /// </summary>
        public static void AddClientScriptItem(string parentId, int order, string text, string clientScript, string permissions, FileInfo icon)
        {
            string fullId = String.IsNullOrEmpty(parentId) ? Guid.NewGuid().ToString("N") : parentId + "/" + Guid.NewGuid().ToString("N");
            SaveItem(fullId, ItemCommandType.ClientAction, icon, Arguments(order, text, permissions, CommandTypeClientAction, ArgumentClientScript, clientScript));
        }

        /// <summary>
        /// Changes an added item so that it runs the client script.
        /// </summary>
        public static void UpdateClientScriptItem(string fullId, int order, string text, string clientScript, string permissions, FileInfo icon)
        {
            SaveItem(fullId, ItemCommandType.ClientAction, icon, Arguments(order, text, permissions, CommandTypeClientAction, ArgumentClientScript, clientScript));
        }

        /// <summary>
        /// Changes an added item so that it opens the URL.
        /// </summary>
        public static void UpdateNavigationItem(string fullId, int order, string text, string url, string permissions, FileInfo icon)
        {
            SaveItem(fullId, ItemCommandType.ClientAction, icon, Arguments(order, text, permissions, CommandTypeNavigate, ArgumentUrl, url));
        }

        /// <summary>
        /// Deletes an added item.
        /// </summary>
        public static void DeleteNavigationItem(string fullId)
        {
            DeleteItems(fullId, ItemCommandType.ClientAction);
        }

        /// <summary>
        /// Changes the text, order, permissions and icon of a configured navigation item.
        /// </summary>
        public static void ModifyNavigationItem(string fullId, int order, string text, string permissions, FileInfo icon)
        {
            SaveItem(fullId, ItemCommandType.Xml, icon, Arguments(order, text, permissions, null, null, null));
        }

        /// <summary>
        /// Undoes the changes of a configured navigation item.
        /// </summary>
        public static void UndoModifyNavigationItem(string fullId)
        {
            DeleteItems(fullId, ItemCommandType.Xml);
        }

        private static Dictionary<string, string> Arguments(int order, string text, string permissions, string commandType, string commandName, string commandValue)
        {
            Dictionary<string, string> arguments = new Dictionary<string, string>();
            arguments[ArgumentText] = text;
            arguments[ArgumentOrder] = order.ToString(System.Globalization.CultureInfo.InvariantCulture);
            arguments[ArgumentPermissions] = permissions;
            if (commandType != null)
            {
                arguments[ArgumentCommandType] = commandType;
                arguments[commandName] = commandValue;
            }
            return arguments;
        }

        /// <summary>
        /// Creates or updates the item of the full id and command type, with the icon (kept when
        /// null) and the arguments (replacing the old ones when given).
        /// </summary>
        private static void SaveItem(string fullId, ItemCommandType commandType, FileInfo icon, Dictionary<string, string> arguments)
        {
            if (String.IsNullOrEmpty(fullId))
                throw new ArgumentNullException("fullId");
            CustomizationItemEntity item = GetCustomizationItem(fullId, commandType);
            if (item == null)
            {
                item = (CustomizationItemEntity)BusinessManager.InitializeEntity(CustomizationItemEntity.ClassName);
                item.XmlFullId = fullId;
                item.CommandType = (int)commandType;
                item.Icon = icon;
                item.PrimaryKeyId = BusinessManager.Create(item);
            }
            else if (icon != null)
            {
                item.Icon = icon;
                BusinessManager.Update(item);
            }
            if (arguments == null)
                return;
            foreach (CustomizationItemArgumentEntity old in ListArguments(item))
                BusinessManager.Delete(old);
            foreach (KeyValuePair<string, string> pair in arguments)
            {
                CustomizationItemArgumentEntity argument = (CustomizationItemArgumentEntity)BusinessManager.InitializeEntity(CustomizationItemArgumentEntity.ClassName);
                argument[CustomizationMetaDataModule.FieldArgumentName] = pair.Key;
                argument.Value = pair.Value;
                argument[CustomizationMetaDataModule.FieldArgumentItem + "Id"] = item.PrimaryKeyId.Value;
                BusinessManager.Create(argument);
            }
        }

        private static void DeleteItems(string fullId, ItemCommandType commandType)
        {
            CustomizationItemEntity item;
            while ((item = GetCustomizationItem(fullId, commandType)) != null)
            {
                foreach (CustomizationItemArgumentEntity argument in ListArguments(item))
                    BusinessManager.Delete(argument);
                BusinessManager.Delete(item);
            }
        }

        private static IEnumerable<CustomizationItemArgumentEntity> ListArguments(CustomizationItemEntity item)
        {
            return BusinessManager.List(CustomizationItemArgumentEntity.ClassName, new FilterElement[]
                {
                    FilterElement.EqualElement(CustomizationMetaDataModule.FieldArgumentItem + "Id", item.PrimaryKeyId.Value)
                }).Cast<CustomizationItemArgumentEntity>();
        }
    }
}

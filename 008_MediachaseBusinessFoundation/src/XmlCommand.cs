/*
 * Describes one UI command with its popup, script and handler settings, and builds lists of such
 * commands from the XML UI model, cached per class, view and place. GetListCommands gathers
 * commands from five model lookups in a fixed order and passes each one through
 * ConvertCommandToXml. That conversion turns a parsed Command into an XmlCommand, using empty
 * strings and false where values are missing. GetCommandByName searches a list built this way, and
 * GetListNavigationCommands builds a navigation-only list under a separate key. All lists live in
 * one static dictionary guarded by locking on itself, so ClearCache must be called before changes
 * to the model show up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.BusinessFoundation.XmlObjectModel;
using System.Globalization;

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Every field is a string, bool, enum, list of strings or string dictionary.
    /// </summary>
    [Serializable]
    public class XmlCommand
    {
        #region XmlCommand
        /// <summary>
        /// Copies each argument into its field. updatePanelIds is a comma-separated list, split
        /// with empty entries dropped, so "up1,,up2," yields the two ids up1 and up2. It must not
        /// be null, while the two dictionaries are stored as given.
        /// </summary>
        public XmlCommand(string commandName, XmlCommandType commandType, string url, string confirmationText, string width, string height, string left, string top,
            bool scroll, bool resize, bool drag, string popupTitle, string refreshMethod, string handler, string enableHandler, string updatePanelIds, string clientScript, string target, string beforeClientScript, string sParams, string dependCommand,
            Dictionary<string, string> handlerParams, Dictionary<string, string> enableHandlerParams, bool autoHeightResize)
        {
            _commandName = commandName;
            _commandType = commandType;
            _url = url;
            _confirmationText = confirmationText;
            _width = width;
            _height = height;
            _left = left;
            _top = top;
            _scroll = scroll;
            _resize = resize;
            _drag = drag;
            _popupTitle = popupTitle;
            _refreshMethod = refreshMethod;
            _handler = handler;
            _enableHandler = enableHandler;
            _updatePanelIds = new List<string>(updatePanelIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            _clientScript = clientScript;
            _target = target;
            _beforeClientScript = beforeClientScript;
            _params = sParams;
            _dependCommand = dependCommand;
            _autoHeightResize = autoHeightResize;
            HandlerParameters = handlerParams;
            EnableHandlerParameters = enableHandlerParams;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps one deserialized Command onto an XmlCommand; every null or empty string becomes an
        /// empty string, so the resulting properties are never null.
        /// </summary>
        private static XmlCommand ConvertCommandToXml(Command cmd)
        {
			string commandName = cmd.id;
			string javaScriptBefore = (String.IsNullOrEmpty(cmd.BeforeClientScript)) ? string.Empty : cmd.BeforeClientScript;
			string javaScriptClient = (String.IsNullOrEmpty(cmd.ClientScript)) ? string.Empty : cmd.ClientScript;
			string textconf = (String.IsNullOrEmpty(cmd.ConfirmationText)) ? string.Empty : cmd.ConfirmationText;
			// Convert.ToBoolean on a string accepts only "True" or "False", ignoring case and
			// surrounding white space; other non-empty text throws FormatException, and missing
			// text gives false.
			bool bdrag = (!String.IsNullOrEmpty(cmd.Drag)) && Convert.ToBoolean(cmd.Drag, CultureInfo.InvariantCulture);
			bool brsz = (!String.IsNullOrEmpty(cmd.Resize)) && Convert.ToBoolean(cmd.Resize, CultureInfo.InvariantCulture);
			bool bscroll = (!String.IsNullOrEmpty(cmd.Scroll)) && Convert.ToBoolean(cmd.Scroll, CultureInfo.InvariantCulture);
			bool autoHeightResize = (!String.IsNullOrEmpty(cmd.AutoHeightResize)) && Convert.ToBoolean(cmd.AutoHeightResize, CultureInfo.InvariantCulture);
			string height = (String.IsNullOrEmpty(cmd.Height)) ? string.Empty : cmd.Height;
			string left = (String.IsNullOrEmpty(cmd.Left)) ? string.Empty : cmd.Left;
			string popupTitle = (String.IsNullOrEmpty(cmd.PopupTitle)) ? string.Empty : cmd.PopupTitle;
			string top = (String.IsNullOrEmpty(cmd.Top)) ? string.Empty : cmd.Top;
			string list = (String.IsNullOrEmpty(cmd.UpdatePanelIds)) ? string.Empty : cmd.UpdatePanelIds;
			string url = (String.IsNullOrEmpty(cmd.Url)) ? string.Empty : cmd.Url;
			string width = (String.IsNullOrEmpty(cmd.Width)) ? string.Empty : cmd.Width;
			string target = (String.IsNullOrEmpty(cmd.Target)) ? string.Empty : cmd.Target;
			string refreshMethod = (String.IsNullOrEmpty(cmd.RefreshMethod)) ? string.Empty : cmd.RefreshMethod;

			string strParams = (String.IsNullOrEmpty(cmd.Params)) ? string.Empty : cmd.Params;
			string dependCommand = (String.IsNullOrEmpty(cmd.DependCommand)) ? string.Empty : cmd.DependCommand;

			// Handler
			string handlerType = string.Empty;
			// Handler parameters are copied key by key; a repeated key makes Dictionary.Add throw,
			// and a handler with no items leaves an empty dictionary rather than null.
			var hParams = new Dictionary<string, string>();
			if (cmd.Handler != null)
			{
				handlerType = cmd.Handler.type;
				if (cmd.Handler.Items != null)
				{
					foreach (var hp in cmd.Handler.Items)
					{
						hParams.Add(hp.key, hp.value);
					}
				}
			}

			// EnableHandler
			string enableHandlerType = string.Empty;
			// Same copying rule as the handler parameters, kept in a separate dictionary.
			var ehParams = new Dictionary<string, string>();
			if (cmd.EnableHandler != null)
			{
				enableHandlerType = cmd.EnableHandler.type;
				if (cmd.EnableHandler.Items != null)
				{
					foreach (var ehp in cmd.EnableHandler.Items)
					{
						ehParams.Add(ehp.key, ehp.value);
					}
				}
			}

			// Parse Type
			XmlCommandType cmdType = XmlCommandType.None;
			// An empty CommandType keeps None; otherwise the text must match an XmlCommandType
			// name exactly (case-sensitive) or a numeric value, or Enum.Parse throws
			// ArgumentException.
			if (!string.IsNullOrEmpty(cmd.CommandType))
			{
				cmdType = (XmlCommandType)Enum.Parse(typeof (XmlCommandType), cmd.CommandType);
			}

			// Arguments must stay in the constructor's order; many neighbours are strings, so a
			// swap would still compile.
			return new XmlCommand(commandName, cmdType, url, textconf, width, height, left, top, bscroll, brsz, bdrag, popupTitle,
				 refreshMethod, handlerType, enableHandlerType, list, javaScriptClient, target, javaScriptBefore, strParams, dependCommand, hParams, ehParams, autoHeightResize);
        }

        /// <summary>
        /// Returns every command for a class, view and place, loading it once and then serving it
        /// from the cache. On a cache hit the cached list itself is returned, the same instance for
        /// every caller.
        /// </summary>
        public static IList<XmlCommand> GetListCommands(string className, string viewName, string placeName)
        {
            var cmds = new List<XmlCommand>();
            // Each part is followed by "::": class "Task", view "List" and an empty place give
            // "Task::List::::". A null part concatenates as empty, so null and empty names share a
            // key.
            string key = className + KeySplitter + viewName + KeySplitter + placeName + KeySplitter;

            // Lookup and load run under one lock, so two first calls for the same key cannot both
            // reach Dictionary.Add; while loading, the lock also blocks every other key.
            lock (_cache)
            {
                if (_cache.ContainsKey(key))
                {
                    cmds = _cache[key];
                }
                else
                {
					// Load from ListViewUI
					ListViewUI lViewUI = XmlModelHelper.GetListViewUI((string.IsNullOrEmpty(placeName)) ? viewName : placeName, string.Empty);

					// The first ListViewUI lookup used the place name, or the view name when place
					// is empty, with an empty second argument; a missing model or commands section
					// adds nothing.
					if (lViewUI != null && (lViewUI.Commands != null && lViewUI.Commands.Command != null))
					{
						foreach (Command cmd in lViewUI.Commands.Command)
						{
							cmds.Add(ConvertCommandToXml(cmd));
						}
					}

					// The second ListViewUI lookup passes view and place together. Its commands
					// are appended after the first set, so a name may occur twice and
					// GetCommandByName returns the earlier one.
					lViewUI = XmlModelHelper.GetListViewUI(viewName, placeName);

					if (lViewUI != null && (lViewUI.Commands != null && lViewUI.Commands.Command != null))
					{
						foreach (Command cmd in lViewUI.Commands.Command)
						{
							cmds.Add(ConvertCommandToXml(cmd));
						}
					}

					// Load from Navigation Commands
					Navigation navUI = XmlModelHelper.GetNavigation((string.IsNullOrEmpty(placeName)) ? viewName : placeName, string.Empty);
					// Navigation commands are looked up by place, falling back to view, just like
					// the first ListViewUI lookup.
					if (navUI != null && (navUI.Commands != null && navUI.Commands.Command != null))
					{
						foreach (Command cmd in navUI.Commands.Command)
						{
							cmds.Add(ConvertCommandToXml(cmd));
						}
					}

					// Load from Bafgrid
					var gridUI = XmlModelHelper.GetBafGrid((string.IsNullOrEmpty(placeName)) ? viewName : placeName, className);
					// Grid commands use the same place-or-view name, plus the class name.
					if (gridUI != null && (gridUI.Commands != null && gridUI.Commands.Command != null))
					{
						foreach (Command cmd in gridUI.Commands.Command)
						{
							cmds.Add(ConvertCommandToXml(cmd));
						}
					}

					// Load from BAFForm
					var formUI = XmlModelHelper.GetForm((string.IsNullOrEmpty(viewName) ? placeName : viewName), className);
					// The form lookup reverses the preference: the view name first, and the place
					// name only when the view is empty.
					if (formUI != null && (formUI.Commands != null && formUI.Commands.Command != null))
					{
						foreach (Command cmd in formUI.Commands.Command)
						{
							cmds.Add(ConvertCommandToXml(cmd));
						}
					}

                    // Only a non-empty list is cached. When no source yields a command, nothing is
                    // stored, and each later call repeats all five lookups and returns a new empty
                    // list.
                    if (cmds != null && cmds.Count > 0)
                    {
                        _cache.Add(key, cmds);
                        return cmds;
                    }
                }
            }
            return cmds;
        }

        /// <summary>
        /// Loads only navigation commands, by place falling back to view; className only shapes the
        /// cache key. Unlike GetListCommands, an empty result is cached as well.
        /// </summary>
        public static IList<XmlCommand> GetListNavigationCommands(string className, string viewName, string placeName)
        {
            var cmds = new List<XmlCommand>();
            // The extra "Navigation" part keeps this key apart from the full-list key, e.g.
            // "Task::List::::Navigation::" versus "Task::List::::".
            string key = className + KeySplitter + viewName + KeySplitter + placeName + KeySplitter + "Navigation" + KeySplitter;

            lock (_cache)
            {
                if (_cache.ContainsKey(key))
                {
                    cmds = _cache[key];
                }
                else
                {
                    // Load from Navigation Commands
					Navigation navUI = XmlModelHelper.GetNavigation((string.IsNullOrEmpty(placeName)) ? viewName : placeName, string.Empty);
                    if (navUI != null && (navUI.Commands != null && navUI.Commands.Command != null))
                    {
                        foreach (Command cmd in navUI.Commands.Command)
                        {
                            cmds.Add(ConvertCommandToXml(cmd));
                        }
                    }
                    // Cache Navigation Commands
                    _cache.Add(key, cmds);
                }
            }

            return cmds;
        }
        #endregion

		#region GetCommandByName
		/// <summary>
		/// Gets the command by name.
		/// </summary>
		/// <param name="className">Name of the class.</param>
		/// <param name="viewName">Name of the view.</param>
		/// <param name="placeName">Name of the place.</param>
		/// <param name="commandName">Name of the command.</param>
		/// <returns></returns>
		public static XmlCommand GetCommandByName(string className, string viewName, string placeName, string commandName)
		{
			// Fetches or builds the full command list first, so the first call for a class, view
			// and place pays for all five lookups.
			return GetCommandByName(GetListCommands(className, viewName, placeName), commandName);
		}

		/// <summary>
		/// Gets the command by name.
		/// </summary>
		/// <param name="commands">The commands.</param>
		/// <param name="commandName">Name of the command.</param>
		/// <returns></returns>
		public static XmlCommand GetCommandByName(IList<XmlCommand> commands, string commandName)
		{
			// Linear scan with ordinal, case-sensitive string equality; the first match wins, null
			// means no match, and a null list throws.
			foreach (var s in commands)
			{
				if (s.CommandName == commandName)
					return s;
			}
			return null;
		}
		#endregion

		#region ClearCache
		/// <summary>
		/// Clears the cache.
		/// </summary>
		public static void ClearCache()
		{
			// Uses the same lock as the loaders, so a clear never interleaves with a load; lists
			// already returned stay with their callers.
			lock (_cache)
			{
				_cache.Clear();
			}
		}
		#endregion

		#region GetValue
		/// <summary>
		/// Returns the text of the first node matched by the XPath in name, or an empty string when
		/// nothing matches.
		/// </summary>
		private static string GetValue(System.Xml.XPath.XPathNavigator node, string name)
        {
            string retVal = string.Empty;
            System.Xml.XPath.XPathNavigator propNode = node.SelectSingleNode(name);
            if (propNode != null)
            {
                retVal = propNode.Value;
            }
            return retVal;
        }
        #endregion

        #region GetValueFromAttribute
        /// <summary>
        /// Returns the named attribute, with no namespace, of the first node matched by xpath; the
        /// result is empty both when no node matches and when the attribute is absent.
        /// </summary>
        private static string GetValueFromAttribute(System.Xml.XPath.XPathNavigator node, string xpath, string attrName)
        {
            string retVal = string.Empty;
            System.Xml.XPath.XPathNavigator propNode = node.SelectSingleNode(xpath);
            if (propNode != null)
            {
                retVal = propNode.GetAttribute(attrName, string.Empty);
            }
            return retVal;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Compared by GetCommandByName with ordinal equality.
        /// </summary>
        private string _commandName = string.Empty;
        public string CommandName
        {
            get { return _commandName; }
            set { _commandName = value; }
        }

        /// <summary>
        /// Stays None when the XML gave no type.
        /// </summary>
        private XmlCommandType _commandType = XmlCommandType.None;
        public XmlCommandType CommandType
        {
            get { return _commandType; }
            set { _commandType = value; }
        }

        private string _url = string.Empty;
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        private string _confirmationText = string.Empty;
        public string ConfirmationText
        {
            get { return _confirmationText; }
            set { _confirmationText = value; }
        }

        /// <summary>
        /// Width, height, left and top keep the raw XML text, empty when absent; no number or unit
        /// is checked here.
        /// </summary>
        private string _width = string.Empty;
        public string Width
        {
            get { return _width; }
            set { _width = value; }
        }

        private string _height = string.Empty;
        public string Height
        {
            get { return _height; }
            set { _height = value; }
        }

        private string _left = string.Empty;
        public string Left
        {
            get { return _left; }
            set { _left = value; }
        }

        private string _top = string.Empty;
        public string Top
        {
            get { return _top; }
            set { _top = value; }
        }

        /// <summary>
        /// Scroll, Resize and Drag are true only when the XML held a parsable true value.
        /// </summary>
        private bool _scroll = false;
        public bool Scroll
        {
            get { return _scroll; }
            set { _scroll = value; }
        }

        private bool _resize = false;
        public bool Resize
        {
            get { return _resize; }
            set { _resize = value; }
        }

        private bool _drag = false;
        public bool Drag
        {
            get { return _drag; }
            set { _drag = value; }
        }

        private string _popupTitle = string.Empty;
        public string PopupTitle
        {
            get { return _popupTitle; }
            set { _popupTitle = value; }
        }

        private string _refreshMethod = string.Empty;
        public string RefreshMethod
        {
            get { return _refreshMethod; }
            set { _refreshMethod = value; }
        }

        /// <summary>
        /// Holds the handler type name from the XML; its key-value settings live in
        /// HandlerParameters.
        /// </summary>
        private string _handler = string.Empty;
        public string Handler
        {
            get { return _handler; }
            set { _handler = value; }
        }

        /// <summary>
        /// Type name of the enable handler, with its settings in EnableHandlerParameters.
        /// </summary>
        private string _enableHandler = string.Empty;
        public string EnableHandler
        {
            get { return _enableHandler; }
            set { _enableHandler = value; }
        }

        /// <summary>
        /// Set by the only constructor; the property has no setter, so callers can edit the list
        /// but not replace it.
        /// </summary>
        private List<string> _updatePanelIds = null;
        public IList<string> UpdatePanelIds
        {
            get { return _updatePanelIds; }
        }

        private string _clientScript = string.Empty;
        public string ClientScript
        {
            get { return _clientScript; }
            set { _clientScript = value; }
        }

        private string _beforeClientScript = string.Empty;
        public string BeforeClientScript
        {
            get { return _beforeClientScript; }
            set { _beforeClientScript = value; }
        }

        private string _target = string.Empty;
        public string Target
        {
            get { return _target; }
            set { _target = value; }
        }

		/// <summary>
		/// Read-only; only the constructor assigns it.
		/// </summary>
		private string _params = string.Empty;
		/// <summary>
		/// Gets the params.
		/// </summary>
		/// <value>The params.</value>
		public string Params
		{
			get { return _params; }
		}

		private string _dependCommand = string.Empty;
		/// <summary>
		/// Gets or sets the depend command.
		/// </summary>
		/// <value>The depend command.</value>
		public string DependCommand
		{
			get { return _dependCommand; }
			set { _dependCommand = value; }
		}

		/// <summary>
		/// Stored as passed to the constructor; ConvertCommandToXml always passes a dictionary,
		/// empty when the XML had no items.
		/// </summary>
		public Dictionary<string, string> HandlerParameters { get; set; }
		public Dictionary<string, string> EnableHandlerParameters { get; set; }

		private bool _autoHeightResize = false;
		public bool AutoHeightResize
		{
			get { return _autoHeightResize; }
			set { _autoHeightResize = value; }
		}

        #endregion

        #region Private Static Fields
        /// <summary>
        /// Appended after every part of a cache key.
        /// </summary>
        private const string KeySplitter = "::";

        /// <summary>
        /// Static, so shared by all requests in the application domain; every read and write goes
        /// through lock on this dictionary.
        /// </summary>
        private static Dictionary<String, List<XmlCommand>> _cache = new Dictionary<String, List<XmlCommand>>();
        #endregion
    }
}

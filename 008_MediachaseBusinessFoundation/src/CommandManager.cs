/*
 * Registers named commands for a page, keeps them across postbacks in view state, and emits client
 * script that dispatches them by name. Callers add commands through the AddCommand overloads while
 * the page is processed. Each call stores at most one CommandItem per name and passes the item to
 * a handler object loaded from _commandHandlerType, which may return updated CommandParameters.
 * After pre-render completes, the list is saved and a JSON command map plus the
 * raiseScriptCommandHandler function are registered as startup script. On postback, a
 * JSON-serialized CommandParameters argument is routed by RaisePostBackEvent to the handler for
 * the matching registered command, and GetCurrent locates the page's manager by walking the
 * control tree.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using System.Linq;
using Mediachase.BusinessFoundation.Data;

#endregion

namespace Mediachase.BusinessFoundation
{
    /// <summary>
    /// Marked serializable because CommandManager stores a List of these in view state between
    /// requests; CommandName is the key used for every lookup and duplicate check.
    /// </summary>
    [Serializable]
    public class CommandItem
    {
        #region Private fields
        private string _commandName;
        private string _className;
        private string _viewName;
        private string _placeName;
        #endregion

        public string CommandName
        {
            get { return _commandName; }
            set { _commandName = value; }
        }

        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        public string ViewName
        {
            get { return _viewName; }
            set { _viewName = value; }
        }

        public string PlaceName
        {
            get { return _placeName; }
            set { _placeName = value; }
        }


        #region ctor
        public CommandItem(string commandName, string className, string viewName, string placeName)
        {
            _commandName = commandName;
            _className = className;
            _viewName = viewName;
            _placeName = placeName;
        }
        #endregion
    }

    /// <summary>
    /// Every handler operation goes through an object obtained from AssemblyUtil.LoadObject at each
    /// call site, so the manager itself only holds the command list and the settings below.
    /// </summary>
    public class CommandManager : UserControl, IPostBackEventHandler
    {
        #region Consts
        /// <summary>
        /// Key under which GetCurrent caches the located manager in HttpContext.Items for the rest
        /// of the request.
        /// </summary>
        private const string _contextKey = "_Mc_Framework_CommandManager";
        /// <summary>
        /// Name of the client dispatcher function defined in Page_PreRenderComplete; every call
        /// string returned by the AddCommand overloads and GetCommandString invokes it.
        /// </summary>
        private const string _methodName = "raiseScriptCommandHandler";
        /// <summary>
        /// Client variable holding the deserialized map from command name to client command, read
        /// by the dispatcher.
        /// </summary>
        private const string _arrayName = "commandManagerArray";
        /// <summary>
        /// Assembly-qualified type name of the handler used for registration, enable checks, script
        /// generation and postback execution.
        /// </summary>
        private const string _commandHandlerType = "Mediachase.BusinessFoundation.CommandHandler, Mediachase.BusinessFoundation";
        #endregion

        #region Private fields
        /// <summary>
        /// Names stay unique because every add path checks IsAddedCommand first; on postback OnLoad
        /// replaces this list with the one saved in view state.
        /// </summary>
        private List<CommandItem> _commands = new List<CommandItem>();
        private string _containerId;
        private string _infoMessage;

        #endregion

        #region Public properties
        public string ContainerId
        {
            get { return _containerId; }
            set { _containerId = value; }
        }

        /// <summary>
        /// Gets or sets the info message.
        /// </summary>
        /// <value>The info message.</value>
        public string InfoMessage 
        {
            get { return _infoMessage; }
            set { _infoMessage = value; }
        }


        /// <summary>
        /// When false, Page_PreRenderComplete does not save the list, so on postback
        /// RaisePostBackEvent only finds commands added again earlier in that request.
        /// </summary>
        private bool enableViewState = true;
        public override bool EnableViewState
        {
            get { return enableViewState; }
            set { enableViewState = value; }
        }
        #endregion

        #region Overriders

        /// <summary>
        /// The pre-render-complete hook is attached here so script generation runs after every
        /// control's PreRender had the chance to add commands. The list is restored only on
        /// postback and only if one was saved; otherwise the empty list from the field initializer
        /// stays.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Page.PreRenderComplete += Page_PreRenderComplete;
            ((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).RegisterInfrastructure(this);

            if (Page.IsPostBack && ViewState["ListCMCommands"] != null)
            {
                _commands = (List<CommandItem>)ViewState["ListCMCommands"];
            }
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The message is JavaScript-encoded so quotes or line breaks in it cannot end the
            // alert's string literal early, then cleared once its script is registered.
            if (!string.IsNullOrEmpty(InfoMessage))
            {
                ClientScript.RegisterStartupScript(Page, Page.GetType(), "InfoMessage", string.Format(CultureInfo.InvariantCulture, "alert(\"{0}\");", HttpUtility.JavaScriptStringEncode(InfoMessage)), true);
                InfoMessage = null;
            }

            base.OnPreRender(e);
        }

        /// <summary>
        /// Builds a name-to-client-command map from the handler and embeds it as JSON in a
        /// single-quoted script literal. Dictionary.Add throws on a repeated key, which cannot
        /// happen while names in _commands are unique.
        /// </summary>
        void Page_PreRenderComplete(object sender, EventArgs e)
        {
            // Saving here rather than earlier includes commands added during any control's
            // PreRender.
            if(EnableViewState)
                ViewState["ListCMCommands"] = _commands;

            StringBuilder arrayStringBuilder = new StringBuilder();
            Dictionary<string, IClientCommand> dc = new Dictionary<string, IClientCommand>();
            foreach (CommandItem ci in _commands)
            {
                ICommandHandler ch = (ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType);
                ch.GetCommandScriptHandler(this, ci).Replace('"', '\'');

                // The client code reads the Type and staticParams members of each entry, so the
                // object returned here must serialize with those member names, as ClientCommand
                // does.
                dc.Add(ci.CommandName, ch.GenerateClientCommand(this, ci));
            }

            // Sys.Serialization.JavaScriptSerializer belongs to the ASP.NET AJAX client library,
            // so this script needs that library on the page.
            arrayStringBuilder.AppendFormat("var {0} = Sys.Serialization.JavaScriptSerializer.deserialize('{1}');", _arrayName, UtilHelper.JsonSerialize(dc));

            // Defines raiseScriptCommandHandler(commandName, params), the target of every call
            // string produced by this class.
            arrayStringBuilder.Append("function ");
            arrayStringBuilder.Append(_methodName);
            arrayStringBuilder.Append("(commandName, params)");
            arrayStringBuilder.Append("{");
            arrayStringBuilder.AppendLine("");

            // After formatting, this is the script text .replace(/&quot;/ig,"\""), whose
            // replacement is a single escaped double quote.
            string replaceStr = string.Format(".replace(/&quot;/ig,\"\\{0}\")", "\"");
            // Calls the client function named by the command's Type, passing the posted params and
            // the command's static params. The &quot; replace turns HTML-encoded quotes back into
            // real double quotes first, so params that went through markup still arrive as plain
            // text.
            arrayStringBuilder.AppendFormat("params = params{1}; eval({0}[commandName].Type + '(params,' + Sys.Serialization.JavaScriptSerializer.serialize({0}[commandName].staticParams) +');');", _arrayName, replaceStr);
            arrayStringBuilder.AppendLine("}");

            // In an asynchronous (partial) postback only scripts registered through ScriptManager
            // reach the client, so that path is chosen there; a fresh Guid key means no earlier
            // registration under the same key suppresses this one.
            if (IsPostBack && ScriptManager.GetCurrent(Page) != null && ScriptManager.GetCurrent(Page).IsInAsyncPostBack)
                ScriptManager.RegisterStartupScript(Page, GetType(), Guid.NewGuid().ToString(), arrayStringBuilder.ToString(), true);
            else
                Page.ClientScript.RegisterStartupScript(Page.GetType(), Guid.NewGuid().ToString(), arrayStringBuilder.ToString(), true);
        }

        /// <summary>
        /// Writes an empty span carrying ClientID before any child content, so the control always
        /// has a client element even without markup of its own.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute("id", ClientID);
            writer.RenderBeginTag("span");
            writer.RenderEndTag();
            base.Render(writer);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Linear scan with string ==, which is an ordinal, case-sensitive comparison, so "Save"
        /// and "save" count as different commands.
        /// </summary>
        private bool IsAddedCommand(string commandName)
        {
            foreach (CommandItem ci in _commands)
            {
                if (ci.CommandName == commandName)
                    return true;
            }
            return false;
        }
        #endregion

        #region Control search

        /// <summary>
        /// Throws when ContainerId is empty. Page.FindControl only searches the page's own naming
        /// container, so a miss falls back to a walk that also reaches IDs inside nested naming
        /// containers; returns null if the ID is found nowhere.
        /// </summary>
        public Control GetContainer()
        {
            if (string.IsNullOrEmpty(ContainerId))
                throw new Exception("CommandManager needs in ContainerId property!");

            Control c = this.Page.FindControl(ContainerId);
            if (c != null)
                return c;
            else
                c = GetContainerFromCollections(Page.Controls, ContainerId);

            return c;
        }

        /// <summary>
        /// Depth-first: each child is asked via its own FindControl before its children are
        /// searched, and the first hit ends the walk.
        /// </summary>
        private Control GetContainerFromCollections(ControlCollection _coll, string id)
        {
            Control c = null;
            foreach (Control cn in _coll)
            {
                Control dc = cn.FindControl(id);
                if (dc != null)
                {
                    c = dc;
                    break;
                }
                else
                {
                    c = GetContainerFromCollections(cn.Controls, id);
                    if (c != null)
                        break;
                }
            }
            return c;
        }
        #endregion

        #region Implementation IPostBackEventHandler

        /// <summary>
        /// Raises the post back event.
        /// </summary>
        /// <param name="eventArgument">The event argument.</param>
        public void RaisePostBackEvent(string eventArgument)
        {
            // The event argument is expected to be CommandParameters as JSON; malformed input is
            // swallowed here, and both it and an unregistered command name end the call without
            // invoking the handler.
            CommandParameters cp = null;
            try
            {
                cp = CommandParameters.GetCommandParameters(eventArgument);
            }
            catch
            { 
                //bad command
            }

            if (cp == null)
                return;

            CommandItem ci = null;
            // The loop keeps the last match, which equals the first because names are unique in
            // the list.
            foreach (CommandItem _ci in _commands)
            {
                if (_ci.CommandName == cp.CommandName)
                    ci = _ci;
            }

            if (ci == null)
                return;

            //Load resolver object and executed
            ((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).PostBackHandler(this, ci, cp);
        }
        #endregion

        #region Public method
        /// <summary>
        /// Only a new name is stored and passed to the handler; repeating a name does nothing at
        /// all, and the handler's return value is not used.
        /// </summary>
        public void AddCommand(string className, string viewName, string placeName, string commandName)
        {
            if (!IsAddedCommand(commandName))
            {
                CommandItem ci = new CommandItem(commandName, className, viewName, placeName);
                _commands.Add(ci);

                CommandParameters cp = new CommandParameters(ci.CommandName);

                ((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).AddCommandHandler(this, ci, cp);
            }
        }

        /// <summary>
        /// Unlike the void overload, the handler is called every time, even for an existing name,
        /// with a fresh item that is stored only on first use. For "Save" with {id: "5"} the result
        /// is raiseScriptCommandHandler('Save',
        /// '{"CommandName":"Save","CommandArguments":{"id":"5"}}');.
        /// </summary>
        public string AddCommand(string className, string viewName, string placeName, string commandName, Dictionary<string, string> listParams)
        {
            CommandItem ci = new CommandItem(commandName, className, viewName, placeName);
            if (!IsAddedCommand(commandName))
            {
                _commands.Add(ci);
            }
            CommandParameters cp = new CommandParameters(ci.CommandName, listParams);
            cp = (CommandParameters)((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).AddCommandHandler(this, ci, cp);
            return string.Format("{2}('{0}', '{1}');", commandName, cp, _methodName);
        }

        /// <summary>
        /// The caller's parameters supply the command name, and the handler's returned parameters
        /// replace them in the generated call string.
        /// </summary>
        public string AddCommand(string className, string viewName, string placeName, CommandParameters cp)
        {
            CommandItem ci = new CommandItem(cp.CommandName, className, viewName, placeName);
            if (!IsAddedCommand(cp.CommandName))
            {
                _commands.Add(ci);
            }
            cp = (CommandParameters)((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).AddCommandHandler(this, ci, cp);
            return string.Format("{2}('{0}', '{1}');", cp.CommandName, cp, _methodName);
        }

        /// <summary>
        /// isEnabled is computed before the handler sees the parameters, from the arguments as
        /// passed in.
        /// </summary>
        public string AddCommand(string className, string viewName, string placeName, string commandName, Dictionary<string, string> listParams, out bool isEnabled)
        {
            CommandItem ci = new CommandItem(commandName, className, viewName, placeName);
            if (!IsAddedCommand(commandName))
            {
                _commands.Add(ci);
            }
            isEnabled = IsEnable(commandName, listParams);
            CommandParameters cp = new CommandParameters(commandName, listParams);
            cp = (CommandParameters)((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).AddCommandHandler(this, ci, cp);
            return string.Format("{2}('{0}', '{1}');", commandName, cp, _methodName);
        }

        /// <summary>
        /// Here isEnabled is computed after the handler call, from the arguments the handler
        /// returned, so handler changes affect the result.
        /// </summary>
        public string AddCommand(string className, string viewName, string placeName, CommandParameters cp, out bool isEnabled)
        {
            CommandItem ci = new CommandItem(cp.CommandName, className, viewName, placeName);
            if (!IsAddedCommand(cp.CommandName))
            {
                _commands.Add(ci);
            }
            cp = (CommandParameters)((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).AddCommandHandler(this, ci, cp);
            isEnabled = IsEnable(cp.CommandName, cp.CommandArguments);
            return string.Format("{2}('{0}', '{1}');", cp.CommandName, cp, _methodName);
        }

        /// <summary>
        /// The doubled braces are literal, giving onclick text like
        /// javascript:{raiseScriptCommandHandler(...);return false;}; returning false stops the
        /// button's own form submit.
        /// </summary>
        public void AddCommandToButton(Button btn, string className, string viewName, string placeName, string commandName, Dictionary<string, string> listParams)
        {
            CommandItem ci = new CommandItem(commandName, className, viewName, placeName);
            if (!IsAddedCommand(commandName))
            {
                _commands.Add(ci);
            }
            CommandParameters cp = new CommandParameters(commandName, listParams);
            cp = (CommandParameters)((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).AddCommandHandler(this, ci, cp);
            string p = string.Format("{2}('{0}', '{1}');", commandName, cp, _methodName);
            btn.Attributes.Add("onclick", string.Format("javascript:{{{0}return false;}}", p));
        }

        /// <summary>
        /// An unregistered name counts as enabled without asking the handler; otherwise the handler
        /// decides, using a copy of listParams.
        /// </summary>
        public bool IsEnable(string commandName, Dictionary<string, string> listParams)
        {
            CommandItem ci = null;
            foreach (CommandItem _ci in _commands)
            {
                if (_ci.CommandName == commandName)
                    ci = _ci;
            }

            if (ci == null)
                return true;

            CommandParameters cp = new CommandParameters(ci.CommandName, listParams);
            return ((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).IsCommandEnableHandler(this, ci, cp);
        }

        /// <summary>
        /// Runs a registered command on the server without a postback; the new CommandParameters
        /// takes commandName over cp's own name but copies cp's arguments, so cp must not be null.
        /// Unregistered names are ignored.
        /// </summary>
        public void RunHandler(string className, string viewName, string placeName, string commandName, CommandParameters cp)
        {
            cp = new CommandParameters(commandName, cp.CommandArguments);

            CommandItem ci = null;
            foreach (CommandItem _ci in _commands)
            {
                if (_ci.CommandName == cp.CommandName)
                    ci = _ci;
            }

            if (ci == null)
                return;

            //Load resolver object and executed
            ((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).PostBackHandler(this, ci, cp);
        }
        #endregion

        #region Static method
        /// <summary>
        /// The first call in a request walks the control tree and caches the result; a null result
        /// does not prevent another walk, since an empty entry triggers the search again. Without
        /// an HttpContext every call walks the tree.
        /// </summary>
        public static CommandManager GetCurrent(System.Web.UI.Page _page)
        {
            CommandManager cm = null;
            if (HttpContext.Current == null || HttpContext.Current.Items[_contextKey] == null)
            {
                cm = GetCommandManagerFromCollection(_page.Controls);
                if (HttpContext.Current != null)
                    HttpContext.Current.Items[_contextKey] = cm;
            }
            else
                cm = (CommandManager)HttpContext.Current.Items[_contextKey];

            return cm;
        }

        /// <summary>
        /// Depth-first, in control order; returns the first CommandManager met, or null.
        /// </summary>
        private static CommandManager GetCommandManagerFromCollection(ControlCollection coll)
        {
            CommandManager cm = null;
            foreach (Control cn in coll)
            {
                if (cn is CommandManager)
                {
                    cm = (CommandManager)cn;
                    break;
                }
                else
                {
                    cm = GetCommandManagerFromCollection(cn.Controls);
                    if (cm != null)
                        break;
                }
            }
            return cm;
        }

        /// <summary>
        /// Builds only the call string; nothing is registered, so the dispatcher finds the command
        /// only if it was added to the page's manager elsewhere.
        /// </summary>
        public static string GetCommandString(string commandName, Dictionary<string, string> listParams)
        {
            CommandParameters cp = new CommandParameters(commandName, listParams);
            return string.Format("{2}('{0}', '{1}');", commandName, cp, _methodName);
        }

        /// <summary>
        /// Asks the handler with a null manager, so the handler's enable check must cope without a
        /// page instance.
        /// </summary>
        public static bool IsEnableCommand(string className, string viewName, string placeName, string commandName)
        {
            CommandItem ci = new CommandItem(commandName, className, viewName, placeName);
            CommandParameters cp = new CommandParameters(ci.CommandName);

            return ((ICommandHandler)AssemblyUtil.LoadObject(_commandHandlerType)).IsCommandEnableHandler(null, ci, cp);
        }
        #endregion
    }

    /// <summary>
    /// Command content parameters.
    /// </summary>
    public class CommandParameters
    {
        /// <summary>
        /// Command name key constant.
        /// </summary>
        public const string CommandParamsKeyName = "_commandParamsKey";

        #region Properties
        /// <summary>
        /// The commandName parameter value.
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Others command parameters.
        /// </summary>
        public Dictionary<string, string> CommandArguments { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the CommandParameters class.
        /// </summary>
        public CommandParameters()
        {

        }

        /// <summary>
        /// Initializes a new instance of the CommandParameters class.
        /// </summary>
        /// <param name="commandName">The command name.</param>
        public CommandParameters(string commandName)
        {
            CommandName = commandName;
        }

        /// <summary>
        /// Initializes a new instance of the CommandParameters class.
        /// </summary>
        /// <param name="commandName">The command name.</param>
        /// <param name="commandArguments">The command arguments.</param>
        public CommandParameters(string commandName, Dictionary<string, string> commandArguments)
            : this(commandName)
        {
            CommandName = commandName;
            // Copying the dictionary keeps later changes to the caller's dictionary out of this
            // object; null stays null.
            CommandArguments = commandArguments == null ? null : new Dictionary<string, string>(commandArguments);
        }
        #endregion

        /// <summary>
        /// Converts CommandParameters to its string representation.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        { 
            // This JSON is the second argument placed in every generated raiseScriptCommandHandler
            // call.
            return JsonSerialize(this);
        }

        /// <summary>
        /// Gets the command parameters from JSON string.
        /// </summary>
        /// <param name="json">The JSON.</param>
        /// <returns></returns>
        public static CommandParameters GetCommandParameters(string json)
        {
            return JsonDeserialize(json);
        }

        /// <summary>
        /// Serializes the specified obj.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The obj.</param>
        /// <param name="converters">The converters.</param>
        /// <returns></returns>
        public static string JsonSerialize<T>(T obj, params JavaScriptConverter[] converters)
        {
            string result;
            var js = new JavaScriptSerializer();
            if (converters.Length > 0)
            {
                js.RegisterConverters(converters);
            }

            // For CommandParameters, each double quote in an argument value is prefixed with a
            // backslash on a copy, so the caller's object is unchanged. The value a"b is stored as
            // a\"b and serializes as "a\\\"b"; null or empty values pass through as they are.
            CommandParameters cmdObj = obj as CommandParameters;
            if(cmdObj != null && cmdObj.CommandArguments != null)
            {
                Dictionary<string, string> dc = cmdObj.CommandArguments.ToDictionary(kv => kv.Key, kv => string.IsNullOrEmpty(kv.Value) ? kv.Value : kv.Value.Replace("\"", "\\\""));
                CommandParameters ncp = new CommandParameters(cmdObj.CommandName, dc);
                result = js.Serialize(ncp);
            }
            else
                result = js.Serialize(obj);

            return result;
        }

        /// <summary>
        /// Deserializes the json string.
        /// </summary>
        /// <param name="input">The json.</param>
        /// <returns></returns>
        public static CommandParameters JsonDeserialize(string input)
        {
            var js = new JavaScriptSerializer();
            // Invalid JSON makes the serializer throw, which RaisePostBackEvent catches and treats
            // as no command.
            return js.Deserialize<CommandParameters>(input);
        }
    }

    /// <summary>
    /// Pairs a script string with the command name it belongs to; the parameterless constructor
    /// lets serializers create instances.
    /// </summary>
    public class CommandScriptItem
    {
        public string ScriptToEval { get; set; }
        public string CommandName { get; set; }

        public CommandScriptItem()
        { }

        public CommandScriptItem(string scriptToEval, string commandName)
        {
            ScriptToEval = scriptToEval;
            CommandName = commandName;
        }
    }

    /// <summary>
    /// Serialized into the client command map. Type must name a client function, because the
    /// dispatcher calls it with the posted params and staticParams. The lowercase staticParams name
    /// is what the emitted script reads, so renaming it breaks dispatch.
    /// </summary>
    public class ClientCommand : IClientCommand
    {
        #region Private fields
        private string _type;
        private Dictionary<string, object> _staticParams;
        #endregion


        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public Dictionary<string, object> staticParams
        {
            get { return _staticParams; }
            set { _staticParams = value; }
        }

        public ClientCommand()
        { }

        public ClientCommand(string Type) : this()
        {
            _type = Type;
        }

        /// <summary>
        /// Chains through the Type constructor, so both members are set; staticParams is stored by
        /// reference, not copied.
        /// </summary>
        public ClientCommand(string Type, Dictionary<string, object> staticParams)
            : this(Type)
        {
            _staticParams = staticParams;
        }
    }
}

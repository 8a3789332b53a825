using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;
using System.Web.UI.HtmlControls;
using Mediachase.BusinessFoundation.Data;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Default handler for <see cref="McCommandActionType"/> commands
	/// </summary>
	public class CommandHandler : ICommandHandler
	{
		/// <summary>
		/// Name of the default client refresh function, which posts back to the CommandManager; it
		/// is written into popup URLs as refreshName when the command names no RefreshMethod of its
		/// own.
		/// </summary>
		const string _openWindowRefreshMethodName = "McCommandHandlerRefreshWindow";
	    /// <summary>
	    /// Registration key for the refresh function, so the function is emitted once per page
	    /// however many times infrastructure is registered.
	    /// </summary>
	    const string _openWindowRefreshMethodGuid = "9439f94b99ce48e9bb480055c33e0ae5";
	    /// <summary>
	    /// Name of the client function that replaces [ClientParam:...] and [ClientFunction:...]
	    /// placeholders in a URL or script; every generated navigate, window and popup script
	    /// passes its URL through it.
	    /// </summary>
	    const string _parseUrlMethodName = "McCommandHandlerParseUrlMethod";
	    const string _parseUrlMethodGuid = "ba34be5b184344a5aea2eb17d91159e3";
	    /// <summary>
	    /// Title text put in the popup header span at build time; a command's PopupTitle replaces
	    /// it on the client when the popup opens.
	    /// </summary>
	    const string _modalPopupDefaultHeader = "Modal Popup";
		/// <summary>
		/// Registration key for the stylesheet link block, checked so the link is written once per
		/// page type.
		/// </summary>
		const string _cssGuid = "cmdmngr-css-key";

        /// <summary>
        /// Name of the client function that shrinks the iframe popup to fit the form; the iframe
        /// popup handler calls it after showing the popup when staticParams.autoHeightResize is
        /// set.
        /// </summary>
        internal const string _autoHeightFrameResizeHandler = "aautoHeightFrameResizeHandler";

		/// <summary>
		/// Server IDs of the popup controls built in RegisterInfrastructure. The script generators
		/// find these controls again by ID and embed their ClientIDs, so each ID must match in both
		/// places.
		/// </summary>
		const string _framePopupDivId = "McCommandHandlerFramePopupDiv";
		const string _frameContainerId = "McCommandHandlerFrameContainer";
		const string _frameExtenderId = "McCommandHandlerFrameExtender";
		const string _frameHeaderDivId = "McCommandHandlerFrameHeaderDiv";
		const string _frameTitleSpanId = "McCommandHandlerFrameTitleSpan";
		const string _frameCloseDivId = "McCommandHandlerFrameCloseDiv";
		const string _frameLoadingDivId = "McCommandHandlerFrameLoadingDiv";
		/// <summary>
		/// Client function names for closing the popup and showing or hiding the loading overlay,
		/// each paired with the key under which its definition is registered once per page.
		/// </summary>
		const string _closePopupScript = "McCommandHandler_ClosePopup";
		const string _closePopupScriptUid = "McCommandHandler_ClosePopupUid";
		const string _closeLoadingScript = "McCommandHandler_CloseLoading";
		const string _closeLoadingScriptUid = "McCommandHandler_CloseLoadingUid";
		const string _openLoadingScript = "McCommandHandler_OpenLoading";
		const string _openLoadingScriptUid = "McCommandHandler_OpenLoadingUid";		

        /// <summary>
        /// Query-string keys appended by the URL builders; the page opened in the window or frame
        /// reads them back from its Request to know which opener or parent functions to call.
        /// </summary>
        internal const string _openWindowRefreshMethodKey = "refreshName";
        internal const string _framePopupCloseMethodKey = "closeFramePopup";
		/// <summary>
		/// Query-string key carrying the command's DependCommand into the frame page, where
		/// GetRefreshCommand returns it.
		/// </summary>
		internal const string _dependCommandName = "dependRefreshCommand";
        /// <summary>
        /// Name of a page-global client variable holding '0' or '1'; the frame page sets it to '1',
        /// and the close-popup function refreshes the parent only while it is '1'.
        /// </summary>
        internal const string _updateOnCloseID = "MC_Framework_CommandManager_UpdateOnClose";

        /// <summary>
        /// Span used only as the modal extender's required target control; the popup itself is
        /// opened from script through ext.show().
        /// </summary>
        internal const string _extenderSpanID = "MC_Framework_CommandManager_Span_Ext";
        /// <summary>
        /// ID of the div added to the manager's container; GetPopupDivContainer finds it, and all
        /// popup controls and the extender are placed inside it.
        /// </summary>
        internal const string _popupDivID = "MC_Framework_CommandManager_PopupDiv";

		/// <summary>
		/// Registration key for the block of action handler functions below, so they are emitted
		/// once per page.
		/// </summary>
		internal const string _actionHandlersUid = "9419DC2C-C2AC-44c4-9561-3DD927285376";
		/// <summary>
		/// Client handler function names; GenerateClientCommand returns one of these as the handler
		/// of a ClientCommand, and each function takes (params, staticParams).
		/// </summary>
		internal const string _iframepopupHandler = "iFramePopupMcHandler";
		internal const string _openWindowHandler = "openWindowActionMcHandler";
		internal const string _navigateActionHandler = "navigateActionMcHandler";
		internal const string _serverActionHandler = "serverActionMcHandler";
		internal const string _clientActionHandler = "clientActionMcHandler";
		#region ICommandHandler Members

		/// <summary>
		/// Registers the infrastructure.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		public void RegisterInfrastructure(Object Sender)
		{
            // A direct cast, so a Sender of another type throws InvalidCastException before the
            // null check; only a null Sender returns quietly. The same pattern recurs in the other
            // handler methods.
            CommandManager cm = (CommandManager)Sender;
            if (cm == null)
                return;

            // The holder div must be added before anything below, because GetPopupDivContainer
            // finds it by _popupDivID and every popup control and the extender are added to it.
            Control container = cm.GetContainer();
            if (container != null)
            {
                HtmlGenericControl divControl = new HtmlGenericControl("div");
                divControl.ID = _popupDivID;
                container.Controls.Add(divControl);

                HtmlGenericControl spanControl = new HtmlGenericControl("span");
                spanControl.ID = _extenderSpanID;
                container.Controls.Add(spanControl);
            }

            // Register script method
            RegisterRefreshWindowMethod(Sender);

		    // Register script method
            RegisterParseUrlMethod(Sender);

			// Register updateOnOnClose
            RegisterUpdateOnCloseVariable(Sender);

		    // The popup starts at 320 by 240 pixels; command Width and Height later resize it on
		    // the client.
		    Page pageInstance = cm.Page;
            
		    int frameHeaderHeight = 240;
			HtmlGenericControl popupDiv = new HtmlGenericControl("div");
            popupDiv.Attributes.Add("class", "modalPopupWindow");
			popupDiv.ID = _framePopupDivId;
            // Added to the holder before its children and styles, so the ClientIDs read later
            // reflect its place under the container's naming container.
            GetPopupDivContainer(cm).Controls.Add(popupDiv);
            popupDiv.Style.Add(HtmlTextWriterStyle.Width, "320px");
            popupDiv.Style.Add(HtmlTextWriterStyle.Height, frameHeaderHeight.ToString() + "px");

			// Full-size white overlay covering the popup while the iframe loads; the open-loading
			// function shows it and the iframe's load event hides it.
			HtmlGenericControl divLoading = new HtmlGenericControl("div");
			divLoading.ID = _frameLoadingDivId;
			divLoading.Style.Add("position", "absolute");
			divLoading.Style.Add("top", "0px");
			divLoading.Style.Add("left", "0px");
			divLoading.Style.Add("width", "100%");
			divLoading.Style.Add("height", "100%");
			divLoading.Style.Add("background-color", "#FFFFFF");
			divLoading.Style.Add("text-align", "center");
			divLoading.Style.Add("vertical-align", "middle");
			popupDiv.Controls.Add(divLoading);

			// Box centred by offsetting its top-left corner to 50%/50%, holding the spinner image.
			HtmlGenericControl innerDiv = new HtmlGenericControl("div");
			innerDiv.Style.Add("position", "absolute");
			innerDiv.Style.Add("top", "50%");
			innerDiv.Style.Add("left", "50%");
			innerDiv.Style.Add("width", "50px");
			innerDiv.Style.Add("height", "50px");
			innerDiv.Style.Add("background-color", "#FFFFFF");
			innerDiv.Style.Add("text-align", "center");
			innerDiv.Style.Add("vertical-align", "middle");
			divLoading.Controls.Add(innerDiv);

			Image loadImg = new Image();
			loadImg.Style.Add("vertical-align", "middle");
			loadImg.Style.Add("border", "0");
			loadImg.ImageAlign = ImageAlign.AbsMiddle;
			// Image and stylesheet come from embedded web resources of this assembly, resolved
			// against GetType(), so the resource names must match the embedded files exactly.
			loadImg.ImageUrl = pageInstance.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.CommandManager2.McHandler.loading_rss.gif");

			innerDiv.Controls.Add(loadImg);

			// Header bar holding the close button and title; its class is switched client-side
			// between modalPopupHeader and modalPopupHeaderMove when dragging is enabled.
			HtmlGenericControl divHeader = new HtmlGenericControl("div");
			divHeader.ID= _frameHeaderDivId;
            divHeader.Attributes.Add("class", "modalPopupHeader");
			popupDiv.Controls.Add(divHeader);

			// Close button; the generated popup scripts attach a click listener that calls the
			// close-popup function with the refresh method name and params.
			HtmlGenericControl divHeaderClose = new HtmlGenericControl("div");
			divHeaderClose.ID = _frameCloseDivId;
            divHeaderClose.Attributes.Add("class", "closeDivStyle");
            
			divHeaderClose.Style.Add(HtmlTextWriterStyle.BackgroundImage, pageInstance.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.CommandManager2.McHandler.close-btn.gif"));

			divHeader.Controls.Add(divHeaderClose);

			HtmlGenericControl spanLabel = new HtmlGenericControl("span");
			spanLabel.ID = _frameTitleSpanId;
			spanLabel.InnerText = _modalPopupDefaultHeader;
			divHeader.Controls.Add(spanLabel);

			// Container that renders the iframe; scripts get the iframe's client ID through
			// GetIFrameClientId rather than building it themselves.
			FrameModalPopupContainer frameContainer = new FrameModalPopupContainer();
			frameContainer.ID = _frameContainerId;
			popupDiv.Controls.Add(frameContainer);

			// The extender links the popup div to the placeholder span. X=200 and Y=150 are its
			// starting coordinates, and command Left and Top overwrite ext._xCoordinate and
			// ext._yCoordinate on the client before show().
			ModalPopupExtender extender = new ModalPopupExtender();
			extender.ID = _frameExtenderId;
			extender.PopupControlID = _framePopupDivId;
			extender.TargetControlID = _extenderSpanID;
			extender.DropShadow = false;
			extender.X = 200;
			extender.Y = 150;
			extender.BackgroundCssClass = "modalPopupBackground";

            GetPopupDivContainer(cm).Controls.Add(extender);
            
			// Body of the close-popup function (methodName, params). If the update-on-close flag
			// is '1' it is reset to '0' and methodName(params) is evaluated, with any exception
			// swallowed; the extender is hidden in every case. With the flag at '0', closing only
			// hides the popup.
			StringBuilder sbRefreshParent = new StringBuilder();
            sbRefreshParent.AppendFormat("if({0} && {0} == '1')", _updateOnCloseID);
            sbRefreshParent.Append("{");
            sbRefreshParent.AppendFormat("{0} = '0';", _updateOnCloseID);
            sbRefreshParent.Append("try{eval(methodName + '(params);');}catch(ex){;}");
            sbRefreshParent.Append("}");

            // The extender's ClientID is read after it joins the control tree, so the $find lookup
            // uses the rendered ID.
            sbRefreshParent.AppendFormat("var obj=$find('{0}'); if(obj) {{ obj.hide(); }}", extender.ClientID);

			RegisterCloseFramePopupMethod(Sender, sbRefreshParent.ToString());

			// divLoading is already in the tree, so its ClientID is final here.
			// RegisterActionHandlersScript runs last because it finds the popup, header, title,
			// close div and extender by ID and would get nulls before they exist.
			RegisterCloseLoadingScript(pageInstance, divLoading);
			RegisterOpenLoadingScript(pageInstance, divLoading);

			// Script for different ActionType
			RegisterActionHandlersScript(pageInstance, cm);

			// Keyed on the page type, so several managers on one page emit the stylesheet link
			// once.
			if (!cm.Page.ClientScript.IsClientScriptBlockRegistered(cm.Page.GetType(), _cssGuid))
			{
				cm.Page.ClientScript.RegisterClientScriptBlock(cm.Page.GetType(), _cssGuid, String.Format("<link type='text/css' rel='stylesheet' href='{0}' />", cm.Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.CommandManager2.McHandler.ModalPopupStyle.css")));
			}

		}

		/// <summary>
		/// Adds the command handler.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="Command">The command.</param>
		/// <param name="Argument">The argument.</param>
		/// <returns></returns>
		public object AddCommandHandler(Object Sender, Object Command, Object Argument)
		{
			// Returns the CommandParameters to use for the command, or null when the manager, the
			// item or its XML definition is missing.
			CommandManager cm = (CommandManager)Sender;
			if (cm == null)
				return null;

			CommandItem ci = (CommandItem)Command;
			if (ci == null)
				return null;

			XmlCommand currentXmlCommand = XmlCommand.GetCommandByName(ci.ClassName, ci.ViewName, ci.PlaceName, ci.CommandName);
			if (currentXmlCommand == null)
				return null;

			// A null Argument gets fresh parameters named after the XML command, so callers always
			// receive an object when the command exists.
			CommandParameters cp = (CommandParameters)Argument;
			if (cp == null)
				cp = new CommandParameters(currentXmlCommand.CommandName);
			 
			// A command with a DependCommand also registers that command on the same manager,
			// class, view and place, so its client script and postback handling exist on the page.
			if(!String.IsNullOrEmpty(currentXmlCommand.DependCommand))
			{
				cm.AddCommand(ci.ClassName, ci.ViewName, ci.PlaceName, currentXmlCommand.DependCommand );
            }

			// The static XML Params travel under the fixed key _commandParamsKey; Dictionary.Add
			// throws ArgumentException if the supplied arguments already hold that key.
			if(!String.IsNullOrEmpty(currentXmlCommand.Params))
			{
				if (cp.CommandArguments == null)
					cp.CommandArguments = new Dictionary<string, string>();
				cp.CommandArguments.Add("_commandParamsKey", currentXmlCommand.Params);
			}
			return cp;
        }

		/// <summary>
		/// Determines whether the command is enabled.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="Command">The command.</param>
		/// <param name="Argument">The argument.</param>
		/// <returns></returns>
		public bool IsCommandEnableHandler(Object Sender, Object Command, Object Argument)
		{
			// Enabled is the default: a missing item, a missing XML command, a missing
			// EnableHandler, or a handler object that is not an ICommandEnableHandler all yield
			// true.
			CommandManager cm = (CommandManager)Sender;

			CommandItem ci = (CommandItem)Command;
			if (ci == null)
				return true;

			XmlCommand currentXmlCommand = XmlCommand.GetCommandByName(ci.ClassName, ci.ViewName, ci.PlaceName, ci.CommandName);
			if (currentXmlCommand == null)
				return true;

			// Starts from the XML EnableHandlerParameters; arguments passed in then overwrite
			// matching keys through the indexer, so callers win over XML defaults.
			CommandParameters cp = new CommandParameters(ci.CommandName, currentXmlCommand.EnableHandlerParameters);
			CommandParameters argParams = Argument as CommandParameters;
			if (argParams != null)
			{
				foreach (string key in argParams.CommandArguments.Keys)
				{
					cp.CommandArguments[key] = argParams.CommandArguments[key];
				}
			}

			// Add, not the indexer: if a passed argument already used _commandParamsKey, this
			// throws ArgumentException.
			if (!String.IsNullOrEmpty(currentXmlCommand.Params))
				cp.CommandArguments.Add("_commandParamsKey", currentXmlCommand.Params);

			bool isEnabled = true;
			if (!String.IsNullOrEmpty(currentXmlCommand.EnableHandler))
			{
				// The handler is created from its type name in the XML on every call, so no
				// handler instance is kept between checks.
				object o = AssemblyUtil.LoadObject(currentXmlCommand.EnableHandler);
				if (o is ICommandEnableHandler)
					isEnabled = ((ICommandEnableHandler)o).IsEnable(cm, cp);
			}
			return isEnabled;
		}

		/// <summary>
		/// Gets the client script that executes the command.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="Command">The command.</param>
		/// <returns></returns>
		public string GetCommandScriptHandler(Object Sender, Object Command)
		{
			// ";" is returned when nothing can be generated, giving callers a harmless empty
			// statement to embed.
			string result = ";";

			CommandItem ci = (CommandItem)Command;
			if (ci == null)
				return result;

			XmlCommand currentXmlCommand = XmlCommand.GetCommandByName(ci.ClassName, ci.ViewName, ci.PlaceName, ci.CommandName);
			if (currentXmlCommand == null)
				return result;

			CommandManager cm = (CommandManager)Sender;
			if (cm == null)
				return result;

			string script = String.Empty;
			StringBuilder sb = new StringBuilder();
			// Each case builds script that expects a client variable named params (the serialized
			// CommandParameters) to be in scope where the script runs.
			switch (currentXmlCommand.CommandType)
			{
				case XmlCommandType.ServerAction:
					// Posts back to the manager itself; PostBackHandler then runs the command's
					// server handler.
					script = String.Format("__doPostBack('{0}', params)", cm.UniqueID);
					break;
				case XmlCommandType.Navigate:
					// Only the path before "?" goes through ResolveClientUrl, so the query string
					// is kept as written. For example "~/Edit.aspx?id=[ClientParam:Id]" becomes
					// the page-relative path plus "?id=[ClientParam:Id]", and placeholders are
					// filled in on the client by the parse function.
					string url = PathTemplateResolver.ResolveAll(currentXmlCommand.Url);
					string resolvedUrl = "";
					if (url.IndexOf("?") >= 0)
					{
						string pureUrl = url.Substring(0, url.IndexOf("?"));
						string query = url.Substring(url.IndexOf("?"));
						resolvedUrl = cm.Page.ResolveClientUrl(pureUrl) + query;
					}
					else
						resolvedUrl = cm.Page.ResolveClientUrl(url);

					sb.Append("var url = '");
					sb.Append(resolvedUrl);
					sb.Append("';");
					sb.AppendFormat("url = {0}(url, params);", _parseUrlMethodName);
					// With a Target, the URL loads into the element of that ID if one exists,
					// otherwise the whole window navigates.
					if (String.IsNullOrEmpty(currentXmlCommand.Target))
					{
						sb.Append("window.location.href=url;");
					}
					else
					{
						sb.Append("var target = '");
						sb.Append(currentXmlCommand.Target);
						sb.Append("';");
						sb.Append("var iframe = document.getElementById(target);");
						sb.Append("if (iframe)");
						sb.Append("{iframe.setAttribute(\"src\", url);}");
						sb.Append("else");
						sb.Append("{window.location.href=url;}");
					}
					script = sb.ToString();
					break;
				case XmlCommandType.ClientAction:
					// Client script is emitted as resolved, with no escaping, since it is code
					// rather than a string literal.
					sb.Append(PathTemplateResolver.ResolveAll(currentXmlCommand.ClientScript));
					script = sb.ToString();
					break;
				case XmlCommandType.OpenWindow:
					// Width and Height default to 640 by 480 and are written into the script
					// unquoted, so they must be numeric text.
					string windowWidth = "640";
					if (!String.IsNullOrEmpty(currentXmlCommand.Width))
						windowWidth = currentXmlCommand.Width;
					string windowHeight = "480";
					if (!String.IsNullOrEmpty(currentXmlCommand.Height))
						windowHeight = currentXmlCommand.Height;

					sb.AppendFormat("var w={0};", windowWidth);
					sb.AppendFormat("var h={0};", windowHeight);
					// Without Left or Top the window is centred on the screen; on a 1280 by 1024
					// screen with the defaults, l = (1280 - 640) / 2 = 320 and t = (1024 - 480) /
					// 2 = 272.
					if (!String.IsNullOrEmpty(currentXmlCommand.Left))
						sb.AppendFormat("var l = {0};", currentXmlCommand.Left);
					else
						sb.Append("var l = (screen.width - w) / 2;");
					if (!String.IsNullOrEmpty(currentXmlCommand.Top))
						sb.AppendFormat("var t = {0};", currentXmlCommand.Top);
					else
						sb.Append("var t = (screen.height - h) / 2;");

					// Resize and Scroll become 1 or 0 in the window feature string, and top and
					// left are concatenated on the client from t and l.
					sb.Append("winprops = 'resizable=");
					sb.Append(currentXmlCommand.Resize ? "1" : "0");
					sb.Append(", scrollbars=");
					sb.Append(currentXmlCommand.Scroll ? "1" : "0");
					sb.Append(", height=");
					sb.Append(windowHeight);
					sb.Append(", width=");
					sb.Append(windowWidth);
					sb.Append(", top=' + t + ',left='+l;");
					// Appends the declaration of the client variable url, with refreshName added
					// and placeholders resolved, which window.open then uses.
					sb.Append(GetUrlForOpenWindow(Sender, currentXmlCommand));
					sb.Append("var f = window.open(url, '_blank', winprops);");
					script = sb.ToString();
					break;
				case XmlCommandType.OpenFrameModalPopup:
					// These lookups find the controls created by RegisterInfrastructure, which
					// must therefore have run on this page first.
					Control ext = GetPopupDivContainer(cm).FindControl(_frameExtenderId);
					string iframeId = "";
					Control popupDiv = GetPopupDivContainer(cm).FindControl(_framePopupDivId);
					if (popupDiv != null)
					{
						Control ic = popupDiv.FindControl(_frameContainerId);
						if (ic != null)
						{
							iframeId = ((FrameModalPopupContainer)ic).GetIFrameClientId();
						}
					}

					Control divHeader = popupDiv.FindControl(_frameHeaderDivId);
					Control titleSpan = divHeader.FindControl(_frameTitleSpanId);
					Control closeDiv = divHeader.FindControl(_frameCloseDivId);

					// Shows the loading overlay first; the load listener added below hides it once
					// the iframe finishes loading.
					sb.AppendFormat("{0}();", _openLoadingScript);
					sb.AppendFormat("var iframe = $get('{0}');", iframeId);
					sb.AppendFormat("var iPopup = $get('{0}');", popupDiv.ClientID);
					sb.AppendFormat("var ext = $find('{0}');", ext.ClientID);
					sb.AppendFormat("var headDiv = $get('{0}');", divHeader.ClientID);
					sb.AppendFormat("var spanDiv = $get('{0}');", titleSpan.ClientID);
					sb.AppendFormat("var closeDiv = $get('{0}');", closeDiv.ClientID);

					// Drag picks the header class here and also sets the extender's drag handle
					// further down, so both stay in step.
					if (currentXmlCommand.Drag)
						sb.Append("if(headDiv) {headDiv.setAttribute('class', 'modalPopupHeaderMove');}");
					else
						sb.Append("if(headDiv) {headDiv.setAttribute('class', 'modalPopupHeader');}");

					// The title is read from resources and written into innerHTML inside a
					// single-quoted literal.
					if (!String.IsNullOrEmpty(currentXmlCommand.PopupTitle))
						sb.AppendFormat("if(spanDiv) {{ spanDiv.innerHTML = '{0}'; }}", UtilHelper.GetResFileString(currentXmlCommand.PopupTitle));

					CommandParameters closeParams = new CommandParameters(currentXmlCommand.CommandName);
					// The close listener calls the close-popup function with the command's
					// RefreshMethod, or the default postback refresh when none is given.
					string refreshMethod = String.IsNullOrEmpty(currentXmlCommand.RefreshMethod) ? _openWindowRefreshMethodName : currentXmlCommand.RefreshMethod;
					// Double quotes in the serialized params are written as &quot; so they fit in
					// the quoted string. The parse-URL function decodes them again in its fallback
					// branch.
					sb.AppendFormat("if(closeDiv.addEventListener){{closeDiv.addEventListener('click', function(e) {{ {0}('{1}', '{2}') }}, false);}}else{{closeDiv.attachEvent('onclick', function(e) {{ {0}('{1}', '{2}') }});}}", _closePopupScript, refreshMethod, closeParams.ToString().Replace("\"", "&quot;"));

					// Width, Height, Left and Top are applied only when they parse as positive
					// integers; blank, zero, negative or non-numeric values keep the current popup
					// size or extender position.
					if (!String.IsNullOrEmpty(currentXmlCommand.Width))
					{
						int popupWidth = 0;
						if (int.TryParse(currentXmlCommand.Width, out popupWidth) && popupWidth > 0)
							sb.AppendFormat("if(iPopup){{iPopup.style.width = '{0}px';}}", popupWidth);
					}

					if (!String.IsNullOrEmpty(currentXmlCommand.Height))
					{
						int popupHeight = 0;
						if (int.TryParse(currentXmlCommand.Height, out popupHeight) && popupHeight > 0)
						{
							sb.AppendFormat("if(iPopup){{iPopup.style.height = '{0}px';}}", popupHeight);
							// The iframe is made 26 pixels shorter than the popup; a Height of 400
							// gives a 374px iframe.
							sb.AppendFormat("if(iframe){{iframe.setAttribute('height', '{0}px');}}", (popupHeight - 26).ToString());
						}
					}

					// addEventListener with a fallback to attachEvent, so the loading overlay is
					// hidden on browsers that support only one of them.
					sb.AppendFormat("if(iframe.addEventListener){{iframe.addEventListener('load', {0}, false);}}else{{iframe.attachEvent('onload', {0});}}", _closeLoadingScript);
					// The URL carries refreshName, closeFramePopup and dependRefreshCommand, which
					// the framed page reads to call back into this page.
					sb.Append(GetUrlForOpenWindow(Sender, currentXmlCommand));
					sb.Append("iframe.setAttribute('src', url);");

					// Position and drag settings are written straight into the extender's internal
					// fields before show(), and only if $find located the extender.
					sb.Append("if (ext){");
					if (!String.IsNullOrEmpty(currentXmlCommand.Left))
					{
						int popupLeft = 0;
						if (int.TryParse(currentXmlCommand.Left, out popupLeft) && popupLeft > 0)
							sb.AppendFormat("ext._xCoordinate = {0};", popupLeft);
					}
					if (!String.IsNullOrEmpty(currentXmlCommand.Top))
					{
						int popupTop = 0;
						if (int.TryParse(currentXmlCommand.Top, out popupTop) && popupTop > 0)
							sb.AppendFormat("ext._yCoordinate = {0};", popupTop);
					}

					if (currentXmlCommand.Drag)
						sb.AppendFormat("ext._PopupDragHandleControlID = '{0}';ext._dragHandleElement = $get(ext._PopupDragHandleControlID);ext._Drag = true;", divHeader.ClientID);
					else
						sb.Append("ext._PopupDragHandleControlID = null;ext._dragHandleElement = null;ext._Drag = false;");

					sb.Append("ext.show();}");
					script = sb.ToString();
					break;
				default:
					script = "return false";
					break;
			}

			// Every result is wrapped in the optional guards. For example BeforeClientScript
			// "check" and ConfirmationText "Sure?" give "if(!check(params)){ return;}if
			// (confirm('Sure?')){ <script>;}".
			if (!String.IsNullOrEmpty(script))
			{
				StringBuilder sbResult = new StringBuilder();
				if (!String.IsNullOrEmpty(currentXmlCommand.BeforeClientScript))
					sbResult.AppendFormat("if(!{0}(params)){{ return;}}", currentXmlCommand.BeforeClientScript);

				if (!String.IsNullOrEmpty(currentXmlCommand.ConfirmationText))
					sbResult.Append("if (confirm('" + HttpUtility.JavaScriptStringEncode(UtilHelper.GetResFileString(currentXmlCommand.ConfirmationText)) + "')){ ");

				sbResult.Append(script);
				sbResult.Append(";");

				if (!String.IsNullOrEmpty(currentXmlCommand.ConfirmationText))
					sbResult.Append("}");

				result = sbResult.ToString();
			}
			return result;
		}

	    /// <summary>
	    /// Generates the Confirm script
	    /// </summary>
	    /// <returns></returns>
	    static string GenerateConfirmScript()
	    {
            // Shared preamble of each client handler. beforeClientScript is evaluated with params
            // as a quoted string: false cancels, true continues, and any other return value
            // replaces params. A non-empty confirmation then prompts and cancels on refusal.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("if (staticParams.beforeClientScript != '') { ");
            sb.AppendLine("var _result = eval(staticParams.beforeClientScript+'(' +\"'\" + params +\"'\" +')'); ");
            sb.AppendLine("if (_result === false) return;");
            sb.AppendLine("if (_result !== true) params = _result;");
            sb.AppendLine("}");
            sb.AppendLine("if (staticParams.confirmation != '') { if (!confirm(staticParams.confirmation)) { return; }  }");
	        return sb.ToString();
	    }

	    /// <summary>
		/// Registers Server-Side, Navigation and OpenWindow action type handler scripts.
		/// </summary>
		/// <param name="pageInstance">The page instance.</param>
		/// <param name="cm">The cm.</param>
		static void RegisterActionHandlersScript(Page pageInstance, CommandManager cm)
		{
			// Builds five client functions, one per command type, each taking (params,
			// staticParams). The staticParams keys they read (uniqueId, clientScript, url, target,
			// width, height, left, top, drag, title, refreshCommand, autoHeightResize, resize,
			// scroll, confirmation, beforeClientScript) are the dictionary keys
			// GenerateClientCommand fills.
			StringBuilder sb = new StringBuilder();

            sb.AppendFormat("function {0}(params, staticParams)", _serverActionHandler);
			sb.AppendLine("{");
            sb.Append(GenerateConfirmScript());
            // Posts back to the manager's UniqueID, the same target the inline ServerAction script
            // uses.
            sb.Append("if (staticParams.uniqueId) { __doPostBack(staticParams.uniqueId, params);} else { alert('staticParams.uniqueId is NULL'); }");
			sb.AppendLine("}");

            sb.AppendFormat("function {0}(params, staticParams)", _clientActionHandler);
			sb.AppendLine("{");
            sb.Append(GenerateConfirmScript());
            // The client script is passed through the parse function, so [ClientParam:...] and
            // [ClientFunction:...] placeholders work in scripts as in URLs; an empty result is not
            // evaluated.
            sb.Append("var script = staticParams.clientScript;");
            sb.AppendFormat("script = {0}(script, params);", _parseUrlMethodName);
            sb.AppendLine("if (script) {");
            sb.AppendLine("eval(script); ");
            sb.AppendLine("} else {");
			sb.AppendLine("}");
			sb.AppendLine("}");

            sb.AppendFormat("function {0}(params, staticParams)", _navigateActionHandler);
			sb.AppendLine("{");
            sb.Append(GenerateConfirmScript());
            sb.Append("var url = staticParams.url;");
            sb.AppendFormat("url = {0}(url, params);", _parseUrlMethodName);
            sb.AppendLine("if (staticParams.target != null && staticParams.target != '') {");
            sb.AppendLine("var target = staticParams.target;");
            sb.AppendLine("var iframe = document.getElementById(target);");
            sb.AppendLine("if (iframe)");
            sb.AppendLine("{iframe.setAttribute(\"src\", url);}");
            sb.AppendLine("else");
            sb.AppendLine("{window.location.href=url;}");
            sb.AppendLine("} else {");
            sb.AppendLine("window.location.href=url;}");
            sb.AppendLine("}");

            // The popup handler embeds the same control client IDs as the inline popup script, so
            // the popup controls must already be in the tree when this runs.
            sb.AppendFormat("function {0}(params, staticParams)", _iframepopupHandler);
			sb.AppendLine("{");
            sb.Append(GenerateConfirmScript());

			Control ext = GetPopupDivContainer(cm).FindControl(_frameExtenderId);
			Control popupDiv = GetPopupDivContainer(cm).FindControl(_framePopupDivId);
			string iframeId = "";
			if (popupDiv != null)
			{
				Control ic = popupDiv.FindControl(_frameContainerId);
				if (ic != null)
				{
					iframeId = ((FrameModalPopupContainer)ic).GetIFrameClientId();
				}
			}

			Control divHeader = popupDiv.FindControl(_frameHeaderDivId);
			Control titleSpan = divHeader.FindControl(_frameTitleSpanId);
			Control closeDiv = divHeader.FindControl(_frameCloseDivId);


			sb.AppendFormat("{0}();", _openLoadingScript);

			sb.AppendFormat("var iframe = $get('{0}');", iframeId);
			sb.AppendFormat("var iPopup = $get('{0}');", popupDiv.ClientID);
			sb.AppendFormat("var ext = $find('{0}');", ext.ClientID);
			sb.AppendFormat("var headDiv = $get('{0}');", divHeader.ClientID);
			sb.AppendFormat("var spanDiv = $get('{0}');", titleSpan.ClientID);
			sb.AppendFormat("var closeDiv = $get('{0}');", closeDiv.ClientID);
            // Starts with the default refresh function; a non-empty staticParams.refreshCommand
            // replaces it before the close listener is attached.
            sb.AppendFormat("var refreshMethod = '{0}';", _openWindowRefreshMethodName);
            sb.AppendFormat("staticParams.url = {0}(staticParams.url, params);", _parseUrlMethodName);

            sb.AppendLine("if (staticParams.drag) { headDiv.className = 'modalPopupHeaderMove'; } else {headDiv.className = 'modalPopupHeader';}");
			sb.AppendLine("if (staticParams.title) { spanDiv.innerHTML = staticParams.title; }");

			sb.AppendLine("if (staticParams.refreshCommand && staticParams.refreshCommand != '') { refreshMethod = staticParams.refreshCommand; }");
            sb.AppendFormat("if(closeDiv.addEventListener){{ closeDiv.addEventListener('click', function(e) {{ {0}(refreshMethod, params) }}, false);}}else{{ closeDiv.attachEvent('onclick', function(e) {{ {0}(refreshMethod, params) }});}}", _closePopupScript);

			// Empty width or height keep the popup size; a height of 400 sets a 400px popup and a
			// 374px iframe, matching the inline version.
			sb.AppendLine("if (staticParams.width != '') { if(iPopup){iPopup.style.width = staticParams.width + 'px';} }");
			sb.AppendLine("if(iPopup && staticParams.height != ''){iPopup.style.height = staticParams.height + 'px';}");
            sb.AppendLine("if(iframe && staticParams.height != ''){iframe.setAttribute('height',  staticParams.height - 26 + 'px');}");
            sb.AppendFormat("if(iframe.addEventListener){{iframe.addEventListener('load', {0}, false);}}else{{iframe.attachEvent('onload', {0});}}", _closeLoadingScript);

            // The iframe is loaded only when a URL is present; otherwise the loading overlay stays
            // visible over the previous content.
            sb.AppendLine("if (staticParams.url != '') { iframe.setAttribute('src', staticParams.url); }");

            sb.AppendLine("if (ext) {");
			sb.AppendLine("if (staticParams.left != '') ext._xCoordinate = parseInt(staticParams.left);");
            // Unlike the inline version, top is offset by the scroll position of the popup div,
            // the header's parent, and left and top are parsed with parseInt rather than checked
            // for being positive.
            sb.AppendLine("if (staticParams.top != '') { ext._yCoordinate = headDiv.parentNode.scrollTop + parseInt(staticParams.top); }");

            sb.AppendLine("if (staticParams.drag === true) {");
            sb.AppendFormat("ext._PopupDragHandleControlID = '{0}';ext._dragHandleElement = $get(ext._PopupDragHandleControlID);ext._Drag = true;", divHeader.ClientID);
			sb.AppendLine("} else {");
            sb.AppendLine("ext._PopupDragHandleControlID = null;ext._dragHandleElement = null;ext._Drag = false;}");

			sb.AppendLine("ext.show();}");
            // Auto-resize runs after show(), so the popup's offsetTop and offsetHeight reflect its
            // displayed position.
            sb.AppendFormat("if (staticParams.autoHeightResize) {{ {0}(iframe, headDiv.parentNode); }}", _autoHeightFrameResizeHandler);
			sb.AppendLine("}");

			sb.AppendFormat("function {0}(params, staticParams)", _openWindowHandler);
			sb.AppendLine("{");
            sb.Append(GenerateConfirmScript());
			// Defaults match the inline OpenWindow script: 640 by 480, centred, not resizable and
			// without scrollbars.
			sb.AppendLine("var w=640;");
			sb.AppendLine("var h=480;");
			sb.AppendLine("var l = (screen.width - w) / 2;");
			sb.AppendLine("var t = (screen.height - h) / 2;");
			sb.AppendLine("var resize = 0;");
			sb.AppendLine("var scroll = 0;");

			// An empty URL shows an alert but the function goes on and still calls window.open.
			sb.AppendLine("if (staticParams.url == null || staticParams.url == '') alert('staticParams.url is NULL');");

			sb.AppendLine("if (staticParams.width != '') w = parseInt(staticParams.width);");
			sb.AppendLine("if (staticParams.height != '') h = parseInt(staticParams.height);");
			sb.AppendLine("if (staticParams.left != '') l = parseInt(staticParams.left);");
			sb.AppendLine("if (staticParams.top != '') t = parseInt(staticParams.top);");
			sb.AppendLine("if (staticParams.scroll != '') scroll = parseInt(staticParams.scroll);");
			sb.AppendLine("if (staticParams.resize != '') resize = parseInt(staticParams.resize);");

			sb.AppendLine("var winprops = 'resizable='+resize+', scrollbars='+scroll+', height='+h+', width='+w+', top='+t+',left='+l;");
            sb.AppendFormat("staticParams.url = {0}(staticParams.url, params);", _parseUrlMethodName);
            sb.AppendLine("var f = window.open(staticParams.url, '_blank', winprops);");
			sb.AppendLine("}");

			// The auto-resize function is registered only together with the handler block, so it
			// is emitted once; its own key is random and would not prevent repeats.
			if (!pageInstance.ClientScript.IsStartupScriptRegistered(_actionHandlersUid))
			{
				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), _actionHandlersUid, sb.ToString(), true);
                RegisterAutoResizeFrameScript(pageInstance);
			}

		}

        /// <summary>
        /// Client function that fits the popup inside the first form. If the popup's bottom passes
        /// the form's height it is moved to top 10px; if it still overflows, the popup gets the
        /// form height minus 20 and the iframe minus 46. With a 600px form that is 580px and 554px.
        /// </summary>
        static void RegisterAutoResizeFrameScript(Page page)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("function {0}(iframe, container)", _autoHeightFrameResizeHandler);
            sb.Append("{");
            sb.Append("if (iframe && container) {");
            sb.Append("var _form = document.getElementsByTagName('form')[0];");
            sb.Append("if (container.offsetTop + container.offsetHeight > _form.offsetHeight) container.style.top = '10px'; ");
            sb.Append("if (container.offsetTop + container.offsetHeight > _form.offsetHeight) {");
            sb.Append("container.style.height = _form.offsetHeight - 20 + 'px';");
            sb.Append("iframe.setAttribute('height', _form.offsetHeight - 46 + 'px');");
            sb.Append("}");
            sb.Append("}");
            sb.Append("}");

            page.ClientScript.RegisterStartupScript(page.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
        }

		/// <summary>
		/// Posts the back handler.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="Command">The command.</param>
		/// <param name="Argument">The argument.</param>
		public void PostBackHandler(object Sender, object Command, object Argument)
		{
			// Runs when the postback from a ServerAction command or the refresh function reaches
			// the manager; Argument holds the posted CommandParameters.
			CommandManager cm = (CommandManager)Sender;
			if (cm == null)
				return;

			CommandItem ci = (CommandItem)Command;
			if (ci == null)
				return;

			XmlCommand currentXmlCommand = XmlCommand.GetCommandByName(ci.ClassName, ci.ViewName, ci.PlaceName, ci.CommandName);
			if (currentXmlCommand == null)
				return;

			CommandParameters dp = (CommandParameters)Argument;

			// A command without a Handler skips straight to refreshing its update panels.
			if (!String.IsNullOrEmpty(currentXmlCommand.Handler))
			{
				object o = AssemblyUtil.LoadObject(currentXmlCommand.Handler);

				if (o is ICommand)
				{
					// XML HandlerParameters come first and posted arguments are added with Add, so
					// a posted key that repeats an XML key throws ArgumentException.
					CommandParameters cp = new CommandParameters(ci.CommandName, currentXmlCommand.HandlerParameters);
					if(dp != null && dp.CommandArguments != null)
					{
						foreach (string key in dp.CommandArguments.Keys)
						{
							cp.CommandArguments.Add(key, dp.CommandArguments[key] );
						}
					}
					// Added unconditionally, even when Params is null or empty, and it throws if a
					// posted argument already used _commandParamsKey.
					cp.CommandArguments.Add("_commandParamsKey", currentXmlCommand.Params);
					((ICommand)o).Invoke(cm, cp);
				}
				else
				{
					// A Handler type that loads but does not implement ICommand fails loudly
					// rather than being skipped.
					throw new NotSupportedException(String.Format("{0} doesnt implement ICommand", currentXmlCommand.Handler));
				}
			}

			// Each listed update panel is updated after the handler runs, and also when there is
			// no handler.
			foreach (String upId in currentXmlCommand.UpdatePanelIds)
			{
				Mediachase.BusinessFoundation.UtilHelper.UpdatePanelUpdate(cm.Page, upId);
            }
		}

		/// <summary>
		/// Generates the client command.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="Command">The command.</param>
		/// <returns></returns>
		public IClientCommand GenerateClientCommand(Object Sender, Object Command)
		{
			// Returns a ClientCommand made of a handler function name and the staticParams
			// dictionary read by the functions in RegisterActionHandlersScript; null when the
			// item, definition or manager is missing.
			CommandItem ci = (CommandItem)Command;
			if (ci == null)
				return null;

			XmlCommand currentXmlCommand = XmlCommand.GetCommandByName(ci.ClassName, ci.ViewName, ci.PlaceName, ci.CommandName);
			if (currentXmlCommand == null)
				return null;

			CommandManager cm = (CommandManager)Sender;
			if (cm == null)
				return null;

			Dictionary<string, object> parameters = new Dictionary<string, object>();

			string handler = string.Empty;
			// Command types not listed leave handler empty but still receive the confirmation and
			// beforeClientScript entries.
			switch (currentXmlCommand.CommandType)
			{
				case XmlCommandType.ClientAction:
					handler = _clientActionHandler;
                    string clientScript = PathTemplateResolver.ResolveAll(currentXmlCommand.ClientScript);
                    // change " -> ' to prevent JSON exception
                    clientScript = clientScript.Replace('"', '\'');
					parameters.Add("clientScript", clientScript);
					break;
				case XmlCommandType.Navigate:
					handler = _navigateActionHandler;
                    
                    // As in the inline Navigate script, only the part before "?" is resolved and
                    // the query is appended unchanged.
                    string url = PathTemplateResolver.ResolveAll(currentXmlCommand.Url);

                    string urlParameters = "";
	                int s = url.IndexOf("?");
                    if (s >= 0)
                    {
                        string pureUrl = url.Substring(0, url.IndexOf("?"));
                        urlParameters = url.Substring(url.IndexOf("?"));

                        urlParameters = cm.Page.ResolveClientUrl(pureUrl) + urlParameters;
                    }
                    else
                        urlParameters = cm.Page.ResolveClientUrl(url);

					string resultUrl = urlParameters;
					// Double quotes become &quot; in both URL and target. The new Target value is
					// assigned back to the command object, not just to a local copy.
					resultUrl = resultUrl.Replace("\"", "&quot;");
					currentXmlCommand.Target = currentXmlCommand.Target.Replace("\"", "&quot;");

					parameters.Add("target", currentXmlCommand.Target);
					parameters.Add("url", resultUrl);
					break;
				case XmlCommandType.ServerAction:
					handler = _serverActionHandler;
					// The manager's UniqueID is the postback target read by the server action
					// handler.
					parameters.Add("uniqueId", cm.UniqueID);
					break;
				case XmlCommandType.OpenFrameModalPopup:
					handler = _iframepopupHandler;
					parameters.Add("width", currentXmlCommand.Width);
					parameters.Add("height", currentXmlCommand.Height);
					parameters.Add("left", currentXmlCommand.Left);
					parameters.Add("top", currentXmlCommand.Top);
					// drag and autoHeightResize are stored as booleans; the client compares drag
					// with === true, so the serialized value must stay a boolean.
					parameters.Add("drag", currentXmlCommand.Drag);
					// The URL already carries refreshName, closeFramePopup and
					// dependRefreshCommand; its placeholders are resolved on the client when the
					// popup opens.
					parameters.Add("url", GetUrlValueForOpenWindow(Sender, currentXmlCommand));
					parameters.Add("title", UtilHelper.GetResFileString(currentXmlCommand.PopupTitle));
                    parameters.Add("refreshCommand", currentXmlCommand.RefreshMethod);
                    parameters.Add("autoHeightResize", currentXmlCommand.AutoHeightResize);
					break;
				case XmlCommandType.OpenWindow:
					handler = _openWindowHandler;
					parameters.Add("width", currentXmlCommand.Width);
					parameters.Add("height", currentXmlCommand.Height);
					parameters.Add("left", currentXmlCommand.Left);
					parameters.Add("top", currentXmlCommand.Top);
					// Resize and scroll are sent as "1" or "0" strings, which the client parses
					// with parseInt into the window features.
					if (currentXmlCommand.Resize)
						parameters.Add("resize", "1");
					else
						parameters.Add("resize", "0");

					if (currentXmlCommand.Scroll)
						parameters.Add("scroll", "1");
					else
						parameters.Add("scroll", "0");


					parameters.Add("url", GetUrlValueForOpenWindow(Sender, currentXmlCommand));
					break;
			}

            // Both keys are always present, so the confirm preamble can compare them with ''
            // without checking for undefined.
            parameters.Add("confirmation", UtilHelper.GetResFileString(currentXmlCommand.ConfirmationText));
            parameters.Add("beforeClientScript", currentXmlCommand.BeforeClientScript);

			return new ClientCommand(handler, parameters);
		}

		#endregion

		/// <summary>
		/// Returns the holder div added by RegisterInfrastructure, or null when the manager has no
		/// container; FindControl also gives null before that div exists.
		/// </summary>
		private static Control GetPopupDivContainer(CommandManager cm)
		{
            Control result = cm.GetContainer();
            if (result != null)
            {
                result = result.FindControl(_popupDivID);
                return result;
            }
            else
                return result;
		}

		/// <summary>
		/// Gets the URL for window.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="command">The command.</param>
		/// <returns></returns>
		private static string GetUrlValueForOpenWindow(object Sender, XmlCommand command)
		{
			// Builds the plain URL for window and frame popups. For "~/Edit.aspx?id=1" with no
			// RefreshMethod it yields the resolved path plus
			// "?id=1&refreshName=McCommandHandlerRefreshWindow", and a frame popup adds
			// "&closeFramePopup=McCommandHandler_ClosePopup&dependRefreshCommand=" followed by the
			// DependCommand.
			Page pageInstance = ((CommandManager)Sender).Page;

			StringBuilder sb = new StringBuilder();
			string url = PathTemplateResolver.ResolveAll(command.Url);

				string refreshMethodParameter = String.Empty;
                // A RefreshMethod on the command always adds refreshName; without one, a URL that
                // already carries refreshName keeps it, and the default name is added only
                // otherwise.
                if (!string.IsNullOrEmpty(command.RefreshMethod))
                    refreshMethodParameter = "refreshName=" + command.RefreshMethod;
                else if (url.IndexOf("?" + _openWindowRefreshMethodKey + "=") >= 0 || url.IndexOf("&" + _openWindowRefreshMethodKey + "=") >= 0)
                    refreshMethodParameter = String.Empty;
                else
                    refreshMethodParameter = "refreshName=" + _openWindowRefreshMethodName;

                if (!String.IsNullOrEmpty(refreshMethodParameter))
                {
                    if (url.IndexOf("?") >= 0)
                        url = url + "&" + refreshMethodParameter;
                    else
                        url = url + "?" + refreshMethodParameter;															
                }

				// Frame popups also carry the close function name and the dependent command, read
				// back by the close-frame helpers and GetRefreshCommand.
				if (command.CommandType == XmlCommandType.OpenFrameModalPopup)
				{
					url += "&closeFramePopup=" + _closePopupScript;
                    url = url + "&dependRefreshCommand=" + command.DependCommand;
				}

			// The split relies on the URL holding a "?", which the query additions above supply;
			// only the path part is resolved.
			string firstPart = url.Substring(0, url.IndexOf("?"));
            string secondPart = url.Substring(url.IndexOf("?"));

			sb.Append(pageInstance.ResolveClientUrl(firstPart));
			sb.Append(secondPart);

			return sb.ToString();
		}

		/// <summary>
		/// Same URL assembly as GetUrlValueForOpenWindow, but it returns script that declares the
		/// client variable url and passes it through the parse function with params.
		/// </summary>
		private static string GetUrlForOpenWindow(object Sender, XmlCommand command)
		{
			Page pageInstance = ((CommandManager)Sender).Page;

			StringBuilder sb = new StringBuilder();
			string url = PathTemplateResolver.ResolveAll(command.Url);

				string refreshMethodParameter = String.Empty;
                if (!String.IsNullOrEmpty(command.RefreshMethod))
                    refreshMethodParameter = "refreshName=" + command.RefreshMethod;
                else if (url.IndexOf("?" + _openWindowRefreshMethodKey + "=") >= 0 || url.IndexOf("&" + _openWindowRefreshMethodKey + "=") >= 0)
                    refreshMethodParameter = String.Empty;
                else
                    refreshMethodParameter = "refreshName=" + _openWindowRefreshMethodName;

                if (!String.IsNullOrEmpty(refreshMethodParameter))
                {
                    if (url.IndexOf("?") >= 0)
                        url = url + "&" + refreshMethodParameter;
                    else
                        url = url + "?" + refreshMethodParameter;
                }
                
                if (command.CommandType == XmlCommandType.OpenFrameModalPopup)
				{
					url += "&closeFramePopup=" + _closePopupScript;
                    url = url + "&dependRefreshCommand=" + command.DependCommand;
				}

			string firstPart = url.Substring(0, url.IndexOf("?"));
			string secondPart = url.Substring(url.IndexOf("?"));

			// The URL is placed inside a single-quoted literal without escaping.
			sb.Append("var url = '");
			sb.Append(pageInstance.ResolveClientUrl(firstPart));
			sb.Append(secondPart);
			sb.Append("';");
            sb.AppendFormat("url = {0}(url, params);", _parseUrlMethodName);

			return sb.ToString();
		}

        /// <summary>
        /// Registers the parse URL method.
        /// </summary>
        /// <param name="Sender">The sender.</param>
		private static void RegisterParseUrlMethod(object Sender)
		{
			// Emits the client function that fills URL placeholders from params. For example, url
			// "Edit.aspx?id=[ClientParam:ObjectId]" with params
			// {"CommandArguments":{"ObjectId":"7"}} returns "Edit.aspx?id=7"; an argument that is
			// not present becomes an empty string.
			Page pageInstance = ((CommandManager)Sender).Page;

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("function {0}(url, params){{", _parseUrlMethodName);
			sb.Append("try{");

            sb.Append("var obj;");

            // For IE
            sb.Append("try{");
            // params is first read as plain JSON with the client serializer.
            sb.Append("obj = Sys.Serialization.JavaScriptSerializer.deserialize(params);");
            // If plain deserialization fails, the params are taken as URL-encoded with &quot; for
            // quotes. They are decoded and parsed again.
            sb.Append("}catch(ex){var re = /&quot;/g;params = decodeURIComponent(params.replace(/\\+/g, \" \").replace(re, '\"'));obj = Sys.Serialization.JavaScriptSerializer.deserialize(params);}");

            // s is a working copy cut to start at each placeholder found; both url and s are
            // updated, so the search resumes after the text just replaced.
            sb.Append("var s = url;");
            sb.Append("var i = s.indexOf('[ClientParam:');");
            sb.Append("while(i>=0)");
            sb.Append("{");
            sb.Append("s = s.substr(i);");
            sb.Append("var str = s.substr(0, s.indexOf(']') + 1);");
            // The name between ':' and ']' is looked up in obj.CommandArguments; a
            // [ClientFunction:fn] placeholder instead calls fn(params) and inserts its return
            // value.
            sb.Append("var xxx = str.substr(str.indexOf(':') + 1, str.indexOf(']') - str.indexOf(':') - 1);");
            sb.Append("eval('var xxxValue=obj.CommandArguments[\"' + xxx+'\"];');");
			sb.Append("if(typeof(xxxValue) == 'undefined'){xxxValue='';}");
            sb.Append("url = url.replace(str, xxxValue);");
            sb.Append("s = s.replace(str, xxxValue);");
            sb.Append("i = s.indexOf('[ClientParam:');");
            sb.Append("}");

            sb.Append("var j = s.indexOf('[ClientFunction:');");
            sb.Append("while(j>=0)");
            sb.Append("{");
            sb.Append("s = s.substr(j);");
            sb.Append("var fstr = s.substr(0, s.indexOf(']') + 1);");
            sb.Append("var yyy = fstr.substr(fstr.indexOf(':') + 1, fstr.indexOf(']') - fstr.indexOf(':') - 1);");
            sb.Append("eval('var yyyValue=' + yyy+'(params);');");
            sb.Append("if(typeof(yyyValue) == 'undefined'){yyyValue='';}");
            sb.Append("url = url.replace(fstr, yyyValue);");
            sb.Append("s = s.replace(fstr, yyyValue);");
            sb.Append("j = s.indexOf('[ClientFunction:');");
            sb.Append("}");


			sb.Append("}");
			// Any error shows an alert and the URL is returned with whatever substitutions were
			// made before the failure.
			sb.Append("catch(e){alert('error: ' + e.description);}");
			sb.Append("return url;");
			sb.Append("}");

			// Registered once per page under the fixed key, so every generated script and handler
			// shares a single definition.
			if (!pageInstance.ClientScript.IsStartupScriptRegistered(_parseUrlMethodGuid))
			{
				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), _parseUrlMethodGuid, sb.ToString(), true);
			}
		}


	/// <summary>
	/// Registers the Refresh window method which is called after opening a popup window.
	/// </summary>
	/// <param name="Sender">The sender.</param>
	static void RegisterRefreshWindowMethod(Object Sender)
	{
		// Default refresh method, reached from popups through refreshName: it posts back to the
		// manager with the params it receives, so PostBackHandler runs again on the opener or
		// parent page.
		Page pageInstance = ((CommandManager)Sender).Page; 

		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("function {0}(params){{", _openWindowRefreshMethodName);
		sb.AppendFormat("__doPostBack('{0}', params);", ((Control)Sender).UniqueID);
		sb.Append("}");

		if (!pageInstance.ClientScript.IsStartupScriptRegistered(_openWindowRefreshMethodGuid))
		{
			pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), _openWindowRefreshMethodGuid, sb.ToString(), true);
		}
	}


		/// <summary>
		/// Registers the close frame popup method.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		/// <param name="script">The script.</param>
		static void RegisterCloseFramePopupMethod(Object Sender, string script)
		{
		  // Wraps the body built in RegisterInfrastructure into a function (methodName, params),
		  // registered once per page; the close button and the frame page's close script both call
		  // it.
		  Page pageInstance = ((CommandManager)Sender).Page; 

		  StringBuilder sb = new StringBuilder();

      sb.AppendFormat("function {0}(methodName, params){{", _closePopupScript);
      sb.Append(script);
      sb.Append("}");

		  if (!pageInstance.ClientScript.IsStartupScriptRegistered(_closePopupScriptUid))
		  {
			  pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), _closePopupScriptUid, sb.ToString(), true);
		  }
		}


    /// <summary>
    /// Registers the update on close.
    /// </summary>
    /// <param name="Sender">The sender.</param>
	static void RegisterUpdateOnCloseVariable(Object Sender)
	{
		 // Declares the update-on-close flag as '0' at page start.
		 // RegisterRefreshParentFromFrameScript sets it to '1' from inside the frame, and the
		 // close-popup function checks it.
		 Page pageInstance = ((CommandManager)Sender).Page;

        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("var {0}='0';", _updateOnCloseID);
		 if (!pageInstance.ClientScript.IsStartupScriptRegistered("_updateOnCloseUid"))
		 {
			 pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), "_updateOnCloseUid", sb.ToString(), true);
		 }
	}

		/// <summary>
		/// Registers the close loading script.
		/// </summary>
		/// <param name="pageInstance">The page instance.</param>
		/// <param name="div1">The loading div.</param>
		static void RegisterCloseLoadingScript(Page pageInstance, HtmlGenericControl div1)
		{
			// Defines a function that hides the loading overlay by its ClientID; the iframe's load
			// listener calls it.
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("function {0}(){{", _closeLoadingScript);
			sb.AppendFormat("var obj = document.getElementById('{0}');", div1.ClientID);
			sb.Append("if(obj) obj.style.display = 'none';");
			sb.Append("}");

			if (!pageInstance.ClientScript.IsStartupScriptRegistered(_closeLoadingScriptUid))
			{
				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), _closeLoadingScriptUid, sb.ToString(), true);
			}
		}


		/// <summary>
		/// Registers the open loading script.
		/// </summary>
		/// <param name="pageInstance">The page instance.</param>
		/// <param name="div1">The div1.</param>
		static void RegisterOpenLoadingScript(Page pageInstance, HtmlGenericControl div1)
		{
			// Defines a function that shows the loading overlay again; every popup open calls it
			// before setting the iframe source.
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("function {0}(){{", _openLoadingScript);
			sb.AppendFormat("var obj = document.getElementById('{0}');", div1.ClientID);
			sb.Append("if(obj) obj.style.display = '';");
			sb.Append("}");

			if (!pageInstance.ClientScript.IsStartupScriptRegistered(_openLoadingScriptUid))
			{
				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), _openLoadingScriptUid, sb.ToString(), true);
			}
		}

		/// <summary>
		/// Registers the close opened window script.
		/// </summary>
		/// <param name="pageInstance">The page instance.</param>
		/// <param name="sParams">The s params.</param>
		public static void RegisterCloseOpenedWindowScript(Page pageInstance, string sParams)
		{
			// Runs on the page opened by window.open. It acts only when the request carries
			// refreshName, which the URL builders add, and then calls that function on
			// window.opener with sParams in single quotes before closing the window.
			if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
			{
				//register refresh script and close script
				StringBuilder sb = new StringBuilder();
				sb.Append("window.opener.");
				sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey]));
                sb.Append("(");
				if (!String.IsNullOrEmpty(sParams))
				{
					sb.Append("'");
					sb.Append(sParams);
					sb.Append("'");
				}
				else
					sb.Append("''");

				// The window closes after 1000 ms, or 2000 ms when the reported browser name
				// contains "gecko", which leaves the opener's refresh call time to run first.
				string time = "1000";
				if (pageInstance.Request.Browser.Browser.ToLower().IndexOf("gecko") >= 0)
				{
					time = "2000";
				}
                sb.AppendFormat(");setTimeout('window.close()', {0});", time);
				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
			}
		}


        /// <summary>
        /// Registers the close opened frame script.
        /// </summary>
        /// <param name="pageInstance">The page instance.</param>
        /// <param name="sParams">The s params.</param>
		public static void RegisterCloseOpenedFrameScript(Page pageInstance, string sParams)
		{
			// Runs on the page inside the frame popup: it calls the parent's refresh function with
			// sParams, then the parent function named by closeFramePopup with no arguments, which
			// hides the popup.
			if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
			{
				//register refresh script and close script
				StringBuilder sb = new StringBuilder();
				sb.Append("window.parent.");
                sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey]));
                sb.Append("(");
                if (!String.IsNullOrEmpty(sParams))
                {
                    sb.Append("'");
                    sb.Append(sParams);
                    sb.Append("'");
                }
                else
                    sb.Append("''");
                sb.Append(");");
				sb.Append("window.parent.");
                sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_framePopupCloseMethodKey]));
				sb.Append("();");
				// With a ScriptManager present the script is registered through it, so it also
				// reaches the browser after partial postbacks; otherwise the page's ClientScript
				// is used.
				if (ScriptManager.GetCurrent(pageInstance) != null)
					ScriptManager.RegisterStartupScript(pageInstance, pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
				else
					pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
			}
		}

        /// <summary>
        /// Registers the close opened frame script.
        /// </summary>
        /// <param name="pageInstance">The page instance.</param>
        /// <param name="sParams">The s params.</param>
        /// <param name="refreshParent">if set to <c>true</c> [refresh parent].</param>
        public static void RegisterCloseOpenedFrameScript(Page pageInstance, string sParams, bool refreshParent)
        {
            // Same as the two-argument overload, but refreshParent false skips the refresh call
            // and only closes the popup.
            if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
            {
                //register refresh script and close script
                StringBuilder sb = new StringBuilder();
                if (refreshParent)
                {
                    sb.Append("window.parent.");
                    sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey]));
                    sb.Append("(");
                    if (!String.IsNullOrEmpty(sParams))
                    {
                        sb.Append("'");
                        sb.Append(sParams);
                        sb.Append("'");
                    }
                    else
                        sb.Append("''");
                    sb.Append(");");
                }
                sb.Append("window.parent.");
                sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_framePopupCloseMethodKey]));
                sb.Append("();");
                if (ScriptManager.GetCurrent(pageInstance) != null)
                    ScriptManager.RegisterStartupScript(pageInstance, pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
                else
                    pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
            }
        }


    /// <summary>
    /// Gets the close opened window script.
    /// </summary>
    /// <param name="pageInstance">The page instance.</param>
    /// <param name="sParams">The s params.</param>
    /// <returns></returns>
		public static string GetCloseOpenedWindowScript(Page pageInstance, string sParams)
		{
			// Returns the same script as RegisterCloseOpenedWindowScript instead of registering
			// it, so it can be attached to a control; empty when no refreshName is in the request.
			if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
			{
				//register refresh script and close script
				StringBuilder sb = new StringBuilder();
				sb.Append("window.opener.");
                sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey]));
                sb.Append("(");
                if (!String.IsNullOrEmpty(sParams))
                {
                    sb.Append("'");
                    sb.Append(sParams);
                    sb.Append("'");
                }
                else
                    sb.Append("''");

				string time = "1000";
				if (pageInstance.Request.Browser.Browser.ToLower().IndexOf("gecko") >= 0)
				{
					time = "2000";
				}
                sb.AppendFormat(");setTimeout('window.close()', {0});", time);
				return sb.ToString();
			}
			return String.Empty;
		}

    /// <summary>
    /// Gets the close opened frame script.
    /// </summary>
    /// <param name="pageInstance">The page instance.</param>
    /// <param name="sParams">The s params.</param>
    /// <returns></returns>
		public static string GetCloseOpenedFrameScript(Page pageInstance, string sParams)
		{
			// Shorthand for refreshing the parent and closing, with no trailing return statement.
			return GetCloseOpenedFrameScript(pageInstance, sParams, true, false);
		}

        /// <summary>
        /// Gets the close opened frame script.
        /// </summary>
        /// <param name="pageInstance">The page instance.</param>
        /// <param name="sParams">The s params.</param>
        /// <param name="refreshParent">if set to <c>true</c> [refresh parent].</param>
        /// <param name="addReturn">if set to <c>true</c> appends "return false;".</param>
        /// <returns></returns>
		public static string GetCloseOpenedFrameScript(Page pageInstance, string sParams, bool refreshParent, bool addReturn)
		{
			// The close function receives the refresh name and sParams, so when the
			// update-on-close flag is '1' closing also runs the refresh. addReturn appends "return
			// false;" for use in an event handler attribute.
			if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
			{
				//register refresh script and close script
				StringBuilder sb = new StringBuilder();
				if (refreshParent)
				{
					sb.Append("window.parent.");
                    sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey]));
                    sb.Append("(");
                    if (!String.IsNullOrEmpty(sParams))
                    {
                        sb.Append("'");
                        sb.Append(sParams);
                        sb.Append("'");
                    }
                    else
                        sb.Append("''");
					sb.Append(");");
				}
				sb.Append("window.parent.");
                sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_framePopupCloseMethodKey]));
                sb.AppendFormat("('{0}', '{1}');", UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey]), sParams);
                if(addReturn)
                    sb.Append("return false;");
				return sb.ToString();
			}
			return String.Empty;
		}

    /// <summary>
    /// Registers the refresh parent window script.
    /// </summary>
    /// <param name="pageInstance">The page instance.</param>
    /// <param name="sParams">The s params.</param>
		public static void RegisterRefreshParentWindowScript(Page pageInstance, string sParams)
		{
			// Calls the opener's refresh function but leaves the popup window open.
			if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
			{
				//register refresh script
				StringBuilder sb = new StringBuilder();
				sb.Append("window.opener.");
                sb.Append(UtilHelper.GetValidFunctionName(pageInstance.Request[_openWindowRefreshMethodKey])); 
                sb.Append("(");
                if (!String.IsNullOrEmpty(sParams))
                {
                    sb.Append("'");
                    sb.Append(sParams);
                    sb.Append("'");
                }
                else
                    sb.Append("''");
                sb.Append(");");
				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
			}
		}


    /// <summary>
    /// Registers the refresh parent from frame script.
    /// </summary>
    /// <param name="pageInstance">The page instance.</param>
    /// <param name="sParams">The s params.</param>
		public static void RegisterRefreshParentFromFrameScript(Page pageInstance, string sParams)
		{
			// Only marks the parent for refresh: the string '0' is truthy, so the flag exists and
			// is set to '1', and the refresh then runs when the popup is closed.
			if (!String.IsNullOrEmpty(pageInstance.Request[_openWindowRefreshMethodKey]))
			{
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("if(window.parent.{0}){{window.parent.{0} = '1';}}", _updateOnCloseID);

				pageInstance.ClientScript.RegisterStartupScript(pageInstance.GetType(), Guid.NewGuid().ToString("N"), sb.ToString(), true);
			}
		}


    /// <summary>
    /// Gets the refresh command.
    /// </summary>
    /// <param name="pageInstance">The page instance.</param>
    /// <returns></returns>
		public static string GetRefreshCommand(Page pageInstance)
		{
			// Returns the dependRefreshCommand value put into frame popup URLs, or null when the
			// request has no such key.
			return pageInstance.Request[_dependCommandName];
		}

	}
}

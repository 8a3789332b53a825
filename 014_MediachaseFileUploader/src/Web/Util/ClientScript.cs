/*
 * Builds client-side JavaScript for ASP.NET pages and registers it on the page. One script opens a
 * progress popup when the form is submitted. Another clones a file input so the user can pick more
 * files, and a third adds insertAdjacent methods to browsers that lack them. The overloads of
 * RegisterShowProgressWindow and RegisterMultiUpload fill in defaults and pass them to one
 * full-argument version, which registers its block under a key so a page gets it only once.
 * RegisterMultiUpload registers the non-MSIE shim first, then checks that registration to decide
 * whether its function calls the shim. The internal helpers send include, startup and submit
 * registrations to ScriptManager when the page has one, and to Page.ClientScript otherwise.
 */
using System;
using System.Text;
using System.Web.UI;
using Mediachase.FileUploader.Web.UI;

namespace Mediachase.FileUploader.Web.Util
{
	/// <summary>
	/// Client side script operations helper
	/// </summary>
	public class ClientScript
	{
		/// <summary>
		/// Appended after each emitted JavaScript line to separate the lines of the generated
		/// script.
		/// </summary>
		const string CLRF="\r\n";
		/// <summary>
		/// The class has only static members, so the private constructor stops anyone creating an
		/// instance.
		/// </summary>
		private ClientScript(){}

		#region public static void RegisterShowProgressWindow(ClientScript OwnerPage, string ProgressPagePath)
		/// <summary>
		/// Regiters the javascript code for progress bar.
		/// </summary>
		/// <param name="OwnerPage">The owner page.</param>
		/// <param name="ProgressPagePath">The progress page path.</param>
		public static void RegisterShowProgressWindow(Page OwnerPage, string ProgressPagePath)
		{
			// Uses a 300 by 150 window, which the next overload centres on the screen.
			RegisterShowProgressWindow(OwnerPage, ProgressPagePath, 300, 150);
		}
		#endregion
		#region public static void RegisterShowProgressWindow(ClientScript OwnerPage, string ProgressPagePath, int Width, int Height)
		/// <summary>
		/// Registers the showing of the progress window.
		/// </summary>
		/// <param name="OwnerPage">The owner page.</param>
		/// <param name="ProgressPagePath">The progress page path.</param>
		/// <param name="Width">Width of the window.</param>
		/// <param name="Height">Height of the window.</param>
		public static void RegisterShowProgressWindow(Page OwnerPage, string ProgressPagePath, int Width, int Height)
		{
			// The top and left values close the JavaScript string literal and reopen it, so the
			// browser computes the centring when the script runs. Top is taken from screen.height
			// and left from screen.width, each minus the matching window size, halved.
			RegisterShowProgressWindow(OwnerPage, ProgressPagePath, string.Format("resizable=0,height={0},width={1},top='+((screen.height - {0}) / 2)+',left='+((screen.width - {1}) / 2)+'", Height, Width));
		}
		#endregion
		#region public static void RegisterShowProgressWindow(ClientScript OwnerPage, string ProgressPagePath, int Top, int Left, int Width, int Height)
		/// <summary>
		/// Registers the showing of the progress window.
		/// </summary>
		/// <param name="OwnerPage">The owner page.</param>
		/// <param name="ProgressPagePath">The progress page path.</param>
		/// <param name="Top">The top margin of the window.</param>
		/// <param name="Left">The left margin of the window.</param>
		/// <param name="Width">Width of the window.</param>
		/// <param name="Height">Height of the window.</param>
		public static void RegisterShowProgressWindow(Page OwnerPage, string ProgressPagePath, int Top, int Left, int Width, int Height)
		{
			// Gives a fixed position. For example, Top 10, Left 20, Width 300 and Height 150 give
			// "resizable=0,height=150,width=300,top=10,left=20", which is passed unchanged to
			// window.open as its features.
			RegisterShowProgressWindow(OwnerPage, ProgressPagePath, string.Format("resizable=0,height={0},width={1},top={2},left={3}", Height, Width, Top, Left));
		}
		#endregion
		#region ClientScript.RegisterShowProgressWindow(OwnerPage As Page, string ProgressPagePath, string ProgressPageFeatures)
		/// <summary>
		/// Registers the showing of the progress window.
		/// </summary>
		/// <param name="OwnerPage">The owner page.</param>
		/// <param name="ProgressPagePath">The progress page path.</param>
		/// <param name="ProgressPageFeatures">The progress page features.</param>
		public static void RegisterShowProgressWindow(Page OwnerPage, string ProgressPagePath, string ProgressPageFeatures)
		{
			// Null arguments are rejected, and so is an empty path. An empty features string is
			// accepted and reaches window.open as an empty string.
			if (OwnerPage == null)
			{
				throw new ArgumentNullException("OwnerPage");
			}
			if (ProgressPagePath == null)
			{
				throw new ArgumentNullException("ProgressPagePath");
			}
			if (ProgressPageFeatures == null)
			{
				throw new ArgumentNullException("ProgressPageFeatures");
			}
			if (ProgressPagePath == string.Empty)
			{
				throw new ArgumentException("ProgressPagePath can not be empty.", "ProgressPagePath");
			}

			// The script block and the onsubmit statement share this key and typeof(ClientScript).
			// Once the block is registered, later calls on the same page do nothing, so the path
			// and features of the first call are the ones used.
			string scriptKey = "Mediachase.FileUploader.ClientScript.ShowProgressWindow";
			if (!OwnerPage.ClientScript.IsClientScriptBlockRegistered(typeof(ClientScript), scriptKey))
			{
				StringBuilder _sb = new StringBuilder(1024);
				_sb.Append("<script language='JavaScript'>").Append(CLRF);
				_sb.Append("function McFileUp_ShowProgressWindow()").Append(CLRF);
				_sb.Append("{").Append(CLRF);
				// When ASP.NET client validation is on the page, it runs first. A failed
				// validation returns false, which cancels the submit, and no window opens.
				_sb.Append("if ( (typeof(Page_ClientValidate) != 'function') || Page_ClientValidate())").Append(CLRF);
				_sb.Append("{").Append(CLRF);
				//진행 바를 표시하기 이전에 파일 입력 컨트롤이 등록되어 있는지를 확인해야한다.
				_sb.Append("var hasFiledInput = false;").Append(CLRF);
				// Every INPUT element in the document is scanned; the loop stops at the first one
				// of type file.
				_sb.Append("var allInputs = document.getElementsByTagName('INPUT');").Append(CLRF);
				_sb.Append("if (allInputs!=null)").Append(CLRF);
				_sb.Append("{").Append(CLRF);
				_sb.Append("for(index=0; index<allInputs.length; index++)").Append(CLRF);
				_sb.Append("{").Append(CLRF);
				_sb.Append("if(allInputs[index].type=='file' && allInputs[index].value!=null) {hasFiledInput = true; break;}").Append(CLRF);
				_sb.Append("}").Append(CLRF);
				_sb.Append("}").Append(CLRF);
				_sb.Append("if (hasFiledInput)").Append(CLRF);
				_sb.Append("{").Append(CLRF);
				// The features text is placed inside a single-quoted JavaScript string. The
				// centring overload depends on this quoting to insert its screen-size expressions.
				_sb.AppendFormat("var sFeatures = '{0}';", ProgressPageFeatures).Append(CLRF);
				// The progress page gets an ID query value read from the first form's unique-ID
				// hidden field. If that field is not rendered, reading its value throws in the
				// browser.
				_sb.AppendFormat("var oNewWindow = window.open('{0}?ID='+document.forms[0].__MEDIACHASE_FORM_UNIQUEID.value, '_blank', sFeatures);", ProgressPagePath).Append(CLRF);
				_sb.Append("}").Append(CLRF);
				// Returns true after validation passes, whether or not a popup was opened, so the
				// submit goes ahead.
				_sb.Append("return true;").Append(CLRF);
				_sb.Append("}").Append(CLRF);
				_sb.Append("else").Append(CLRF);
				_sb.Append("{").Append(CLRF);
				_sb.Append("return false;").Append(CLRF);
				_sb.Append("}").Append(CLRF);
				_sb.Append("}").Append(CLRF);
				_sb.Append("</script>").Append(CLRF);

				OwnerPage.ClientScript.RegisterClientScriptBlock(typeof(ClientScript), scriptKey, _sb.ToString());
				// The onsubmit statement returns the function's result, so a false from validation
				// stops the form from posting.
				OwnerPage.ClientScript.RegisterOnSubmitStatement(typeof(ClientScript), scriptKey, "return McFileUp_ShowProgressWindow();");
			}
		}
		#endregion
		#region ClientScript.RegisterMultiUpload(Control As HtmlInputFile)
		/// <summary>
		/// Registers multi-file upload support.
		/// </summary>
		/// <param name="Control">The control to extend with functionality.</param>
		public static void RegisterMultiUpload(McHtmlInputFile Control)
		{
			// Uses "<BR/>" as the separator and a MaxCount of 0, which means no limit on the
			// number of file inputs.
			ClientScript.RegisterMultiUpload(Control, "<BR/>", 0);
		}
		#endregion
		#region ClientScript.RegisterMultiUpload(Control As HtmlInputFile, string HtmlSeparator)
		/// <summary>
		/// Registers multi-file upload support.
		/// </summary>
		/// <param name="Control">The control to extend with functionality.</param>
		/// <param name="HtmlSeparator">The HTML separating new controls.</param>
		public static void RegisterMultiUpload(McHtmlInputFile Control, string HtmlSeparator)
		{
			ClientScript.RegisterMultiUpload(Control, HtmlSeparator, 0);
		}
		#endregion
		#region ClientScript.RegisterMultiUpload(Control As HtmlInputFile, string HtmlSeparator, int MaxCount)
		/// <summary>
		/// Registers multi-file upload support.
		/// </summary>
		/// <param name="Control">The control to extend with functionality.</param>
		/// <param name="HtmlSeparator">The HTML separating new controls.</param>
		/// <param name="MaxCount">The maximum number of file controls.</param>
		public static void RegisterMultiUpload(McHtmlInputFile Control, string HtmlSeparator, int MaxCount)
		{
			if (Control == null)
			{
				throw new ArgumentNullException("Control");
			}
			if (HtmlSeparator == null)
			{
				throw new ArgumentNullException("HtmlSeparator");
			}
			// The key contains the rendered name, so each differently named file control gets its
			// own function. Controls with the same rendered name share one function.
			string scriptKey = string.Format("Mediachase.FileUploader.ClientScript.MultiUpload_{0}", Control.RenderedNameAttribute);

			// Reads Control.Page, so the control must already be on a page.
			if (!Control.Page.ClientScript.IsClientScriptBlockRegistered(typeof(ClientScript), scriptKey))
			{
				// A missing UserAgent is treated as an empty string. Any browser whose agent
				// string lacks "MSIE" gets the insertAdjacent shims.
				if ((System.Web.HttpContext.Current.Request.UserAgent ?? string.Empty).IndexOf("MSIE")==-1)
				{
					RegisterFixNonIE(Control);
				}

				StringBuilder _sb = new StringBuilder(1024);
				_sb.Append("<script language='JavaScript'>").Append(CLRF);
				_sb.AppendFormat("function McFileUp_NextFile_{0}()",Control.RenderedNameAttribute).Append(CLRF);
				_sb.Append("{").Append(CLRF);
				// This is true when RegisterFixNonIE ran above or earlier on this page. The shims
				// are then installed before the insertAdjacent calls below use them.
				if (Control.Page.ClientScript.IsClientScriptBlockRegistered(typeof(ClientScript), "Mediachase.FileUploader.ClientScript.FixNonIE"))
				{
					_sb.Append("McFileUp_FixNonIE();").Append(CLRF);
				}

				//Create new control countrol
				_sb.AppendFormat("var coll = document.getElementsByName('{0}');", Control.RenderedNameAttribute).Append(CLRF);

				// A limit is emitted only for a positive MaxCount. For example, with MaxCount 3
				// and three inputs present, the function returns without adding another input.
				if (MaxCount>0)
				{
					_sb.AppendFormat("if(coll.length>={0})", MaxCount).Append(CLRF);
					_sb.Append("   return;").Append(CLRF);
				}
				// Each clone is inserted right after the previous last input, so the last element
				// in document order is always the newest one.
				_sb.Append("var LatestFile = coll[coll.length - 1];").Append(CLRF);
				
				//clone
				_sb.AppendFormat("var objFile = LatestFile.cloneNode(true);").Append(CLRF);
				_sb.AppendFormat("objFile.value = \"\";").Append(CLRF);
				// The clone starts empty and gets this same handler, so choosing a file in the
				// newest input adds another one. Both insertions below go to 'afterEnd' of
				// LatestFile, and the separator is inserted second, so it ends up between
				// LatestFile and the clone.
				_sb.AppendFormat("objFile.onchange=McFileUp_NextFile_{0};",Control.RenderedNameAttribute).Append(CLRF); 

				//add control 
				_sb.Append("LatestFile.insertAdjacentElement('afterEnd', objFile);").Append(CLRF);
		
				//add text 
                _sb.AppendFormat("LatestFile.insertAdjacentHTML('afterEnd','{0}');", HtmlSeparator).Append(CLRF);
				_sb.Append("}").Append(CLRF);
				_sb.Append("</script>").Append(CLRF);

				// The server control's own onchange attribute starts the chain from the first
				// rendered input.
				Control.Attributes.Add("onchange", string.Format("McFileUp_NextFile_{0}();",Control.RenderedNameAttribute));
				Control.Page.ClientScript.RegisterClientScriptBlock(typeof(ClientScript), scriptKey, _sb.ToString());
			}
		}
		#endregion
		#region ClientScript.RegisterFixNonIE(Control As HtmlInputFile)
		/// <summary>
		/// Registers, at most once per page, a function that adds insertAdjacentElement,
		/// insertAdjacentHTML and insertAdjacentText to HTMLElement.prototype when the browser
		/// lacks them. Element insertion maps each position onto insertBefore or appendChild;
		/// 'afterEnd' appends to the parent when there is no next sibling. HTML is parsed with a
		/// Range's createContextualFragment. Both branches also define a global insertHTML that
		/// replaces a node's children. The function is only defined here; the multi-upload script
		/// calls it.
		/// </summary>
		internal static void RegisterFixNonIE(McHtmlInputFile Control)
		{
			string scriptKey = "Mediachase.FileUploader.ClientScript.FixNonIE" ;
			if (!Control.Page.ClientScript.IsClientScriptBlockRegistered(typeof(ClientScript), scriptKey))
			{
				string _sb = "<script language='JavaScript'>\r\n" +
				"function McFileUp_FixNonIE()\r\n" +
				"{\r\n" +
				"if(typeof HTMLElement!='undefined' && !HTMLElement.prototype.insertAdjacentElement){\r\n" +
				"\tHTMLElement.prototype.insertAdjacentElement = function (where,parsedNode)\r\n" +
				"\t{\r\n" +
				"\t\tswitch (where){\r\n" +
				"\t\tcase 'beforeBegin':\r\n" +
				"\t\t\tthis.parentNode.insertBefore(parsedNode,this)\r\n" +
				"\t\t\tbreak;\r\n" +
				"\t\tcase 'afterBegin':\r\n" +
				"\t\t\tthis.insertBefore(parsedNode,this.firstChild);\r\n" +
				"\t\t\tbreak;\r\n" +
				"\t\tcase 'beforeEnd':\r\n" +
				"\t\t\tthis.appendChild(parsedNode);\r\n" +
				"\t\t\tbreak;\r\n" +
				"\t\tcase 'afterEnd':\r\n" +
				"\t\t\tif (this.nextSibling) this.parentNode.insertBefore(parsedNode,this.nextSibling);\r\n" +
				"\t\t\telse this.parentNode.appendChild(parsedNode);\r\n" +
				"\t\t\tbreak;\r\n" +
				"\t\t}\r\n" +
				"\t}\r\n\r\n" +

				"\tHTMLElement.prototype.insertAdjacentHTML = function (where,htmlStr)\r\n" +
				"\t{\r\n" +
				"\t\tvar r = this.ownerDocument.createRange();\r\n" +
				"\t\tr.setStartBefore(this);\r\n" +
				"\t\tvar parsedHTML = r.createContextualFragment(htmlStr);\r\n" +
				"\t\tthis.insertAdjacentElement(where,parsedHTML)\r\n" +
				"\t}\r\n\r\n\r\n" +


				"\tHTMLElement.prototype.insertAdjacentText = function (where,txtStr)\r\n" +
				"\t{\r\n" +
				"\t\tvar parsedText = document.createTextNode(txtStr)\r\n" +
				"\t\tthis.insertAdjacentElement(where,parsedText)\r\n" +
				"\t}\r\n\r\n" +

				"  insertHTML = function (thenode, htmlStr) {\r\n" +
				"    var r = thenode.ownerDocument.createRange();\r\n" +
				"    r.setStartBefore(thenode);\r\n" +
				"    var parsedHTML = r.createContextualFragment(htmlStr);\r\n" +
				"  //remove all children, add the new one.\r\n" +
				"    for (var i = 0; i < thenode.childNodes.length; i++) {\r\n" +
				"      thenode.removeChild(thenode.childNodes[i]);\r\n" +
				"    }\r\n" +
				"    thenode.appendChild(parsedHTML);\r\n" +
				"  }\r\n\r\n" +

				"} else {\r\n" +
				"  insertHTML = function (thenode, htmlStr) {\r\n" +
				"    thenode.insertAdjacentHTML('beforeEnd', htmlStr);\r\n" +
				"  //remove all children except for the new one.\r\n" +
				"    for (var i = 0; i < thenode.childNodes.length-1; i++) {\r\n" +
				"      thenode.removeChild(thenode.childNodes[i]);\r\n" +
				"    }\r\n" +
				"  }\r\n" +
				"}\r\n" +
				"}\r\n" +
				"</script>";

				// Uses a fixed key, the same one RegisterMultiUpload checks before emitting its
				// McFileUp_FixNonIE() call.
				Control.Page.ClientScript.RegisterClientScriptBlock(typeof(ClientScript), scriptKey, _sb);
			}
		}
		#endregion

		/// <summary>
		/// Includes the shared fsc_commonutil.js under a fixed key, and then the named script under
		/// Key, so the common file is registered first. An empty ScriptPath takes both files as web
		/// resources of ControlType's assembly. Otherwise a slash is added as needed; for example,
		/// ScriptPath "/scripts" with Name "a.js" gives "/scripts/fsc_commonutil.js" and
		/// "/scripts/a.js".
		/// </summary>
		internal static void RegisterScript(System.Web.UI.Page Page, Type ControlType, string ScriptPath, string Key, string Name)
		{
			// The ScriptManager path makes no "already registered" check of its own and passes
			// every call on.
			if (ScriptManagerDetector.IsInstalled(Page))
			{
				if (String.IsNullOrEmpty(ScriptPath))
				{
					// resources
					ScriptManagerDetector.RegisterClientScriptInclude(Page, Page.GetType(), "39CEAE50-56B2-4dfe-9FB1-C2A73968875C",
						Page.ClientScript.GetWebResourceUrl(ControlType, "Mediachase.FileUploader.Resources.fsc_commonutil.js"));
					ScriptManagerDetector.RegisterClientScriptInclude(Page, Page.GetType(), Key,
						Page.ClientScript.GetWebResourceUrl(ControlType, "Mediachase.FileUploader.Resources." + Name));
				}
				else
				{
					if (!ScriptPath.EndsWith("/"))
						ScriptPath += "/";

					ScriptManagerDetector.RegisterClientScriptInclude(Page, Page.GetType(), "39CEAE50-56B2-4dfe-9FB1-C2A73968875C", ScriptPath + "fsc_commonutil.js");
					ScriptManagerDetector.RegisterClientScriptInclude(Page, Page.GetType(), Key, ScriptPath + Name);
				}
			}
			else
			{
				// The common include is checked apart from Key, so several scripts registered on
				// one page add it only once.
				if (!Page.ClientScript.IsClientScriptIncludeRegistered(Page.GetType(), "39CEAE50-56B2-4dfe-9FB1-C2A73968875C"))
				{
					if (String.IsNullOrEmpty(ScriptPath))
					{
						// resources
						Page.ClientScript.RegisterClientScriptInclude(Page.GetType(), "39CEAE50-56B2-4dfe-9FB1-C2A73968875C",
							Page.ClientScript.GetWebResourceUrl(ControlType, "Mediachase.FileUploader.Resources.fsc_commonutil.js"));
					}
					else
					{
						if (!ScriptPath.EndsWith("/"))
							ScriptPath += "/";

						Page.ClientScript.RegisterClientScriptInclude(Page.GetType(), "39CEAE50-56B2-4dfe-9FB1-C2A73968875C", ScriptPath + "fsc_commonutil.js");
					}
				}

				if (!Page.ClientScript.IsClientScriptIncludeRegistered(Page.GetType(), Key))
				{
					if (String.IsNullOrEmpty(ScriptPath))
					{
						Page.ClientScript.RegisterClientScriptInclude(Page.GetType(), Key, Page.ClientScript.GetWebResourceUrl(ControlType, "Mediachase.FileUploader.Resources." + Name));
					}
					else
					{
						if (!ScriptPath.EndsWith("/"))
							ScriptPath += "/";

						Page.ClientScript.RegisterClientScriptInclude(Page.GetType(), Key, ScriptPath + Name);
					}
				}
			}
		}

		/// <summary>
		/// Each call uses a new GUID as its key, so every call emits its block. Calling twice with
		/// the same script puts it on the page twice.
		/// </summary>
		internal static void RegisterStartupScript(System.Web.UI.Page Page, Type ControlType, string ScriptBlock, bool addTags)
		{
			if (ScriptManagerDetector.IsInstalled(Page))
			{
				ScriptManagerDetector.RegisterStartupScript(Page, ControlType, Guid.NewGuid().ToString(), ScriptBlock, addTags);
			}
			else
			{
				Page.ClientScript.RegisterStartupScript(ControlType, Guid.NewGuid().ToString(), ScriptBlock, addTags);
			}
		}

		/// <summary>
		/// Like RegisterStartupScript, each call gets a fresh GUID key, so repeated statements are
		/// all added to the submit handler.
		/// </summary>
		internal static void RegisterOnSubmitStatement(System.Web.UI.Page Page, Type ControlType, string ScriptBlock)
		{
			if (ScriptManagerDetector.IsInstalled(Page))
			{
				ScriptManagerDetector.RegisterOnSubmitStatement(Page, ControlType, Guid.NewGuid().ToString(), ScriptBlock);
			}
			else
			{
				Page.ClientScript.RegisterOnSubmitStatement(ControlType, Guid.NewGuid().ToString(), ScriptBlock);
			}
		}
	}
}

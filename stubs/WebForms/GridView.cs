// Stands in for .NET Framework's GridView where Mono's differs: a row's edit, delete, update and cancel commands
// act on the row the button sits in, whatever its command argument (Mono's grid parses a non-empty argument as the row's
// index). web.config's tag mapping puts it in the place of every asp:GridView.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebForms
{
    public class GridView : System.Web.UI.WebControls.GridView
    {
        /// <summary>
        /// Hands a row command on with its argument wrapped in an object that reads as the same text, so that the row
        /// command handlers get the argument and Mono's grid takes the row's index.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            var args = e as GridViewCommandEventArgs;
            var row = args != null && args.CommandSource is Control ? ((Control)args.CommandSource).NamingContainer as GridViewRow : null;
            if (row != null && args.CommandArgument is string && IsRowCommand(args.CommandName))
            {
                e = new GridViewCommandEventArgs(row, args.CommandSource, new CommandEventArgs(args.CommandName, new Argument((string)args.CommandArgument)));
            }
            return base.OnBubbleEvent(source, e);
        }

        private static bool IsRowCommand(string commandName)
        {
            foreach (string name in new[] { "Edit", "Delete", "Update", "Cancel" })
            {
                if (string.Equals(commandName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>A command argument that reads as its text.</summary>
        private sealed class Argument
        {
            private readonly string _text;

            public Argument(string text)
            {
                _text = text;
            }

            public override string ToString()
            {
                return _text;
            }
        }
    }
}

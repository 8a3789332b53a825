using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Web.Console.Interfaces
{
	/// <summary>
	/// An editor of one meta field of a meta object.
	/// </summary>
	public interface IMetaControl
	{
		/// <summary>Gets or sets the edited meta field.</summary>
		MetaField MetaField { get; set; }

		/// <summary>Gets or sets the meta object whose field is edited.</summary>
		MetaObject MetaObject { get; set; }

		/// <summary>Gets or sets the language of a multi-language value.</summary>
		string LanguageCode { get; set; }

		/// <summary>Gets or sets the validation group of the editor's validators.</summary>
		string ValidationGroup { get; set; }

		/// <summary>Writes the editor's value into the meta object.</summary>
		void Update();
	}

	/// <summary>
	/// An HTML or plain text editor that pages load by path and use through this interface.
	/// </summary>
	public interface ITextEditorControl
	{
		/// <summary>Gets or sets the edited text.</summary>
		string Text { get; set; }

		/// <summary>Gets or sets the editor's height.</summary>
		System.Web.UI.WebControls.Unit Height { get; set; }

		/// <summary>Gets or sets the editor's width.</summary>
		System.Web.UI.WebControls.Unit Width { get; set; }
	}
}

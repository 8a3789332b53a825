using System;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.MetaForm;
using Xunit;

namespace Commerce.Tests.Part008
{
    public class FormLayoutEditingTests
    {
        private readonly FormDocument _document;
        private readonly FormController _controller;
        private readonly FormSection _section;

        public FormLayoutEditingTests()
        {
            _document = new FormDocument { Owner = "Contact", Name = "[MC_BaseForm]", FormTable = new FormTable("100%", "50%;50%", 5) };
            FormRow row = new FormRow();
            row.Cells.Add(new FormCell("cell1", 1));
            _document.FormTable.Rows.Add(row);

            _controller = new FormController(_document);
            _section = FormController.CreateSectionSTL(BorderType.TemplateBorder, true, "General", Unit.Percentage(100), "50%;50%", 5);
            _controller.AddSection(_section, "cell1");
        }

        private FormItem AddItem(string title)
        {
            FormItem item = FormController.CreateFormItemCustom(0, 0, 1, 1, true, title, Unit.Pixel(120), 0, "Text", title);
            Assert.True(_controller.AddFormItem(item, new Guid(_section.Uid)));
            return item;
        }

        [Fact]
        public void EditsTheLayoutAndKeepsItThroughXml()
        {
            FormItem first = AddItem("FirstName");
            FormItem second = AddItem("LastName");
            Assert.Equal(new[] { 1, 2 }, new[] { first.RowIndex, second.RowIndex });

            _controller.MoveFormItemRight(new Guid(second.Uid));
            Assert.Equal(2, second.CellIndex);

            string xml = FormDocument.GetString(_document);
            FormDocument loaded = FormDocument.LoadFromString(xml);
            FormSection section = new FormController(loaded).GetSectionByUid(new Guid(_section.Uid));

            Assert.Equal("Contact", loaded.Owner);
            Assert.Equal(2, section.Control.Items.Count);
            Assert.Equal(2, section.Control.Items.Find(i => i.Uid == second.Uid).CellIndex);
            Assert.Equal("General", section.Labels[0].Title);
        }

        [Fact]
        public void RowSpanAndColSpanFollowTheFreeCells()
        {
            FormItem first = AddItem("FirstName");
            FormItem second = AddItem("LastName");

            // Row 2 of column 1 is taken, so the first item cannot grow down.
            Assert.Equal(1, _controller.GetMaxRowSpan(first));

            _controller.MoveFormItemRight(new Guid(second.Uid));
            // Row 2 of column 1 is now free and is the last row, so two more rows are allowed.
            Assert.Equal(4, _controller.GetMaxRowSpan(first));
            // The value is inverted: true means the colspan may not change (a lone item in column 1).
            Assert.True(_controller.CanChangeColspan(first));
        }

        [Fact]
        public void ASectionAddedAfterTheFirstFollowsIt()
        {
            FormSection next = FormController.CreateSectionSTL(BorderType.TemplateBorder, true, "Details", Unit.Percentage(100), "50%;50%", 5);
            _controller.AddSectionAfter(next, new Guid(_section.Uid));

            Assert.Equal(new[] { _section, next }, _document.FormTable.Rows[0].Cells[0].Sections);
        }

        [Fact]
        public void RemovesItemsAndSections()
        {
            FormItem first = AddItem("FirstName");
            AddItem("LastName");

            _controller.RemoveFormItem(new Guid(first.Uid));
            Assert.Single(_section.Control.Items);

            _controller.RemoveSection(new Guid(_section.Uid));
            Assert.Null(_controller.GetSectionByUid(new Guid(_section.Uid)));
        }
    }
}

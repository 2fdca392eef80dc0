/*
 * Models a drop-down button whose options pair text and a value with an image index, keeping
 * options in a lazily created list and the selection as a reference to one option. SelectedIndex
 * and SelectedValue are derived from that reference or set by looking it up in the list. The
 * overrides emit a client script that creates the button, adds each option and then applies
 * enabled state, row width and selection, and build a table showing the selected option's image
 * slice and text.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Drawing;
namespace SysaVo.WebForms.Internal.UI
{
    public class DropDownImageButton : DropDownButtonBase
    {
        private List<DropDownButtonOption> _items;
        private Size _imageSize;
        private string _imageUrl;
        /// <summary>
        /// Options per row, sent to the client; the constructor sets it to 1.
        /// </summary>
        private int _itemsPerRow;
        /// <summary>
        /// The selected option need not be in Items; if it is not, SelectedIndex reports -1.
        /// </summary>
        private DropDownButtonOption _selectedItem;
        public Size ImageSize
        {
            get { return _imageSize; }
            set { _imageSize = value; }
        }
        public string ImageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; }
        }
        public int ItemsPerRow
        {
            get { return _itemsPerRow; }
            set { _itemsPerRow = value; }
        }

        public DropDownImageButton()
        {
            ItemsPerRow = 1;
        }
        public int SelectedIndex
        {
            // Gives -1 when the list was never created or when SelectedItem is null or absent; it
            // reads the field so a read does not create the list.
            get { return (_items == null) ? -1 : Items.IndexOf(SelectedItem); }
            // Indexes the list directly, so a value outside 0..Count-1 throws
            // ArgumentOutOfRangeException, and -1 cannot clear the selection.
            set { SelectedItem = Items[value]; }
        }
        public Object SelectedValue
        {
            get { return (SelectedItem == null) ? null : SelectedItem.Value; }
            set
            {
                foreach (DropDownButtonOption option in Items)
                    if (option.Value == value || (option.Value != null && option.Value.Equals(value)))
                    {
                        SelectedItem = option;
                        break;
                    }
            }
        }
        public DropDownButtonOption SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }
        public List<DropDownButtonOption> Items
        {
            get
            {
                // Created on first access, so reading Items never yields null.
                if (_items == null)
                    _items = new List<DropDownButtonOption>();
                return _items;
            }
        }
        protected override void RenderInitializationScript(HtmlTextWriter writer, String richControlId, String containerTypeName)
        {
            String id = String.Format("{0}button", this.ClientID);
            // Placeholders follow the array order below; the client variable is ClientID plus
            // "button", the same string as id used by the later calls.
            String script = "var {1}button = SysaVo.Ajax.DropDownButton.create('{0}', '{1}','{2}','{3}', '{4}', {5}, {6}, {7},{8});\n";
            // Booleans are lowered because bool.ToString gives "True"/"False", which are not
            // JavaScript literals; ExecutionMethod is written as its integer value.
            String initializeScript = String.Format(script, new Object[] {
                richControlId, this.ClientID, this.ID, containerTypeName, ImageUrl, ImageSize.Width, ImageSize.Height, (int)ExecutionMethod, AlwaysPaintBorderAndArrow.ToString().ToLower()
            });
            writer.Write(initializeScript);
            // Items are added before RenderInitialize, whose set_selectedIndex uses the index into
            // this same list.
            if (_items != null)
                RenderAddItems(writer, id);
            RenderInitialize(writer, id);
        }
        protected virtual void RenderInitialize(HtmlTextWriter writer, String id)
        {
            writer.WriteLine(String.Format("{0}.initialize();", id));
            writer.WriteLine(String.Format("{0}.set_enabled({1});", id, Enabled.ToString().ToLower()));
            writer.WriteLine(String.Format("{0}.set_itemsPerRow({1});", id, ItemsPerRow));
            writer.WriteLine(String.Format("{0}.set_selectedIndex({1});", id, SelectedIndex));
        }

        protected virtual void RenderAddItems(HtmlTextWriter writer, String id)
        {
            foreach (var item in _items)
            {
                // Text and value go inside double-quoted script strings, so embedded double quotes
                // get a backslash; null becomes an empty string, and values are sent as their
                // ToString form.
                String text = item.Text == null ? String.Empty : item.Text.Replace("\"", "\\\"");
                String value = item.Value == null ? String.Empty : item.Value.ToString().Replace("\"", "\\\"");
                // With id xbutton, text Red, image index 2 and value 5 this writes
                // xbutton.addItem("Red",2,"5");.
                writer.WriteLine(String.Format("{0}.addItem(\"{1}\",{2},\"{3}\");", id, text, item.ImageIndex, value));
            }
        }
        protected override void FillCurrentValueContainer(HtmlGenericControl currentValueContainer)
        {
            currentValueContainer.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            HtmlTable table = new HtmlTable();
            currentValueContainer.Controls.Add(table);
            table.CellPadding = 0;
            table.CellSpacing = 0;
            table.Style.Add(HtmlTextWriterStyle.Height, "100%");
            table.Style.Add(HtmlTextWriterStyle.Width, "100%");
            HtmlTableRow row = new HtmlTableRow();
            table.Rows.Add(row);
            // A non-breaking space keeps the text cell from being empty when there is nothing to
            // show.
            String text = "\u00A0";
            if (!String.IsNullOrEmpty(ImageUrl))
            {
                HtmlTableCell imageCell = new HtmlTableCell();
                row.Cells.Add(imageCell);
                HtmlGenericControl imageContainer = new HtmlGenericControl("div");
                imageContainer.ID = this.ID + "_imageContainer";
                imageContainer.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
                imageContainer.Style.Add(HtmlTextWriterStyle.Width, String.Format("{0}px", ImageSize.Width));
                imageContainer.Style.Add(HtmlTextWriterStyle.Height, String.Format("{0}px", ImageSize.Height));
                imageContainer.Style.Add(HtmlTextWriterStyle.BackgroundImage, String.Format("url({0})", ImageUrl));
                // Shifts the background left by ImageIndex times the width, so 16px images with
                // index 3 give "-48px 0px", the fourth slice; with no selection, index 0 is used.
                imageContainer.Style.Add("background-position", String.Format("-{1}px {0}px", 0, (SelectedItem == null ? 0 : SelectedItem.ImageIndex) * ImageSize.Width));
                imageCell.Controls.Add(imageContainer);
            }
            // SelectedValue is non-null only when an item is selected, so the fallback covers a
            // selected item with empty text and shows its value's string.
            if (SelectedItem != null && !String.IsNullOrEmpty(SelectedItem.Text))
            {
                text = SelectedItem.Text;
            }
            else if (SelectedValue != null)
            {
                if (!String.IsNullOrEmpty(SelectedValue.ToString()))
                    text = SelectedValue.ToString();
            }
            HtmlTableCell textContainer = new HtmlTableCell();
            textContainer.Attributes.Add("class", "ELDEVEXRoot ELDEVEXContextMenuSubItem");
            // IDs come from ID, not ClientID, with fixed suffixes for the text and image elements.
            textContainer.ID = this.ID + "_textContainer";
            textContainer.Style.Add(HtmlTextWriterStyle.Width, String.Format("*", ImageSize.Width));
            textContainer.Style.Add(HtmlTextWriterStyle.Height, String.Format("*", ImageSize.Height));
            textContainer.InnerText = text;
            row.Cells.Add(textContainer);
        }
    }
}

/*
 * Holds one choice of a drop-down button: a value object, an image index and display text, each
 * exposed as a plain get/set property with no checks.
 */
namespace SysaVo.WebForms.Internal.UI
{
    public class DropDownButtonOption
    {
        private object _value;
        private int _imageIndex;
        private string _text;
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public int ImageIndex
        {
            get { return _imageIndex; }
            set { _imageIndex = value; }
        }
        public string Text
        {
            get { return _text; }
            set { _text =value ; }
        }
    }
}

/*
 * Internal converter that turns a value into another, with a parameter passed through.
 */
namespace SysaVo.WebForms.Internal.Vector
{
    internal interface IValueConverter
    {
        object Convert(object value, object parameter);
    }
}

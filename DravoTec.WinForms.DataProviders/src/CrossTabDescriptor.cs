/*
 * Maps a crosstab field name to a FieldUsage once, at construction, so that GetValue can pick the
 * matching field of a CrosstabDataProvider without comparing strings again. The Value and
 * FromValue usages return null while the provider's seriesLoaded or pointsLoaded flag is set.
 */
namespace DravoTec.WinForms.DataProviders {
    using DravoTec.WinForms.Internal;
    using System;
    
    
    /// <summary>
    ///     PropertyDescriptor for crosstab
    /// </summary>
    internal class CrosstabDescriptor : TypedDescriptor {
        
        private string fieldName;
        
        private FieldUsage usage;
        
        /// <summary>
        ///     Constructor
        /// </summary>
        public CrosstabDescriptor(string name, Type type) : 
                base(name, type) {
            this.fieldName = name;
            // Matching is case-sensitive; any other name leaves usage at its default enum value.
            switch (this.fieldName) {
                case "Series":
                    this.usage = FieldUsage.RowHeading;
                    return;
                case "Point":
                    this.usage = FieldUsage.ColumnHeading;
                    return;
                case "Value":
                    this.usage = FieldUsage.Value;
                    return;
                case "FromValue":
                    this.usage = FieldUsage.FromValue;
                    return;
                // Both "Label" and "XValue" read the provider's label.
                case "Label":
                case "XValue":
                    this.usage = FieldUsage.Label;
                    return;
            }
        }
        
        /// <summary>
        ///     Gets the value of the property
        /// </summary>
        public override object GetValue(object component) {
            // The component must be a CrosstabDataProvider; any other type makes this cast throw
            // InvalidCastException.
            CrosstabDataProvider provider = ((CrosstabDataProvider)(component));
            switch (this.usage) {
                case FieldUsage.Label:
                    return provider.label;
                case FieldUsage.Value:
                    if (provider.seriesLoaded)
                        return null;
                    return provider.fromValue;
                case FieldUsage.FromValue:
                    if (provider.pointsLoaded)
                        return null;
                    return provider.rangeValue;
                case FieldUsage.RowHeading:
                    return provider.series;
                case FieldUsage.ColumnHeading:
                    return provider.points;
                default:
                    // Reached when usage has no case above; the message is built from the
                    // "InvalidCrossTabField" resource, filled in with the usage value.
                    throw new Exception(string.Format(global::DravoTec.WinForms.DataProviders.ResourceStrings.GetString("InvalidCrossTabField"), this.usage));
            }
        }
    }
}

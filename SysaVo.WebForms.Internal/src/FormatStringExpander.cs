/*
 * Literal text tokens for the format string expander. A literal holds fixed text and can turn
 * doubled braces into single ones. It builds its text item lazily, once. The raw variant keeps its
 * text exactly as given and reports itself as a variable.
 */
using System;
using System.ComponentModel.Design;

namespace SysaVo.WebForms.Internal
{
    public sealed partial class FormatStringExpander : ICloneable
    {


        #region Token Classes

        internal class LiteralToken : Token
        {
            /// <summary>
            /// With unConsumeBraces, escaped braces collapse, so "a{{b}}" becomes "a{b}". The pairs
            /// are replaced left to right, so "{{{" becomes "{{".
            /// </summary>
            public LiteralToken(string value, bool unConsumeBraces)
            {
                if (unConsumeBraces)
                {
                    Value = value.Replace("{{", "{").Replace("}}", "}");
                }
                else 
                {
                    Value = value;
                }
            }

            public override bool IsMacro()
            {
                return false;
            }

            public override bool IsVariable()
            {
                return false;
            }

            /// <summary>
            /// Literal tokens report a zero width and height here.
            /// </summary>
            public override int GetWidth()
            {
                return 0;
            }

            public override int GetHeight()
            {
                return 0;
            }

            /// <summary>
            /// The expander delegate is not used. The text item is built on the first call and
            /// kept, so later calls do nothing.
            /// </summary>
            public override void Expand(MacroExpanderDelegate expander)
            {
                if (RenderableItem == null)
                {
                    RenderableItem = new TextItem(Value);
                }
            }
        }//LiteralToken
        #endregion // Token Classes


        internal sealed class RawToken : LiteralToken
        {
            /// <summary>
            /// Passes false, so doubled braces stay doubled in the stored value.
            /// </summary>
            public RawToken(string value) : base(value, false){}
    
            /// <summary>
            /// Reports itself as a variable, but its expansion is still the inherited literal one.
            /// </summary>
            public override bool IsVariable()
            {
                return true;
            }
        } //RawToken
    }//FormatStringExpander
}

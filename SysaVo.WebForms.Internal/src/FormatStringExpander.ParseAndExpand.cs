using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Splits a format string into literal text and {macro} tokens; Expand asks the expander for
    /// the value of each macro and joins the pieces. Doubled braces stand for literal braces.
    /// </summary>
    public sealed partial class FormatStringExpander : ICloneable
    {
        /// <summary>
        /// Returns the text a macro stands for, or null to keep the macro as written.
        /// </summary>
        internal delegate string MacroExpanderDelegate(string macro);

        private string format;
        private List<Token> tokens;

        public FormatStringExpander(string format)
        {
            this.format = format;
            tokens = Parse(format);
        }

        public string Format
        {
            get { return format; }
        }

        /// <summary>
        /// True when the string holds at least one macro.
        /// </summary>
        public bool HasMacros
        {
            get
            {
                foreach (Token token in tokens)
                {
                    if (token.IsMacro())
                        return true;
                }
                return false;
            }
        }

        internal string Expand(MacroExpanderDelegate expander)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Token token in tokens)
            {
                token.RenderableItem = null;
                token.Expand(expander);
                if (token.RenderableItem != null)
                    sb.Append(token.RenderableItem.Text);
            }
            return sb.ToString();
        }

        public object Clone()
        {
            return new FormatStringExpander(format);
        }

        private static List<Token> Parse(string s)
        {
            List<Token> result = new List<Token>();
            if (string.IsNullOrEmpty(s))
                return result;
            int start = 0;
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if ((c == '{' || c == '}') && i + 1 < s.Length && s[i + 1] == c)
                {
                    i += 2;
                    continue;
                }
                if (c == '{')
                {
                    int end = s.IndexOf('}', i + 1);
                    if (end < 0)
                        break;
                    if (i > start)
                        result.Add(new LiteralToken(s.Substring(start, i - start), true));
                    result.Add(new MacroToken(s.Substring(i + 1, end - i - 1)));
                    i = start = end + 1;
                    continue;
                }
                i++;
            }
            if (start < s.Length)
                result.Add(new LiteralToken(s.Substring(start), true));
            return result;
        }

        #region Token Classes

        internal abstract class Token
        {
            public string Value;
            public TextItem RenderableItem;

            public abstract bool IsMacro();
            public abstract bool IsVariable();
            public abstract int GetWidth();
            public abstract int GetHeight();
            public abstract void Expand(MacroExpanderDelegate expander);
        }

        /// <summary>
        /// A {name} in the format string.
        /// </summary>
        internal sealed class MacroToken : Token
        {
            public MacroToken(string name)
            {
                Value = name;
            }

            public override bool IsMacro()
            {
                return true;
            }

            public override bool IsVariable()
            {
                return true;
            }

            public override int GetWidth()
            {
                return 0;
            }

            public override int GetHeight()
            {
                return 0;
            }

            public override void Expand(MacroExpanderDelegate expander)
            {
                string text = expander != null ? expander(Value) : null;
                RenderableItem = new TextItem(text != null ? text : "{" + Value + "}");
            }
        }

        #endregion

        /// <summary>
        /// A piece of expanded text.
        /// </summary>
        internal sealed class TextItem
        {
            public readonly string Text;

            public TextItem(string text)
            {
                Text = text;
            }
        }
    }
}

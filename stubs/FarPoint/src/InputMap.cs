// Stand-in for the outside spreadsheet control: keystroke to action maps that the grid
// checks before its own navigation keys.
using System.Collections.Generic;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public sealed class Keystroke
    {
        public Keystroke(Keys keyCode, Keys modifiers)
        {
            KeyCode = keyCode;
            Modifiers = modifiers;
        }

        public Keys KeyCode { get; private set; }
        public Keys Modifiers { get; private set; }

        internal Keys KeyData
        {
            get { return KeyCode | Modifiers; }
        }
    }

    public sealed class SpreadAction
    {
        internal SpreadAction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public static class SpreadActions
    {
        public static readonly SpreadAction ClipboardCutDataOnly = new SpreadAction("ClipboardCutDataOnly");
        public static readonly SpreadAction ClipboardCopy = new SpreadAction("ClipboardCopy");
        public static readonly SpreadAction ClipboardPasteValues = new SpreadAction("ClipboardPasteValues");
        public static readonly SpreadAction MoveToNextRow = new SpreadAction("MoveToNextRow");
        public static readonly SpreadAction ClearCell = new SpreadAction("ClearCell");
    }

    public sealed class InputMap
    {
        private readonly Dictionary<Keys, SpreadAction> map = new Dictionary<Keys, SpreadAction>();

        public void Put(Keystroke keystroke, SpreadAction action)
        {
            if (action == null)
                map.Remove(keystroke.KeyData);
            else
                map[keystroke.KeyData] = action;
        }

        public SpreadAction Get(Keys keyData)
        {
            SpreadAction action;
            return map.TryGetValue(keyData, out action) ? action : null;
        }
    }
}

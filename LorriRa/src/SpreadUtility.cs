/*
 * Replaces the FpSpread's clipboard, Enter and Delete key bindings: Ctrl+X cuts data only, Ctrl+V
 * pastes values only, Enter moves down a row and Delete clears the cell.
 */
using FarPoint.Win.Spread;
using System.Windows.Forms;

namespace LorriRa 
{
    public class SpreadUtility
    {
        public SpreadUtility()
        {
        }

        public static void MapKeyStrokes(FpSpread fpSpread1)
        {
            InputMap textInputMap = fpSpread1.GetInputMap(InputMapMode.WhenFocused);
            InputMap textInputMapAncestor = fpSpread1.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            textInputMap.Put(new Keystroke(Keys.X, Keys.Control), SpreadActions.ClipboardCutDataOnly);
            textInputMap.Put(new Keystroke(Keys.C, Keys.Control), SpreadActions.ClipboardCopy);
            textInputMap.Put(new Keystroke(Keys.V, Keys.Control), SpreadActions.ClipboardPasteValues);
            textInputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            // Mapping Enter in the ancestor map too keeps it moving down a row while focus is on a
            // child control, such as a cell editor.
            textInputMapAncestor.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            textInputMap.Put(new Keystroke(Keys.Delete, Keys.None), SpreadActions.ClearCell);
        }
    }
}

// Stand-in for the maker's Alvovio.UI.Controls library: plain WinForms controls.
namespace Alvovio.UI.Controls
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class MenuStatusStrip : MenuStrip
    {
        public enum HideItemsDirectionStyle
        {
            LeftToRight,
            RightToLeft
        }

        public HideItemsDirectionStyle HideItemsDirection { get; set; }
    }

    public class SymButton : Button
    {
    }

    /// <summary>Lines up pairs of a label and its field: each field starts right of its label.</summary>
    public class ControlAligner
    {
        private readonly List<Control[]> rows = new List<Control[]>();

        public void AddControls(Control label, Control field)
        {
            this.rows.Add(new[] { label, field });
        }

        public void LayoutColumn2()
        {
            foreach (Control[] row in this.rows)
            {
                row[1].Left = row[0].Right + 6;
                row[1].Top = row[0].Top + (row[0].Height - row[1].Height) / 2;
            }
        }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace Bootstrap.Control
{
    /// <summary>
    /// Flat button in a Bootstrap colour, with its own border. Colours come from the designer
    /// (BackColor, ForeColor, BorderColor); Style and IsOutline name the Bootstrap look they were
    /// taken from.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        public Color BorderColor { get; set; }

        public bool DrawBorder { get; set; }

        public bool IsOutline { get; set; }

        public StyleType Style { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The button paints itself whole: the designers give it a Padding taller than the
            // button, so the text is centred on the whole face instead of the padded area.
            e.Graphics.Clear(this.BackColor);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle,
                this.Enabled ? this.ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);

            if (!DrawBorder)
                return;

            // The border lands on top of the face, as BootButton draws it over the frame.
            using (Pen p = new Pen(this.BorderColor, 2))
            {
                // Subtracting 1 keeps the right and bottom lines inside the control.
                e.Graphics.DrawRectangle(p, 1, 1, this.Width - 2, this.Height - 2);
            }
        }
    }
}

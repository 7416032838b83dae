/*
 * Two Windows Forms controls with fixed flat styling that paint their own border. After the base
 * control handles WM_NCPAINT, each takes the device context of the whole window and draws a
 * rectangle in a configurable color over it. The text box uses a separate color and a thicker pen
 * while it has focus.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
    class BootButton : Button
    {
        private const int WM_NCPAINT = 0x85;

        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowDC(IntPtr hwnd);

        [DllImport("user32")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        public BootButton()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Applies the blue flat look and bold Arial font; the constructor calls it, and calling it
        /// later resets these properties.
        /// </summary>
        public void InitializeComponent()
        {
            BorderColor = Color.FromArgb(0,105,217);
            BackColor = Color.FromArgb(0,123,255);
            FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = Color.White;
            UseVisualStyleBackColor = false;
        }

        public Color BorderColor { get; set; }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Base painting runs first so the custom border is drawn on top instead of being
            // painted over.
            base.WndProc(ref m);

            if (m.Msg == WM_NCPAINT)
            {
                
                // GetWindowDC covers the whole window including the non-client frame; the DC is
                // released only after the Graphics built on it is disposed.
                IntPtr hdc = GetWindowDC(Handle);
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    Pen p = new Pen(this.BorderColor, 2);
                    // Using Width - 1 and Height - 1 keeps the right and bottom edges of the
                    // rectangle inside the window.
                    g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
                }
                ReleaseDC(Handle, hdc);
            }
        }
    }

    class BootTextBox : TextBox
    {
        private const int WM_NCPAINT = 0x85;

        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern IntPtr GetWindowDC(IntPtr hwnd);

        [DllImport("user32")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        public BootTextBox()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the default colors: BorderColor for the idle border and SelectedBorderColor for the
        /// focused one.
        /// </summary>
        public void InitializeComponent()
        {
            Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = Color.DimGray;
            Margin = new Padding(5);
            BorderColor = Color.FromArgb(0,123,255);
            SelectedBorderColor = Color.FromArgb(0,105,217);
        }

        public Color BorderColor { get; set; }

        public Color SelectedBorderColor { get; set; }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            if (m.Msg != WM_NCPAINT)
                return;

            IntPtr hdc = GetWindowDC(Handle);
            using (Graphics g = Graphics.FromHdc(hdc))
            {
                // The focus state decides the border: SelectedBorderColor at 3 pixels when
                // focused, BorderColor at 2 pixels otherwise.
                if (this.Focused)
                {
                    Pen p = new Pen(this.SelectedBorderColor, 3);
                    g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
                }
                else
                {
                    Pen p = new Pen(this.BorderColor, 2);
                    g.DrawRectangle(p, 0, 0, this.Width, this.Height);
                }
            }
            ReleaseDC(Handle, hdc);
        }
    }
}

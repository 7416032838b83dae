/*
 * Base class for grid button cells that draw an image instead of text. Each subclass supplies its
 * three images in LoadImages, which the constructor calls, and Paint draws the image chosen by the
 * current PushButtonState, centred on a rendered button.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace  Peldedex.Componentes
{

/// <summary>
/// DataGridViewImageButtonCell
/// </summary>
public abstract class DataGridViewImageButtonCell : DataGridViewButtonCell
	{

		#region Fields
		/// <summary>
		/// Starts false, so a new cell shows its disabled image until Enabled is set.
		/// </summary>
		private bool _enabled;
		private PushButtonState _buttonState;
        protected System.Drawing.Image _buttonImageHot;
        protected System.Drawing.Image _buttonImageNormal;
        protected System.Drawing.Image _buttonImageDisabled;
		private int _buttonImageOffset;
        #endregion

        #region constructor
        /// <summary>
        /// Runs from this base constructor before a subclass constructor body, so overrides must
        /// only assign the image fields and not rely on state set in their own constructor.
        /// </summary>
        public abstract void LoadImages();
		protected DataGridViewImageButtonCell()
			: base()
		{
			this._enabled = false;
			this._buttonState = PushButtonState.Disabled;
			this._buttonImageOffset = 2;

            LoadImages();
		}
		#endregion

		#region v
		public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
				this._enabled = value;
				// Setting Enabled overwrites any state set through ButtonState, such as Hot or
				// Pressed.
				this._buttonState = value ? PushButtonState.Normal : PushButtonState.Disabled;
			}
		}

		public PushButtonState ButtonState
		{
			get
			{ return this._buttonState; }
			set
			{ this._buttonState = value; }
		}
		#endregion

		#region Other properties
		public Image ButtonImage
		{
			get
			{
				// Pressed, Default and any other value fall back to the normal image.
				switch ((PushButtonState)this._buttonState)
				{
					case PushButtonState.Disabled:
						return this._buttonImageDisabled;
					case PushButtonState.Hot:
						return this._buttonImageHot;
					case PushButtonState.Normal:
						return this._buttonImageNormal;
					case PushButtonState.Pressed:
						return this._buttonImageNormal;
					case PushButtonState.Default:
						return this._buttonImageNormal;
					default:
						return this._buttonImageNormal;
				}
			}
		}
		#endregion

		#region Paint Method
		protected override void Paint(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
			{
				SolidBrush cellBackground = new SolidBrush(cellStyle.BackColor);
				graphics.FillRectangle(cellBackground, cellBounds);
				cellBackground.Dispose();
			}
			if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
			{
				this.PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
			}

			// LoadImages must have set the image for the current state, since a null ButtonImage
			// throws here. For example, a 30-pixel-wide cell and a 20-pixel image give x = Left +
			// 5.
			int w = this.ButtonImage.Width;
			int h = this.ButtonImage.Height;
			int x = cellBounds.Left + (cellBounds.Width - w) / 2;
			int y = cellBounds.Top + (cellBounds.Height - h) / 2;

			Rectangle buttonRect = new Rectangle(x, y, w, h);
			Rectangle buttonArea = cellBounds;
			// The button face is the cell minus its borders: X and Y shift by the border
			// rectangle's X and Y, and the size shrinks by its Width and Height.
			Rectangle buttonAdjustment = (Rectangle)this.BorderWidths(advancedBorderStyle);
			buttonArea.X += buttonAdjustment.X;
			buttonArea.Y += buttonAdjustment.Y;
			buttonArea.Height -= buttonAdjustment.Height;
			buttonArea.Width -= buttonAdjustment.Width;
			bool focused = false;
			// The button is always drawn unfocused, and formattedValue and errorText are not
			// drawn.
			ButtonRenderer.DrawButton(graphics, buttonArea, this.ButtonImage, buttonRect, focused, this.ButtonState);
		}
		#endregion
        

	}

}

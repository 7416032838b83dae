/*
 * Draws a DataGridView button cell as an image stretched to fill the cell, choosing the image by
 * the button's state. Concrete cells supply their images through LoadImages, and the two column
 * classes install those cells as templates. A cell starts disabled, so it shows its disabled image
 * until Enabled is set. Enabled and ButtonState share one state field: setting Enabled overwrites
 * the state, but setting ButtonState leaves the enabled flag alone.
 */
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;
using Peldedex.ClassesApoio;

namespace Peldedex.Componentes
{
    //Define abstract base class for image buttons.
    public abstract class KryptonDataGridViewImageButtonCell : KryptonDataGridViewButtonCell
    {
        //Member variables
        bool _enabled;
        PushButtonState _buttonState;
        protected Image _buttonImageHot;
        protected Image _buttonImageNormal;
        protected Image _buttonImageDisabled;
        int _buttonImageOffset;

        //This method loads images and needs to be overridden by subclasses
        public abstract void LoadImages();

        protected KryptonDataGridViewImageButtonCell()
        {
            _enabled = false;
            _buttonState = PushButtonState.Disabled;
            _buttonImageOffset = 2;
            // LoadImages runs from this base constructor, so a subclass override runs before the
            // subclass's own constructor body and cannot rely on anything that body sets. All
            // three image fields must be assigned, because Paint reads the chosen image's size.
            LoadImages();
        }

        //Public property mapping button state to enabled
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // Only true maps to Normal and false forces Disabled, so re-enabling a cell drops
                // any Hot or Pressed state.
                _buttonState = value ? PushButtonState.Normal : PushButtonState.Disabled;
            }
        }


        //Handles button state
        public PushButtonState ButtonState
        {
            get { return _buttonState; }
            set
            {
                _buttonState = value;
            }
        }

        public Image ButtonImage
        {
            get
            {
                // Select an image to show on the button based on its state.
                switch (_buttonState)
                {
                    case PushButtonState.Disabled:
                        return _buttonImageDisabled;
                    case PushButtonState.Hot:
                        return _buttonImageHot;
                    case PushButtonState.Normal:
                        return _buttonImageNormal;
                    // Pressed, Default and any other state use the normal image; only Disabled and
                    // Hot have images of their own.
                    case PushButtonState.Pressed:
                        return _buttonImageNormal;
                    case PushButtonState.Default:
                        return _buttonImageNormal;
                    default:
                        return _buttonImageNormal;
                } // switch state
            } // ButtonImage
        }


        //Overrides the paint method
        protected override void Paint(Graphics g,
             Rectangle clipBounds,
             Rectangle cellBounds,
             int rowIndex,
             DataGridViewElementStates elementState,
             object value,
             object formattedValue,
             string errorText,
             DataGridViewCellStyle cellStyle,
             DataGridViewAdvancedBorderStyle advancedBorderStyle,
             DataGridViewPaintParts paintParts)
        {
            // Paint the base content.
            base.Paint(g, clipBounds, cellBounds, RowIndex,
                elementState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts);

            // If the cell background is to be displayed, paint using the cell style.
            if ((paintParts & DataGridViewPaintParts.Background) ==
                DataGridViewPaintParts.Background)
            {
                SolidBrush cellBackground =
                    new SolidBrush(cellStyle.BackColor);
                g.FillRectangle(cellBackground, cellBounds);
                cellBackground.Dispose();
            }

            // If the cell borders are to be displayed, paint using the whole borders.
            if ((paintParts & DataGridViewPaintParts.Border) ==
                DataGridViewPaintParts.Border)
            {
                PaintBorder(g, clipBounds, cellBounds, cellStyle,
                    advancedBorderStyle);
            }

            bool cellSelected =
                (elementState & DataGridViewElementStates.Selected) != 0;

            //size Image
            int width = ButtonImage.Width;
            int height = ButtonImage.Height;

            // The image's own size is replaced: it is stretched to the cell size minus 8 pixels in
            // each dimension, ignoring its aspect ratio.
            width = cellBounds.Width  - 8;
            height = cellBounds.Height  - 8;

            // Center Align the image within the cell bounds
            int x = cellBounds.Left + (cellBounds.Width - width) / 2;
            // Example: a 30 by 24 cell at (100, 50) gives a 22 by 16 image at x = 100 + (30 - 22)
            // / 2 = 104 and y = 50 + (24 - 16) / 2 = 54, which leaves 4 pixels on every side.
            int y = cellBounds.Top + (cellBounds.Height - height) / 2;

            Rectangle r = new Rectangle(x, y, width, height);
            // The image is drawn last, after the background and border, so it sits on top of both.
            g.DrawImage(ButtonImage, r);
        }

    }
    //  COLUMN SECTION
    public class KryptonDataGridViewImageButtonDelColumn : KryptonDataGridViewButtonColumn
    {

        public KryptonDataGridViewImageButtonDelColumn()
        {
            // New rows get copies of this template cell, so every cell in the column shows the
            // delete icon in a fixed, non-resizable 30-pixel column.
            CellTemplate = new KryptonDataGridViewImageButtonDellCell();
            Width = 30;
            Resizable = DataGridViewTriState.False;
        }
    }

    public class KryptonDataGridViewImageButtonDellCell : KryptonDataGridViewImageButtonCell
    {
        public override void LoadImages()
        {
            // One resource serves all three states, so the cell looks the same whether it is
            // enabled, hot or disabled.
            _buttonImageNormal = Properties.Resources.iconDelete32;
            _buttonImageDisabled = Properties.Resources.iconDelete32;
            _buttonImageHot = Properties.Resources.iconDelete32;
        }
    }

    // coluna para botao lupa
    public class KryptonDataGridViewImageButtonLupaColumn : KryptonDataGridViewButtonColumn
    {

        public KryptonDataGridViewImageButtonLupaColumn()
        {
            CellTemplate = new KryptonDataGridViewImageButtonLupaCell();
            Width = 30;
            Resizable = DataGridViewTriState.False;
        }
    }

    public class KryptonDataGridViewImageButtonLupaCell : KryptonDataGridViewImageButtonCell
    {
        public override void LoadImages()
        {
            
            // The magnifier image is resized to 32 by 32 once, and that one instance is shared by
            // all three states.
            _buttonImageNormal = ImageResize.Resize(Properties.Resources.lupa_25x25, 32, 32);
            _buttonImageDisabled = _buttonImageNormal;
            _buttonImageHot = _buttonImageNormal;
        }
    }
}

/*
 * Grid column whose cells are delete image buttons, fixed at 30 pixels wide and not resizable by
 * the user.
 */
using System.Windows.Forms;

namespace Peldedex.Componentes
{
    public class DataGridViewImageButtonDelColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageButtonDelColumn()
            : base()
        {
            this.CellTemplate = new DataGridViewImageButtonDellCell();
            this.Width = 30;
            Resizable = DataGridViewTriState.False;
        }

    }
}

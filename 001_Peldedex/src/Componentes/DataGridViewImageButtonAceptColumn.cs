/*
 * Grid column whose cells are accept image buttons, fixed at 30 pixels wide and not resizable by
 * the user.
 */
using System.Windows.Forms;

namespace Peldedex.Componentes
{
    public class DataGridViewImageButtonAceptColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageButtonAceptColumn()
            : base()
        {
            this.CellTemplate = new DataGridViewImageButtonAceptCell();
            this.Width = 30;
            Resizable = DataGridViewTriState.False;
        }

    }
}

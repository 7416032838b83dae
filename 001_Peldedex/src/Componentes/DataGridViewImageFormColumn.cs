/*
 * Grid column whose cells are edit image buttons, fixed at 30 pixels wide and not resizable.
 */
using System.Windows.Forms;

namespace Peldedex.Componentes
{
    public class DataGridViewImageFormColumn : DataGridViewButtonColumn
    {
        public DataGridViewImageFormColumn()
            : base()
        {

            this.CellTemplate = new DataGridViewImageFormCell();
            this.Width = 30;
            Resizable = DataGridViewTriState.False;
        }

    }
}

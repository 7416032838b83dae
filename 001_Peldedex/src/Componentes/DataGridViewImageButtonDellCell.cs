/*
 * Image button cell that shows the gridviewdelete resource for its normal, disabled and hot states
 * alike, so its look does not change with state.
 */
namespace Peldedex.Componentes
{
    public class DataGridViewImageButtonDellCell : DataGridViewImageButtonCell
    {
        public override void LoadImages()
        {
            this._buttonImageNormal = Peldedex.Properties.Resources.gridviewdelete;
            this._buttonImageDisabled = Peldedex.Properties.Resources.gridviewdelete;
            this._buttonImageHot = Peldedex.Properties.Resources.gridviewdelete;
        }

        public DataGridViewImageButtonDellCell()
            : base()
        { 
        }
    }
}

/*
 * Image button cell that shows the gridviewEdit resource for its normal, disabled and hot states
 * alike, so its look never changes with state.
 */
namespace Peldedex.Componentes
{
    public class DataGridViewImageFormCell : DataGridViewImageButtonCell
    {
        public override void LoadImages()
        {
            this._buttonImageNormal = Peldedex.Properties.Resources.gridviewEdit;
            this._buttonImageDisabled = Peldedex.Properties.Resources.gridviewEdit;
            this._buttonImageHot = Peldedex.Properties.Resources.gridviewEdit;
        }

        public DataGridViewImageFormCell()
            : base()
        { 
        }
    }
}

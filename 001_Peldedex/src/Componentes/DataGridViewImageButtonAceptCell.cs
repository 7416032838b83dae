/*
 * Image button cell that shows the accepted_20 resource for its normal, disabled and hot states
 * alike, so its look does not change with state.
 */
namespace Peldedex.Componentes
{
    public class DataGridViewImageButtonAceptCell : DataGridViewImageButtonCell
    {
        public override void LoadImages()
        {
            this._buttonImageNormal = Peldedex.Properties.Resources.accepted_20;
            this._buttonImageDisabled = Peldedex.Properties.Resources.accepted_20;
            this._buttonImageHot = Peldedex.Properties.Resources.accepted_20;
        }

        public DataGridViewImageButtonAceptCell()
            : base()
        { 
        }
    }
}

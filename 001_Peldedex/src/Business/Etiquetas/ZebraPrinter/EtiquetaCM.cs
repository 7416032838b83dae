namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Report class for the label layout EtiquetaCM.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class EtiquetaCM : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "EtiquetaCM.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "Peldedex.Business.Etiquetas.ZebraPrinter.EtiquetaCM.rpt"; }
            set { }
        }
    }
}

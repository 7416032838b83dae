namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Report class for the label layout EtiquetaChapa.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class EtiquetaChapa : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "EtiquetaChapa.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "Peldedex.Business.Etiquetas.ZebraPrinter.EtiquetaChapa.rpt"; }
            set { }
        }
    }
}

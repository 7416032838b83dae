namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Report class for the label layout Pimaco6080CodigoBarras.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class Pimaco6080CodigoBarras : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "Pimaco6080CodigoBarras.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "Peldedex.Business.Etiquetas.ZebraPrinter.Pimaco6080CodigoBarras.rpt"; }
            set { }
        }
    }
}

namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Report class for the label layout Pimaco6080.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class Pimaco6080 : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "Pimaco6080.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "Peldedex.Business.Etiquetas.ZebraPrinter.Pimaco6080.rpt"; }
            set { }
        }
    }
}

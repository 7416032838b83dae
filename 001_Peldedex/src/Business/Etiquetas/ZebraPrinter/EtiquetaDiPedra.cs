namespace Peldedex.Business.Etiquetas.ZebraPrinter
{
    /// <summary>
    /// Report class for the label layout EtiquetaDiPedra.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class EtiquetaDiPedra : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "EtiquetaDiPedra.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "Peldedex.Business.Etiquetas.ZebraPrinter.EtiquetaDiPedra.rpt"; }
            set { }
        }
    }
}

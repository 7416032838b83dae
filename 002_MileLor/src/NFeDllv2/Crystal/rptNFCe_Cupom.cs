namespace NFeDllv2.Crystal
{
    /// <summary>
    /// Report class for rptNFCe_Cupom.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class rptNFCe_Cupom : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "rptNFCe_Cupom.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "NFeDllv2.Crystal.rptNFCe_Cupom.rpt"; }
            set { }
        }
    }
}

namespace NFeDllv2.Crystal
{
    /// <summary>
    /// Report class for rptNFCe_1.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class rptNFCe_1 : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "rptNFCe_1.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "NFeDllv2.Crystal.rptNFCe_1.rpt"; }
            set { }
        }
    }
}

namespace NFeDllv2.Crystal
{
    /// <summary>
    /// Report class for rel_DAMDFE.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class rel_DAMDFE : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "rel_DAMDFE.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "NFeDllv2.Crystal.rel_DAMDFE.rpt"; }
            set { }
        }
    }
}

namespace NFeDllv2.Crystal
{
    /// <summary>
    /// Report class for CartaCorrecao.rpt (the .rpt file is not in the repo).
    /// </summary>
    public class CartaCorrecao : global::CrystalDecisions.CrystalReports.Engine.ReportClass
    {
        public override string ResourceName
        {
            get { return "CartaCorrecao.rpt"; }
            set { }
        }

        public override bool NewGenerator
        {
            get { return true; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "NFeDllv2.Crystal.CartaCorrecao.rpt"; }
            set { }
        }
    }
}

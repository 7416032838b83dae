/*
 * Configures a label batch for the Pelvilio model: thermal by default and one label per print. Its
 * thermal layouts map the revenda, product and table kinds to the EtiquetaPelvilio report, while
 * chapa keeps EtiquetaChapa. ModReportTermicaProdutoCadastro is not overridden, so
 * GetReportEtiqueta with EtiquetaProduto still yields the base Pimaco6080 layout.
 */
namespace Peldedex.Etiquetas
{
    public class EtiquetaPelvilio : Etiqueta
    {
        /// <summary>
        /// Runs after the base constructor and replaces its sheet defaults; EtiquetaPorPeca keeps
        /// the configuration value set there.
        /// </summary>
        public EtiquetaPelvilio()
        {
            TipoEtiqueta = ModEtiqueta.Pelvilio;
            Etiquetas = new System.Collections.Generic.List<EtiquetaDetalhe>();
            IsTermica = true;
            AjustaPosicaoEtiqueta = false;
            VerificaModelo = true;
            ImprimeUmaPorVez = true;
        }
        protected override CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProdRevenda
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.EtiquetaPelvilio();
            }
        }

        protected override CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProduto
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.EtiquetaPelvilio();
            }
        }

        protected override CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaChapa
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.EtiquetaChapa();
            }
        }

        protected override CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProdutoTabela
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.EtiquetaPelvilio();
            }
        }
        /// <summary>
        /// With IsTermica on, chapa gets EtiquetaChapa, and every other kind, including both
        /// product-registration kinds, ends on EtiquetaPelvilio. The non-thermal branch is reached
        /// only if IsTermica is cleared after construction.
        /// </summary>
        public override CrystalDecisions.CrystalReports.Engine.ReportDocument Report
        {
            get
            {
                CrystalDecisions.CrystalReports.Engine.ReportDocument r = new Business.Etiquetas.ZebraPrinter.EtiquetaPelvilio();
                if (IsChapa)
                    r = new Business.Etiquetas.ZebraPrinter.Pimaco6080CodigoBarras();
                if (IsTermica)
                {
                    r = ModReportTermicaProduto;

                    if (IsChapa)
                        r = ModReportTermicaChapa;

                    if (IsFromProdutoCadastro)
                        r = ModReportTermicaProdutoTabela;
                }
                return r;
            }
        }
    }
}

using CrystalDecisions.CrystalReports.Engine;

namespace Peldedex.Etiquetas
{
    /// <summary>
    /// Modelo padrão: folha Pimaco 6080, com o que a configuração da lista definir.
    /// </summary>
    public class EtiquetaDefault : Etiqueta
    {
    }

    /// <summary>
    /// Modelos de etiqueta térmica escolhidos pelo parâmetro MODELO_ETIQUETA_TERMICA. Nenhum tem
    /// layout próprio no projeto: produtos saem no relatório térmico de produto e chapas no de
    /// chapa; o layout de cada cliente vem do seu arquivo em Modelos\ (VerificaModelo).
    /// </summary>
    public abstract class EtiquetaModelo : Etiqueta
    {
        protected EtiquetaModelo(ModEtiqueta tipo)
        {
            TipoEtiqueta = tipo;
            IsTermica = true;
            AjustaPosicaoEtiqueta = false;
            VerificaModelo = true;
        }

        protected override ReportDocument ModReportTermicaProdRevenda { get { return ModReportTermicaProduto; } }

        protected override ReportDocument ModReportTermicaProdutoTabela { get { return ModReportTermicaProduto; } }

        protected override ReportDocument ModReportTermicaProdutoCadastro { get { return ModReportTermicaProduto; } }
    }

    public class EtiquetaJalleTix : EtiquetaModelo { public EtiquetaJalleTix() : base(ModEtiqueta.Jalletix) { } }

    /// <summary>Norrilix e Norrilix2: o EtiquetaMgr acerta o tipo e se é térmica.</summary>
    public class EtiquetaNorrilix : EtiquetaModelo { public EtiquetaNorrilix() : base(ModEtiqueta.Norrilix) { } }

    public class EtiquetaRondo : EtiquetaModelo { public EtiquetaRondo() : base(ModEtiqueta.Rondo) { } }

    public class EtiquetaRendalix : EtiquetaModelo { public EtiquetaRendalix() : base(ModEtiqueta.Rendalix) { } }

    public class EtiquetaWelralin : EtiquetaModelo { public EtiquetaWelralin() : base(ModEtiqueta.Welralin) { } }

    public class EtiquetaEvteDex : EtiquetaModelo { public EtiquetaEvteDex() : base(ModEtiqueta.EvteDex) { } }

    public class EtiquetaCyveRex : EtiquetaModelo { public EtiquetaCyveRex() : base(ModEtiqueta.CyveRex) { } }

    public class EtiquetaCapital : EtiquetaModelo { public EtiquetaCapital() : base(ModEtiqueta.CAPITAL) { } }

    public class EtiquetaArtesanal : EtiquetaModelo { public EtiquetaArtesanal() : base(ModEtiqueta.Artesanal) { } }

    /// <summary>Modelo QuaviRix.</summary>
    public class EtiquetaMG : EtiquetaModelo { public EtiquetaMG() : base(ModEtiqueta.QuaviRix) { } }

    public class EtiquetaAlbenor : EtiquetaModelo { public EtiquetaAlbenor() : base(ModEtiqueta.Albenor) { } }

    public class EtiquetaBrirora : EtiquetaModelo { public EtiquetaBrirora() : base(ModEtiqueta.Brirora) { } }

    public class EtiquetaFutura : EtiquetaModelo { public EtiquetaFutura() : base(ModEtiqueta.Futura) { } }

    public class EtiquetaBelviVan : EtiquetaModelo { public EtiquetaBelviVan() : base(ModEtiqueta.BelviVan) { } }
}

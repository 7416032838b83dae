/*
 * Picks the Crystal Reports layout for a batch of labels and builds the typed DataSet that feeds
 * it. The label kind comes from the first EtiquetaDetalhe in Etiquetas, or from a stored default
 * while the list is empty. Report, ReportFile and the IsChapa/IsFromProdutoCadastro tests all
 * branch on that kind. Thermal layouts come from protected virtual properties that subclasses
 * replace. Because selection reads Etiquetas, the list has to be filled before Report or
 * ReportFile gives a meaningful answer. The sheet DataSet builder can pad the start with blank
 * placeholder rows, while the thermal builders either repeat the whole list per copy or emit a
 * single label.
 */
using Peldedex.ClassesApoio;

namespace Peldedex.Etiquetas
{
    public abstract class Etiqueta
    {
        public bool ImprimeUmaPorVez = false;
        public bool SolicitaNroCopiasImpressao = true;
        /// <summary>
        /// Default kind, used only while Etiquetas is empty; see ModeloEtiqueta.
        /// </summary>
        private EtiquetaDetalhe.Tipos _modeloEtiqueta = EtiquetaDetalhe.Tipos.EtiquetaProduto;
        public int EtiquetaAtual = 1;

        /// <summary>
        /// Subclass constructors run after this one and reassign TipoEtiqueta, Etiquetas, IsTermica
        /// and the other flags; EtiquetaCM and EtiquetaPelvilio leave only EtiquetaPorPeca as read
        /// here from the GERA_ETIQUETA_POR_PECA configuration parameter.
        /// </summary>
        public Etiqueta()
        {
            TipoEtiqueta = ModEtiqueta.Pimaco6080;
            Etiquetas = new System.Collections.Generic.List<EtiquetaDetalhe>();
            IsTermica = false;
            AjustaPosicaoEtiqueta = false;
            EtiquetaPorPeca = Fn.User.Config.Parametros.GERA_ETIQUETA_POR_PECA;
            VerificaModelo = true;
        }

        public bool VerificaModelo { get; set; }

        public bool IsTermica { get; set; }

        public ModEtiqueta TipoEtiqueta { get; set; }

        public bool AjustaPosicaoEtiqueta { get; set; }

        public System.Collections.Generic.List<EtiquetaDetalhe> Etiquetas { get; set; }

        public bool EtiquetaPorPeca { get; set; }

        public EtiquetaDetalhe.Tipos ModeloEtiqueta
        {
            get
            {
                // The first detail's kind wins as soon as the list has an entry, so the setter has
                // no visible effect on a non-empty batch, and a mixed batch is classified by its
                // first entry only. If Etiquetas is null, the NullReferenceException is swallowed
                // and the stored value is returned.
                var e = _modeloEtiqueta;
                try
                {
                    if (Etiquetas.Count > 0)
                        e = Etiquetas[0].Tipo;
                }
                catch (System.Exception)
                {
                }
                return e;
            }
            set
            {
                _modeloEtiqueta = value;
            }
        }

        /// <summary>
        /// EtiquetaProdRevenda has no case here and yields an empty string.
        /// </summary>
        public string DescTipo
        {
            get
            {
                switch (ModeloEtiqueta)
                {
                    case EtiquetaDetalhe.Tipos.EtiquetaChapa:
                        return "Chapa";
                    case EtiquetaDetalhe.Tipos.EtiquetaProduto:
                        return "Estoque Produto";
                    case EtiquetaDetalhe.Tipos.EtiquetaProdutoTabela:
                        return "Tabela de Preço";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// IsChapa and IsFromProdutoCadastro test different enum values, so at most one of them is
        /// true; EtiquetaProdRevenda makes both false.
        /// </summary>
        public bool IsChapa
        {
            get
            {
                return ModeloEtiqueta == EtiquetaDetalhe.Tipos.EtiquetaChapa;
            }
        }

        public bool IsFromProdutoCadastro
        {
            get
            {
                return ModeloEtiqueta == EtiquetaDetalhe.Tipos.EtiquetaProdutoTabela || ModeloEtiqueta == EtiquetaDetalhe.Tipos.EtiquetaProduto;
            }
        }

        /// <summary>
        /// Starts from the sheet layouts: Pimaco6080, or its barcode variant for chapa. When
        /// IsTermica is set, it replaces them with the virtual thermal layouts, later checks
        /// overriding earlier ones. Example: a thermal batch whose first entry is EtiquetaProduto
        /// first gets ModReportTermicaProduto, then ends on ModReportTermicaProdutoCadastro.
        /// EtiquetaProdRevenda stays on ModReportTermicaProduto. Every read constructs new report
        /// objects.
        /// </summary>
        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument Report
        {
            get
            {
                CrystalDecisions.CrystalReports.Engine.ReportDocument r = new Business.Etiquetas.ZebraPrinter.Pimaco6080();
                if (IsChapa)
                    r = new Business.Etiquetas.ZebraPrinter.Pimaco6080CodigoBarras();
                if (IsTermica)
                {
                    r = ModReportTermicaProduto;

                    if (IsChapa)
                        r = ModReportTermicaChapa;

                    if (IsFromProdutoCadastro)
                    {
                        if (ModeloEtiqueta == EtiquetaDetalhe.Tipos.EtiquetaProduto)
                            r = ModReportTermicaProdutoCadastro;
                        else
                            r = ModReportTermicaProdutoTabela;
                    }
                }
                return r;
            }
        }

        /// <summary>
        /// Unlike Report, the thermal choice follows the tipos argument rather than the batch, and
        /// EtiquetaProdRevenda gets its own layout. The non-thermal choice still depends on
        /// IsChapa, that is, on the batch's first entry, and not on tipos.
        /// </summary>
        public CrystalDecisions.CrystalReports.Engine.ReportDocument GetReportEtiqueta(EtiquetaDetalhe.Tipos tipos)
        {
            CrystalDecisions.CrystalReports.Engine.ReportDocument r = new Business.Etiquetas.ZebraPrinter.Pimaco6080();
            if (IsChapa)
                r = new Business.Etiquetas.ZebraPrinter.Pimaco6080CodigoBarras();
            if (IsTermica)
            {
                switch (tipos)
                {
                    case EtiquetaDetalhe.Tipos.EtiquetaChapa:
                        r = ModReportTermicaChapa;
                        break;
                    case EtiquetaDetalhe.Tipos.EtiquetaProdRevenda:
                        r = ModReportTermicaProdRevenda;
                        break;
                    case EtiquetaDetalhe.Tipos.EtiquetaProdutoTabela:
                        r = ModReportTermicaProdutoTabela;
                        break;
                    case EtiquetaDetalhe.Tipos.EtiquetaProduto:
                        r = ModReportTermicaProdutoCadastro;
                        break;
                    default:
                        r = ModReportTermicaProduto;
                        break;
                }
            }
            return r;
        }

        /// <summary>
        /// Thermal layout hooks overridden per printer model. Each read constructs a new report
        /// instance, so reading one twice gives two distinct documents. The base versions use
        /// Pimaco6080 for the revenda, table and product-registration kinds.
        /// </summary>
        protected virtual CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProdRevenda
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.Pimaco6080();
            }
        }

        protected virtual CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProduto
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.EtiquetaDiPedra();
            }
        }

        protected virtual CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaChapa
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.EtiquetaChapa();
            }
        }

        protected virtual CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProdutoTabela
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.Pimaco6080();
            }
        }

        protected virtual CrystalDecisions.CrystalReports.Engine.ReportDocument ModReportTermicaProdutoCadastro
        {
            get
            {
                return new Business.Etiquetas.ZebraPrinter.Pimaco6080();
            }
        }

        /// <summary>
        /// Builds a path in the Modelos folder under the application directory. Etiqueta.rpt is the
        /// default, EtiquetaChapa.rpt is used for chapa, EtiquetaProdutoCadastro.rpt for
        /// EtiquetaProdutoTabela and EtiquetaProduto.rpt for EtiquetaProduto; EtiquetaProdRevenda
        /// keeps Etiqueta.rpt.
        /// </summary>
        public virtual string ReportFile
        {
            get
            {
                var f = new System.IO.FileInfo(Fn.DiretorioAplicacao + @"\Modelos\Etiqueta.rpt");
                if (IsChapa)
                    f = new System.IO.FileInfo(Fn.DiretorioAplicacao + @"\Modelos\EtiquetaChapa.rpt");
                if (IsFromProdutoCadastro)
                {
                    if (ModeloEtiqueta == EtiquetaDetalhe.Tipos.EtiquetaProdutoTabela)
                        f = new System.IO.FileInfo(Fn.DiretorioAplicacao + @"\Modelos\EtiquetaProdutoCadastro.rpt");
                    else
                        f = new System.IO.FileInfo(Fn.DiretorioAplicacao + @"\Modelos\EtiquetaProduto.rpt");
                }
                // A missing file gives string.Empty, with no fallback to the default model.
                if (f.Exists)
                    return f.FullName;
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Placeholder rows carry only isSimulacao = "1" and no text, so they take label positions
        /// without printing content. Zero or negative quantidade returns an empty table that still
        /// has the Etiqueta schema.
        /// </summary>
        protected Business.Etiquetas.ZebraPrinter.Dados.EtiquetaDataTable GeraDataTableSimulacao(int quantidade)
        {
            var etq = new Business.Etiquetas.ZebraPrinter.Dados.EtiquetaDataTable();
            if (quantidade > 0)
            {
                for (int i = 0; i < quantidade - 1; i++)
                {
                    var r = etq.NewEtiquetaRow();
                    r.isSimulacao = "1";
                    etq.Rows.Add(r);
                }
            }
            return etq;
        }

        /// <summary>
        /// Returns a DataSet holding one typed EtiquetaDataTable: optional placeholder rows first,
        /// then one row per detail in list order. An empty list yields an empty table. As a side
        /// effect, barcodes built here are written back into the EtiquetaDetalhe objects.
        /// </summary>
        public virtual System.Data.DataSet CriaDataSetEtiquetaSistema(int qtdImpressaoBrancos)
        {
            bool isChapa = false;
            var ds = new System.Data.DataSet();

            if (Etiquetas.Count == 0)
            {
                var etq = GeraDataTableSimulacao(0);
                ds = new System.Data.DataSet();
                ds.Tables.Add(etq);
                return ds;
            }

            isChapa = Etiquetas[0].Tipo == EtiquetaDetalhe.Tipos.EtiquetaChapa;
            var newEtiqueta = new Business.Etiquetas.ZebraPrinter.Dados.EtiquetaDataTable();

            // Placeholders are added only when AjustaPosicaoEtiqueta is on; otherwise
            // qtdImpressaoBrancos is ignored and the real labels start at the first position.
            if (AjustaPosicaoEtiqueta && qtdImpressaoBrancos != 0)
                newEtiqueta = GeraDataTableSimulacao(qtdImpressaoBrancos);

            for (int i = 0; i < Etiquetas.Count; i++)
            {
                var e = Etiquetas[i];
                var r = newEtiqueta.NewEtiquetaRow();
                r.Codigo = e.Codigo;
                r.Texto1 = e.Descricao1;
                r.Texto2 = e.Descricao2;
                r.Texto3 = e.Descricao3;
                r.Texto4 = e.Descricao4;
                r.Texto5 = e.Descricao5;
                r.Texto6 = e.Descricao6;
                r.Texto7 = e.Descricao7;
                r.Texto8 = e.Descricao8;
                r.Texto9 = e.Descricao9;
                r.Texto10 = e.Descricao10;
                r.Texto11 = e.Descricao11;
                r.Texto12 = e.Descricao12;
                r.Texto13 = e.Descricao13;
                // For chapa, a blank Texto13 falls back to the code and a blank Texto14 to the
                // already copied Texto3. So a chapa with Descricao13 and Descricao14 empty still
                // shows Codigo in Texto13 and repeats Descricao3 in Texto14.
                if (string.IsNullOrEmpty(r.Texto13) && IsChapa)
                    r.Texto13 = e.Codigo;
                r.Texto14 = e.Descricao14;
                if (string.IsNullOrEmpty(r.Texto14) && IsChapa)
                    r.Texto14 = r.Texto3;
                r.Texto15 = e.Descricao15;
                r.Texto16 = e.Descricao16;
                r.Texto17 = e.Descricao17;
                r.Texto18 = e.Descricao18;
                r.Texto19 = e.Descricao19;
                r.Texto20 = e.Descricao20;
                r.Texto21 = e.Descricao21;

                // Chapa reuses a barcode already held by the detail, building one only when it is
                // null, and leaves Imagem1 unset if none can be built. The product-registration
                // kinds always regenerate the barcode from Codigo.
                if (isChapa)
                {
                    if (e.BarCode == null)
                        e.BarCode = e.CriaBarCode();
                    if (e.BarCode != null)
                        r.Imagem1 = Fn.ImageToStream(e.BarCode);
                }

                if (IsFromProdutoCadastro)
                {
                    e.BarCode = e.CriaBarCode();
                    r.Imagem1 = Fn.ImageToStream(e.BarCode);
                }

                newEtiqueta.Rows.Add(r);
            }

            ds = new System.Data.DataSet();
            ds.Tables.Add(newEtiqueta);
            return ds;
        }

        /// <summary>
        /// The outer loop is copies and the inner loop is the list, so copies are interleaved: a
        /// list A,B with nrCopias 3 gives rows A,B,A,B,A,B. A zero or negative nrCopias gives an
        /// empty table, and an empty list returns before the loop.
        /// </summary>
        public virtual System.Data.DataSet CriaDataSetEtiquetaTermica(int nrCopias)
        {
            var ds = new System.Data.DataSet();

            if (Etiquetas.Count == 0)
            {
                var etq = GeraDataTableSimulacao(0);
                ds = new System.Data.DataSet();
                ds.Tables.Add(etq);
                return ds;
            }

            var newEtiqueta = new Business.Etiquetas.ZebraPrinter.Dados.EtiquetaDataTable();

            for (int j = 0; j < nrCopias; j++)
            {
                foreach (var e in Etiquetas)
                {
                    var r = newEtiqueta.NewEtiquetaRow();
                    // Codigo and Imagem1 are filled only for chapa here, and the Texto13/Texto14
                    // fallbacks of the sheet builder are not applied.
                    if (e.Tipo == EtiquetaDetalhe.Tipos.EtiquetaChapa)
                    {
                        r.Codigo = e.Codigo;
                        // The barcode image is turned into bytes with ImageConverter. Any failure
                        // in building or converting it is swallowed, leaving that row without
                        // Imagem1 instead of stopping the batch.
                        try
                        {
                            var ic = new System.Drawing.ImageConverter();
                            r.Imagem1 = (byte[])ic.ConvertTo(e.CriaBarCode(), typeof(byte[]));
                        }
                        catch (System.Exception)
                        {
                        }
                    }

                    r.Texto1 = e.Descricao1;
                    r.Texto2 = e.Descricao2;
                    r.Texto3 = e.Descricao3;
                    r.Texto4 = e.Descricao4;
                    r.Texto5 = e.Descricao5;
                    r.Texto6 = e.Descricao6;
                    r.Texto7 = e.Descricao7;
                    r.Texto8 = e.Descricao8;
                    r.Texto9 = e.Descricao9;
                    r.Texto10 = e.Descricao10;
                    r.Texto11 = e.Descricao11;
                    r.Texto12 = e.Descricao12;
                    r.Texto13 = e.Descricao13;
                    r.Texto14 = e.Descricao14;
                    r.Texto15 = e.Descricao15;
                    r.Texto16 = e.Descricao16;
                    r.Texto17 = e.Descricao17;
                    r.Texto18 = e.Descricao18;
                    r.Texto19 = e.Descricao19;
                    r.Texto20 = e.Descricao20;
                    r.Texto21 = e.Descricao21;
                    newEtiqueta.AddEtiquetaRow(r);
                }
            }

            ds = new System.Data.DataSet();
            ds.Tables.Add(newEtiqueta);
            return ds;
        }

        /// <summary>
        /// Builds the same row shape as the loop above, but for one given detail, independent of
        /// Etiquetas and without copies; the result is a DataSet holding a single row.
        /// </summary>
        public virtual System.Data.DataSet CriaDataSetEtiquetaTermica(EtiquetaDetalhe e)
        {
            var ds = new System.Data.DataSet();

            var newEtiqueta = new Business.Etiquetas.ZebraPrinter.Dados.EtiquetaDataTable();

            var r = newEtiqueta.NewEtiquetaRow();
            // CriaBarCode also stores the image in e.BarCode, so this overwrites any barcode the
            // detail already held.
            if (e.Tipo == EtiquetaDetalhe.Tipos.EtiquetaChapa)
            {
                r.Codigo = e.Codigo;
                try
                {
                    var ic = new System.Drawing.ImageConverter();
                    r.Imagem1 = (byte[])ic.ConvertTo(e.CriaBarCode(), typeof(byte[]));
                }
                catch (System.Exception)
                {
                }
            }

            r.Texto1 = e.Descricao1;
            r.Texto2 = e.Descricao2;
            r.Texto3 = e.Descricao3;
            r.Texto4 = e.Descricao4;
            r.Texto5 = e.Descricao5;
            r.Texto6 = e.Descricao6;
            r.Texto7 = e.Descricao7;
            r.Texto8 = e.Descricao8;
            r.Texto9 = e.Descricao9;
            r.Texto10 = e.Descricao10;
            r.Texto11 = e.Descricao11;
            r.Texto12 = e.Descricao12;
            r.Texto13 = e.Descricao13;
            r.Texto14 = e.Descricao14;
            r.Texto15 = e.Descricao15;
            r.Texto16 = e.Descricao16;
            r.Texto17 = e.Descricao17;
            r.Texto18 = e.Descricao18;
            r.Texto19 = e.Descricao19;
            r.Texto20 = e.Descricao20;
            r.Texto21 = e.Descricao21;
            newEtiqueta.AddEtiquetaRow(r);

            ds = new System.Data.DataSet();
            ds.Tables.Add(newEtiqueta);
            return ds;
        }
    }
}

/*
 * A Windows form that loads a spreadsheet of products, shows them in a grid and sends them to a
 * server through ImportaProdutosService. The user first picks a model product, whose unit,
 * category, NCM, EAN, type and Filial are copied into every imported row; the spreadsheet columns
 * the user maps then overwrite those fields row by row. The service's Config is the state every
 * handler shares: the constructor loads it from a JSON draft file kept per product type, an import
 * replaces its Lista and rewrites the draft, and RefreshGrid redraws the grid from it.
 * Transmitting sends the configuration, replaces Config with the server's answer and deletes the
 * draft only when the answer carries no error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Peldedex.UI.Auxiliar;

namespace Peldedex.UI.Importacao
{
    public partial class uiImportaProdutos : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Product type given by the caller. It picks the draft file name through LocalFilePath and
        /// the window title, and it is stored as text in Config.TipoProduto.
        /// </summary>
        private ImportaProdutosConfig.TpProduto Tipo = ImportaProdutosConfig.TpProduto.None;

        public uiImportaProdutos(ImportaProdutosConfig.TpProduto tipo)
        {
            // Tipo has to be set before GetLocalConfig runs, because LocalFilePath builds the
            // draft file name from it; set later, the draft of the None type would be read
            // instead.
            this.Tipo = tipo;
            // Defaults to the user's first company, so the user must have at least one. It is
            // replaced just below when the loaded draft's model product carries a non-zero Filial.
            this.Empresa = Fn.User.Empresas[0];
            // The service starts from the draft read from disk, or from a fresh configuration when
            // no usable draft exists.
            this.Servico = new ImportaProdutosService(this.GetLocalConfig());
            // The enum name is stored as text, e.g. a Pedra form stores "Pedra".
            this.Servico.Config.TipoProduto = this.Tipo.ToString();
            if (this.Servico.Config.ProdutoPadrao.Filial != 0)
                this.Empresa = Fn.User.GetEmpresa(this.Servico.Config.ProdutoPadrao.Filial);
            // The controls exist only after this call, so the export button and the company combo
            // box are set up below it and not above.
            this.InitializeComponent();
            
            // Stays hidden until RefreshGrid finds at least one item whose status is not
            // Importado.
            this.btnExportarDados.Visible = false;

            //Carrega Filiais
            this.cbEmpresas.SelectedIndexChanged -= new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);
            List<DropValue> dropValues = Fn.ListaFiliais();
            Fn.SetDataSource(this.cbEmpresas, dropValues);
            // The company code is given as text, e.g. code 3 selects the value "3".
            this.cbEmpresas.SelectedValue = this.Empresa.Codigo.ToString();
            this.cbEmpresas.SelectedIndexChanged += new System.EventHandler(this.cbEmpresas_SelectedIndexChanged);

            // Gives titles such as "Importação de Pedra".
            this.Text = "Importação de " + this.Tipo.ToString();
        }

        #region .: Eventos :.

        /// <summary>
        /// A draft that still holds items is drawn straight away, without the wait window, since
        /// RefreshGrid is called with false.
        /// </summary>
        private void uiImportaProdutos_Load(object sender, EventArgs e)
        {
            this.Invalidate();
            if (this.Servico.Config.Lista.Count > 0)
                this.RefreshGrid(false);
            this.SetTxtModeloProduto();
        }

        private void uiImportaProdutos_Shown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the model product as "Cod - xDesc", e.g. "125 - &lt;description&gt;". The box
        /// stays empty when Config or its model product is null or the model's Cod is 0, so an
        /// empty box means no model is usable for an import.
        /// </summary>
        private void SetTxtModeloProduto()
        {
            this.txtModeloProduto.Text = String.Empty;
            if (this.Servico.Config != null)
                if (this.Servico.Config.ProdutoPadrao != null)
                    if (this.Servico.Config.ProdutoPadrao.Cod > 0)
                        this.txtModeloProduto.Text = this.Servico.Config.ProdutoPadrao.Cod.ToString() + " - " + this.Servico.Config.ProdutoPadrao.xDesc;
        }
        #endregion

        #region .: Variaveis :.

        /// <summary>
        /// Holds Config, the state that every handler of this form reads and replaces.
        /// </summary>
        public ImportaProdutosService Servico { get; set; }

        /// <summary>
        /// Current company; its Codigo is copied into the Filial of the model product and of every
        /// listed item.
        /// </summary>
        public Peldedex.Business.Cadastros.Empresa Empresa { get; set; }
        /// <summary>
        /// Remembers a successful server check, so VerificaConexaoServidor asks the server only
        /// until the first success; a failed check is not stored and is tried again on the next
        /// call.
        /// </summary>
        private bool verificouServidor = false;

        /// <summary>
        /// Computed on every read, e.g. Tipo Pedra gives "&lt;application
        /// folder&gt;\Arquivos\Importacao_Pedra.json", so each product type keeps its own draft.
        /// </summary>
        public string LocalFilePath
        {
            get
            { return Fn.DiretorioAplicacao + @"\Arquivos\" + "Importacao_" + this.Tipo.ToString() + ".json"; }
        }
        #endregion

        #region .: Troca Filial :.

        /// <summary>
        /// Returns early when the selected company is already the current one, which keeps a
        /// repeated selection of the same value from rewriting the list. The draft file is not
        /// rewritten here; the new Filial reaches disk only when SaveLocalConfig runs again.
        /// </summary>
        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Fn.CInt(this.cbEmpresas.SelectedValue).Equals(this.Empresa.Codigo)) return;
            this.Empresa = Fn.GetUser().GetEmpresa(Fn.CInt(this.cbEmpresas.SelectedValue));
            this.Servico.Config.ProdutoPadrao.Filial = this.Empresa.Codigo;
            // Every listed item takes the new Filial, so the whole list is always sent for one
            // company.
            foreach (var item in this.Servico.Config.Lista)
            {
                item.Filial = this.Servico.Config.ProdutoPadrao.Filial;
            }
        }
        #endregion

        #region .: Importa Lista  :.
        #endregion

        #region .: Atualiza Grid :.

        /// <summary>
        /// Writes one item into the grid row at idx, addressing each cell by column Name so the
        /// column order can change freely. The category cell reads xCat.Descricao, so xCat must be
        /// set on every item. Rows of status Erro get a red style on the whole row and the status
        /// cell; other rows keep the default style, and since RefreshGrid clears and re-adds all
        /// rows, no red is left over from an earlier drawing.
        /// </summary>
        private void UpdateRow(int idx, ImportaProdutosConfig.DetalheProduto it)
        {
            // 0 is the check column's FalseValue, so every row starts unchecked.
            this.GridListaDocumentos.Rows[idx].Cells[CheckColumn.Name].Value = 0;
            this.GridListaDocumentos.Rows[idx].Cells[ColCodigo.Name].Value = it.Cod;
            this.GridListaDocumentos.Rows[idx].Cells[ColDesc.Name].Value = it.xDesc;
            this.GridListaDocumentos.Rows[idx].Cells[ColUn.Name].Value = it.xUnid;
            this.GridListaDocumentos.Rows[idx].Cells[ColCategoria.Name].Value = it.xCat.Descricao;
            this.GridListaDocumentos.Rows[idx].Cells[ColCustoUn.Name].Value = it.CustoUn;
            this.GridListaDocumentos.Rows[idx].Cells[ColMargemLucro.Name].Value = it.Margem;
            this.GridListaDocumentos.Rows[idx].Cells[ColPrecoUn.Name].Value = it.PrecoUn;
            this.GridListaDocumentos.Rows[idx].Cells[ColEstoqueUn.Name].Value = it.EstoqueUn;
            this.GridListaDocumentos.Rows[idx].Cells[ColNCM.Name].Value = it.xNCM;
            this.GridListaDocumentos.Rows[idx].Cells[ColEAN.Name].Value = it.xEAN;
            this.GridListaDocumentos.Rows[idx].Cells[ColEstoquePadrao.Name].Value = it.EstoquePadrao;
            this.GridListaDocumentos.Rows[idx].Cells[ColPercReposicao.Name].Value = it.PercReposicao;
            this.GridListaDocumentos.Rows[idx].Cells[ColMoeda.Name].Value = it.Moeda;
            this.GridListaDocumentos.Rows[idx].Cells[ColPeso.Name].Value = it.Peso;
            this.GridListaDocumentos.Rows[idx].Cells[ColMarca.Name].Value = it.Marca;
            
            this.GridListaDocumentos.Rows[idx].Cells[this.colStatus.Name].Value = it.xStatus;
            
            if (it.cStatus == ImportaProdutosConfig.DetalheProduto.TpStatus.Erro)
            {
                this.GridListaDocumentos.Rows[idx].Cells[this.colStatus.Name].Style = new DataGridViewCellStyle() { BackColor = Color.Red, ForeColor = Color.White };
                this.GridListaDocumentos.Rows[idx].DefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.Red, ForeColor = Color.White };
            }
        }

        /// <summary>
        /// Returns true once the server has answered; on a failure it shows a message and returns
        /// false without remembering the failure.
        /// </summary>
        private bool VerificaConexaoServidor()
        {
            if (!this.verificouServidor)
            {
                if (!ServerRequest.VerificaConexaoServidor())
                {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return false;
                }
                this.verificouServidor = true;
            }
            return this.verificouServidor;
        }

        /// <summary>
        /// The overload used by the buttons, which shows the wait window while the grid is rebuilt.
        /// </summary>
        private void RefreshGrid()
        { RefreshGrid(true); }

        /// <summary>
        /// Rebuilds the grid from Config.Lista in list order, so row i holds item i. All columns
        /// are first made visible and then hidden one by one when GetColunaInfo reports Importa
        /// false for the field, e.g. a sheet with no price values hides Preço Un. The export button
        /// is set from the item statuses at the end.
        /// </summary>
        private void RefreshGrid(bool wait)
        {
            int count = 0;
            if (wait)
            {
                Fn.Hourglass(true);
                Wait.Show("Carregando Lista de Produtos...");
            }
            // Clearing first makes the row indices start at 0, matching count passed to UpdateRow
            // below.
            if (this.GridListaDocumentos.Rows != null)
                this.GridListaDocumentos.Rows.Clear();

            // Visibility is reset because the previous import may have hidden columns that the
            // current one fills.
            foreach (DataGridViewColumn col in this.GridListaDocumentos.Columns)
                col.Visible = true;

            // Every item is added as a row of height 30; count is the index of the row just added.
            foreach (var item in this.Servico.Config.Lista)
            {
                bool adicionar = false;
                if (!adicionar)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Height = 30;
                    this.GridListaDocumentos.Rows.Add(row);
                    this.UpdateRow(count, item);
                    count++;
                }
            }

            // These flags come from Config.Colunas, which ImportarListaExcel rebuilds on each
            // import and the draft file keeps between sessions.
            if (!this.Servico.Config.GetColunaInfo("Cod").Importa)
                this.GridListaDocumentos.Columns[this.ColCodigo.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("xDesc").Importa)
                this.GridListaDocumentos.Columns[this.ColDesc.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("xUnid").Importa)
                this.GridListaDocumentos.Columns[this.ColUn.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("xCat").Importa)
                this.GridListaDocumentos.Columns[this.ColCategoria.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("CustoUn").Importa)
                this.GridListaDocumentos.Columns[this.ColCustoUn.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("Margem").Importa)
                this.GridListaDocumentos.Columns[this.ColMargemLucro.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("PrecoUn").Importa)
                this.GridListaDocumentos.Columns[this.ColPrecoUn.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("EstoqueUn").Importa)
                this.GridListaDocumentos.Columns[this.ColEstoqueUn.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("xNCM").Importa)
                this.GridListaDocumentos.Columns[this.ColNCM.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("xEAN").Importa)
                this.GridListaDocumentos.Columns[this.ColEAN.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("EstoquePadrao").Importa)
                this.GridListaDocumentos.Columns[this.ColEstoquePadrao.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("PercReposicao").Importa)
                this.GridListaDocumentos.Columns[this.ColPercReposicao.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("Moeda").Importa)
                this.GridListaDocumentos.Columns[this.ColMoeda.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("Peso").Importa)
                this.GridListaDocumentos.Columns[this.ColPeso.Name].Visible = false;
            if (!this.Servico.Config.GetColunaInfo("Marca").Importa)
                this.GridListaDocumentos.Columns[this.ColMarca.Name].Visible = false;

            // The wait window is closed before the final redraw, and DoEvents lets the pending
            // window messages run so the grid paints without it.
            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
                Application.DoEvents();
            }

            // Sets every check cell to 0, the check column's FalseValue.
            for (int i = 0; i < this.GridListaDocumentos.Rows.Count; i++)
            {
                this.GridListaDocumentos.Rows[i].Cells[this.CheckColumn.Name].Value = 0;
            }

            this.Invalidate();
            this.GridListaDocumentos.Refresh();

            // Hidden first, so an empty list or a list whose items are all Importado leaves it
            // hidden.
            this.btnExportarDados.Visible = false;
            if (this.Servico.Config.Lista.Count > 0)
            {
                // Any status other than Importado counts here, not only Erro, so the export button
                // shows for items not yet processed too.
                var itensComErro = this.Servico.Config.Lista.Count(c => c.cStatus != ImportaProdutosConfig.DetalheProduto.TpStatus.Importado);
                if (itensComErro > 0)
                {
                    this.btnExportarDados.Visible = true;
                }
            }
            this.Invalidate();
        }
        #endregion

        #region .: Eventos da DataGridView :.

        /// <summary>
        /// Only clicks on the Status column of a data row do anything; header clicks come with
        /// RowIndex -1. The item is found by the code shown in the row, so rows with code 0 show
        /// nothing, and when two items share a code FindIndex returns the first, whose Erro message
        /// is shown. An empty Erro also shows nothing.
        /// </summary>
        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.ColumnIndex > -1) && (e.RowIndex > -1))
            {

                if (this.GridListaDocumentos.Columns[e.ColumnIndex].Name == colStatus.Name)
                {
                    var cod = Fn.CInt(this.GridListaDocumentos.Rows[e.RowIndex].Cells[this.ColCodigo.Name].Value);
                    if (cod == 0) return;
                    var itemIdx = this.Servico.Config.Lista.FindIndex(c => c.Cod.Equals(cod));
                    if (itemIdx == -1) return;
                    var msg = this.Servico.Config.Lista[itemIdx].Erro;
                    if (String.IsNullOrEmpty(msg)) return;
                    Fn.msgBox(msg);

                }
            }
        }
        #endregion

        #region .: Arquivo Temporario :.

        /// <summary>
        /// Returns the full path of the written draft on success, or a message that starts with
        /// "Erro:" on failure; callers tell the two apart by that prefix, as
        /// btnTransmitirServidor_Click does. The draft is written with JavaScriptSerializer and
        /// read back with Json.NET in GetLocalConfig, so every saved field has to come through both
        /// serializers.
        /// </summary>
        private string SaveLocalConfig()
        {
            string result = string.Empty;
            FileInfo fi = new FileInfo(this.LocalFilePath);
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer js = new System.Web.Script.Serialization.JavaScriptSerializer();
                // Raised to int.MaxValue so a long product list does not exceed the serializer's
                // default length limit and throw.
                js.MaxJsonLength = int.MaxValue;
                result = js.Serialize(this.Servico.Config);
            }
            catch (Exception ex)
            {
                return "Erro: Falha ao Salvar Arquivo: " + ex.Message;
            }

            // An empty serialization is reported as an error rather than written as an empty
            // draft.
            if (String.IsNullOrEmpty(result))
                return "Erro: Falha ao Salvar Arquivo!";

            try
            {
                // The Arquivos folder is created on the first save, and an existing draft is
                // deleted through Fn.ExcluiArquivo before the new text is written.
                if (!fi.Directory.Exists) fi.Directory.Create();
                if (fi.Exists) Fn.ExcluiArquivo(fi.FullName);
                System.IO.File.WriteAllText(fi.FullName, result);
                // A new FileInfo is built for the returned path after the write.
                fi = new FileInfo(this.LocalFilePath);
                return fi.FullName;
            }
            catch (Exception ex)
            {
                return "Erro: Falha ao Gerar o XML: " + ex.Message;
            }

        }

        /// <summary>
        /// Never returns null: a missing, unreadable or unparsable draft gives a new
        /// ImportaProdutosConfig, and a broken draft is dropped without any message. userHash is
        /// overwritten with the current user's ID on every load, so a draft saved under another
        /// user is stamped with the current one.
        /// </summary>
        private ImportaProdutosConfig GetLocalConfig()
        {
            ImportaProdutosConfig cfg = null;

            string _JSON = string.Empty;

            FileInfo fi = new FileInfo(this.LocalFilePath);
            if (fi.Exists)
            {
                try
                { _JSON = File.ReadAllText(fi.FullName); }
                catch (Exception)
                { }
            }

            // A failed read leaves the text empty, so this branch is skipped and a new
            // configuration is built below.
            if (_JSON.Length > 0)
            {
                try
                {
                    cfg = Newtonsoft.Json.JsonConvert.DeserializeObject<ImportaProdutosConfig>(_JSON);
                }
                catch (Exception)
                {
                    cfg = null;
                }
            }

            if (cfg == null)
                cfg = new ImportaProdutosConfig();

            cfg.userHash = Peldedex.ClassesApoio.Fn.User.ID;
            cfg.SetNullables();

            return cfg;
        }
        #endregion

        /// <summary>
        /// The model product is always replaced by what ObterProdutoPadrao returns. When the user
        /// cancels its dialogs that is the fresh item it built at its start, and the text box then
        /// shows whatever SetTxtModeloProduto makes of that item.
        /// </summary>
        private void btnSelecionarProduto_Click(object sender, EventArgs e)
        {
            if (this.Servico.Config == null) this.Servico.Config = new ImportaProdutosConfig();
            this.Servico.Config.SetNullables();

            this.Servico.Config.ProdutoPadrao = this.ObterProdutoPadrao();

            this.SetTxtModeloProduto();
        }

        /// <summary>
        /// An import needs a model product with a non-zero code and the user's confirmation.
        /// Exceptions from ImportarListaExcel are swallowed and leave the list empty, so the
        /// handler then returns without a message.
        /// </summary>
        private void btnImportarExcel_Click(object sender, EventArgs e)
        {
            if (this.Servico.Config.ProdutoPadrao == null)
            {
                Fn.msgBox("É necessário selecionar um produto Modelo!", "Atenção", true);
                return;
            }
            if (this.Servico.Config.ProdutoPadrao.Cod == 0)
            {
                Fn.msgBox("É necessário selecionar um produto Modelo!", "Atenção", true);
                return;
            }
            if (!Fn.Confirma("Para importar uma lista de produtos, o sistema irá utilizar o cadastro de um produto existente como modelo. Deseja utilizar o produto " + this.Servico.Config.ProdutoPadrao.ToString() + " como padrão?", "Importação - Cadastro"))
            {
                return;
            }

            List<ImportaProdutosConfig.DetalheProduto> lstImportados = new List<ImportaProdutosConfig.DetalheProduto>();
            try
            {
                lstImportados = this.ImportarListaExcel();
            }
            catch (Exception)
            {
            }

            // ImportarListaExcel reports a failure as a one-item list whose Erro is set, e.g.
            // "Arquivo Não Localizado!"; that case is shown and the current list is kept. A single
            // real row without Erro goes on like any other import.
            if (lstImportados.Count == 0) return;
            if (lstImportados.Count == 1)
                if (Fn.SetTexto(lstImportados[0].Erro).Length > 0)
                {
                    Fn.msgBox(lstImportados[0].Erro, "Atenção", true);
                    return;
                }
            // The imported rows replace the whole list rather than being merged, and the draft is
            // rewritten at once; the path or error text returned by SaveLocalConfig is not checked
            // here.
            this.Servico.Config.Lista = lstImportados;
            this.SaveLocalConfig();

            this.Invalidate();
            this.RefreshGrid();
            this.Invalidate();
        }

        /// <summary>
        /// Field list offered to the ImportaExcell mapping dialog and used as the column headers of
        /// the template from btnBaixarModelo_Click, in this order. Custo is offered only when the
        /// model product is Beneficiamento or ServicoExterno, so for other types, None included,
        /// the template has no cost column. Campo.Estoque is not in this list. ProdutoPadrao must
        /// be set before this is called.
        /// </summary>
        private List<ImportaExcell.Campos> GetListaCampos()
        {
            List<ImportaExcell.Campos> lstCampos = new List<ImportaExcell.Campos>();

            lstCampos.Add(new ImportaExcell.Campos(Campo.Código));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Descrição));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Grupo));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Métrica));

            if (this.Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.Beneficiamento ||
                this.Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.ServicoExterno)
                lstCampos.Add(new ImportaExcell.Campos(Campo.Custo));

            lstCampos.Add(new ImportaExcell.Campos(Campo.Margem));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Preço));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Ncm));
            lstCampos.Add(new ImportaExcell.Campos(Campo.EstoquePadrao));
            lstCampos.Add(new ImportaExcell.Campos(Campo.PercReposicao));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Moeda));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Peso));
            lstCampos.Add(new ImportaExcell.Campos(Campo.Marca));

            return lstCampos;
        }

        /// <summary>
        /// Looks the product up on the server first and, when the answer has code 0, reads it from
        /// the local database instead. A code of 0 or below returns the blank item built here. The
        /// local fallback sets prices, margin and stock to 0, takes Filial from the current company
        /// and, when the stored type is None, the type from Config.GetTipoProduto.
        /// </summary>
        private ImportaProdutosConfig.DetalheProduto ObterProdutoPadrao(int codigo)
        {
            ImportaProdutosConfig.DetalheProduto result = new ImportaProdutosConfig.DetalheProduto();
            result.SetNullables();
            if (codigo > 0)
            {
                // A separate service is used for the lookup, so the form's own Config is not
                // touched by this request.
                ImportaProdutosService srv = new ImportaProdutosService(Fn.User);
                srv.Config.ProdutoPadrao = new ImportaProdutosConfig.DetalheProduto();
                srv.Config.ProdutoPadrao.Cod = codigo;
                ImportaProdutosConfig retorno = srv.ConsumirServico();

                result = retorno.ProdutoPadrao;

                #region .: Pesquisa Offline :.
                //Se não encontrou
                if (result.Cod == 0)
                {
                    DalHelper dal = new DalHelper(Fn.User.ConexaoDB);
                    // The group description comes from a left join, so a product without a group
                    // still gives one row. codigo is an int known to be above 0 here, so the
                    // appended text is only digits, e.g. 125 gives "Produto.Codigo = 125".
                    DataTable dtProduto = dal.ExecuteDataTable("SELECT Produto.Codigo, Produto.Descricao, Produto.Tipo, Produto.Grupo, \r\n" +
                                                               "Produto.MetricaTxt, ParametrosSistema_Detalhe.Descricao AS xGrupo,  Produto.stNcm, Produto.CodigoRef\r\n" +
                                                               "FROM         Produto LEFT OUTER JOIN\r\n" +
                                                               "                      ParametrosSistema_Detalhe ON Produto.Grupo = ParametrosSistema_Detalhe.Codigo\r\n" +
                                                               "WHERE     Produto.Codigo > 0 AND Produto.Codigo = " + codigo.ToString());
                    if (dtProduto != null)
                    {
                        if (dtProduto.Rows.Count > 0)
                        {
                            result.Cod = Fn.GetInt(dtProduto.Rows[0], "Codigo");
                            result.xDesc = Fn.GetString(dtProduto.Rows[0], "Descricao");
                            // The stored Tipo number is cast straight to the enum.
                            result.Tipo = (ImportaProdutosConfig.TpProduto)Fn.GetInt(dtProduto.Rows[0], "Tipo");
                            if (result.Tipo == ImportaProdutosConfig.TpProduto.None) result.Tipo = this.Servico.Config.GetTipoProduto();
                            result.Filial = this.Empresa.Codigo;

                            result.xUnid = Fn.GetString(dtProduto.Rows[0], "MetricaTxt");

                            result.xCat = new ObterListaService.DetalheData()
                            {
                                Codigo = Fn.GetInt(dtProduto.Rows[0], "Grupo"),
                                Descricao = Fn.GetString(dtProduto.Rows[0], "xGrupo")
                            };

                            result.CustoUn = 0;
                            result.Margem = 0;
                            result.PrecoUn = 0;
                            result.EstoqueUn = 0;
                            result.xNCM = Fn.GetString(dtProduto.Rows[0], "stNcm");
                            result.xEAN = Fn.GetString(dtProduto.Rows[0], "CodigoRef");
                            result.Erro = String.Empty;
                        }
                    }
                }
                #endregion
            }
            return result;
        }

        /// <summary>
        /// Lets the user choose the model product from a server list that depends on the product
        /// type, or by typing a code when there is no list. Some types share a list:
        /// ProdutoComposto and ProdParaRevenda both use ProdutoRevenda, Ferramentas uses
        /// ProdutoAlmoxarifado and Porcelanato uses ProdutosPedra. Types without a case keep the
        /// None service.
        /// </summary>
        private ImportaProdutosConfig.DetalheProduto ObterProdutoPadrao()
        {
            ImportaProdutosConfig.DetalheProduto result = new ImportaProdutosConfig.DetalheProduto();
            result.SetNullables();
            result.Tipo = this.Servico.Config.GetTipoProduto();

            ObterListaService osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.None, Fn.User.ID);
            switch (result.Tipo)
            {
                case ImportaProdutosConfig.TpProduto.Pedra:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutosPedra, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.ProdutoComposto:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoRevenda, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.ProdutoAlmoxarifado:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoAlmoxarifado, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.ProdParaRevenda:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoRevenda, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.ProdutoProducao:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoProducao, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.ServicoExterno:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoServico, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.Beneficiamento:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoBeneficiamento, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.Ferramentas:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutoAlmoxarifado, Fn.User.ID);
                    break;
                case ImportaProdutosConfig.TpProduto.Porcelanato:
                    osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.ProdutosPedra, Fn.User.ID);
                    break;
                default:
                    break;
            }

            // The service is called even when it is still None. An error or an empty answer
            // switches to a None service, which sends the user to the typed-code dialog below.
            ObterListaService.ListaConfig retorno = osrv1.ConsumirServico();
            if (retorno.Erro.Length > 0)
                osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.None, Fn.User.ID);
            if (retorno.Dados.Count == 0)
                osrv1 = new ObterListaService(ObterListaService.ListaConfig.TpLista.None, Fn.User.ID);

            // Cancelling the code dialog does not return here; control falls through to the list
            // block below, which then lists the None service's Dados.
            if (osrv1.Config.Tipo[0] == ObterListaService.ListaConfig.TpLista.None)
            {
                //Sem Lista, pergunta o Codigo
                uiGetTexto ui = new uiGetTexto("Informe o Código do Produto Modelo", "Localizar Produto Modelo", uiGetTexto.TipoMsgBox.Inteiro);
                ui.btnAceitar.Values.Text = "Localizar";
                if (ui.ShowDialog() == DialogResult.OK)
                {
                    // The typed text has its spaces removed and goes through Fn.RemoveLetras and
                    // Fn.CInt before the lookup.
                    int Codigo = Fn.CInt(Fn.RemoveLetras(ui.GetValue().Trim().Replace(" ", String.Empty), false, false));
                    result = this.ObterProdutoPadrao(Codigo);
                    return result;
                }
            }
            //lista produtos padrão
            {
                List<ObjetoProduto> src = new List<ObjetoProduto>();
                foreach (var item in osrv1.Config.Dados)
                {
                    src.Add(new ObjetoProduto(item.Codigo, item.Descricao));
                }
                uiConsultaLista ui = new uiConsultaLista(src);
                ui.Text = "Selecionar Modelo";
                if (ui.ShowDialog() == DialogResult.OK)
                {
                    // A code the list does not hold is still looked up directly by
                    // ObterProdutoPadrao.
                    int Codigo = ui.CodigoObjeto;
                    int idx = src.FindIndex(c => c.Codigo.Equals(Codigo));
                    if (idx != -1)
                    {
                        result = this.ObterProdutoPadrao(src[idx].Codigo);
                    }
                    else
                        //Não Encontrou
                        result = this.ObterProdutoPadrao(Codigo);
                }
            }

            return result;
        }

        #region .: Importa Lista :.

        /// <summary>
        /// Reads the chosen spreadsheet through the ImportaExcell mapping dialog and turns each row
        /// into a DetalheProduto seeded from the model product. A failure before reading, such as
        /// no model, a cancelled file dialog or a missing file, comes back as a one-item list with
        /// Erro set. A cancelled mapping, a sheet with no rows or no selected field gives an empty
        /// list.
        /// </summary>
        private List<ImportaProdutosConfig.DetalheProduto> ImportarListaExcel()
        {
            List<ImportaProdutosConfig.DetalheProduto> lstRetorno = new List<ImportaProdutosConfig.DetalheProduto>();
            this.Servico.Config.SetNullables();

            if (this.Servico.Config.ProdutoPadrao.Cod == 0)
            {
                lstRetorno.Add(new ImportaProdutosConfig.DetalheProduto() { Erro = "É necessário selecionar um produto!" });
                return lstRetorno;
            }

            FileInfo dFile = null;

            if (this.openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                dFile = new FileInfo(this.openFileDialog1.FileName);
            if (dFile == null)
            {
                lstRetorno.Add(new ImportaProdutosConfig.DetalheProduto() { Erro = "Não Foi Possível Carregar o Arquivo!" });
                return lstRetorno;
            }
            if (!dFile.Exists)
            {
                lstRetorno.Add(new ImportaProdutosConfig.DetalheProduto() { Erro = "Arquivo Não Localizado!" });
                return lstRetorno;
            }

            ImportaExcell ui = new ImportaExcell(dFile);
            ui.ListaCampos = this.GetListaCampos();
            if (ui.ShowDialog() != DialogResult.OK) return lstRetorno;
            if (ui.ListaProdutos.Rows.Count == 0) return lstRetorno;

            List<ImportaExcell.Campos> _Campos = new List<ImportaExcell.Campos>();
            foreach (var item in ui.ListaCampos)
                if (item.Selecionado) _Campos.Add(item);
            if (_Campos.Count == 0) return lstRetorno;

            // The column flags are rebuilt from scratch with all fields off; AddColuna is then
            // called with Importa true for each field that gets a value, and RefreshGrid hides the
            // columns whose flag stays off.
            this.Servico.Config.Colunas = new List<ColunaInfo>();
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Cod", Nome = "Cod", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xDesc", Nome = "xDesc", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xUnid", Nome = "xUnid", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xCat", Nome = "xCat", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "CustoUn", Nome = "CustoUn", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Margem", Nome = "Margem", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "PrecoUn", Nome = "PrecoUn", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "EstoqueUn", Nome = "EstoqueUn", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xNCM", Nome = "xNCM", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xEAN", Nome = "xEAN", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "EstoquePadrao", Nome = "EstoquePadrao", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "PercReposicao", Nome = "PercReposicao", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Moeda", Nome = "Moeda", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Peso", Nome = "Peso", Importa = false });
            this.Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Marca", Nome = "Marca", Importa = false });

            List<String> errosItens = new List<string>();

            // A model of type None takes the configuration's type, and a Pedra model always has
            // its unit set to "M2", so every Pedra row gets M2 whatever the sheet says.
            if (this.Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.None)
                this.Servico.Config.ProdutoPadrao.Tipo = this.Servico.Config.GetTipoProduto();
            if (this.Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.Pedra)
                this.Servico.Config.ProdutoPadrao.xUnid = "M2";

            Fn.Hourglass(true);
            Wait.Show("Obter Lista de Produtos...");

            // Fields filled by the model product are marked for display even when the sheet has no
            // column for them.
            if (this.Servico.Config.ProdutoPadrao.xUnid.Length > 0)
                this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xUnid", Nome = "xUnid", Importa = true });
            if (this.Servico.Config.ProdutoPadrao.xCat.Descricao.Length > 0 || this.Servico.Config.ProdutoPadrao.xCat.Codigo > 0)
                this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xCat", Nome = "xCat", Importa = true });
            if (this.Servico.Config.ProdutoPadrao.xNCM.Length > 0)
                this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xNCM", Nome = "xNCM", Importa = true });
            if (this.Servico.Config.ProdutoPadrao.xEAN.Length > 0)
                this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xEAN", Nome = "xEAN", Importa = true });

            try
            {
                // Each row starts from the model: type, unit, Filial, NCM, EAN and a new copy of
                // the category, so later changes to one item's category do not reach the model or
                // the other items.
                foreach (DataGridViewRow row in ui.ListaProdutos.Rows)
                {
                    ImportaProdutosConfig.DetalheProduto it = new ImportaProdutosConfig.DetalheProduto();
                    it.SetNullables();
                    it.Tipo = this.Servico.Config.ProdutoPadrao.Tipo;

                    //Importa as propriedades do Produto Padrao
                    it.xUnid = this.Servico.Config.ProdutoPadrao.xUnid;
                    it.Filial = this.Servico.Config.ProdutoPadrao.Filial;

                    it.xCat = new ObterListaService.DetalheData() { Codigo = this.Servico.Config.ProdutoPadrao.xCat.Codigo, Descricao = this.Servico.Config.ProdutoPadrao.xCat.Descricao };
                    it.xNCM = this.Servico.Config.ProdutoPadrao.xNCM;
                    it.xEAN = this.Servico.Config.ProdutoPadrao.xEAN;
                    it.Erro = String.Empty;

                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Only columns mapped in the dialog carry an ImportaExcell.Campos in Tag;
                        // other columns are skipped.
                        if (cell.OwningColumn.Tag != null)
                        {
                            try
                            {
                                ImportaExcell.Campos sItem = (ImportaExcell.Campos)cell.OwningColumn.Tag;
                                // Each field is matched by comparing upper-cased names against
                                // Campo. Every value has each occurrence of the text "NULL"
                                // removed, e.g. "NULL" becomes empty and the cell is treated as
                                // blank, and blank cells leave the value taken from the model.
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Código.ToUpper()))
                                {
                                    string _Cod = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_Cod.Length > 0)
                                    {
                                        it.Cod = Fn.CInt(_Cod);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "Cod", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Descrição.ToUpper()))
                                {
                                    it.xDesc = Fn.SetTexto(cell.Value).Trim();
                                    it.xDesc = it.xDesc.Replace("NULL", String.Empty);
                                    // Descriptions longer than 200 characters are passed through
                                    // Fn.Left with a length of 200.
                                    it.xDesc = it.xDesc.Length > 200 ? Fn.Left(it.xDesc, 200) : it.xDesc;
                                    if (it.xDesc.Length > 0)
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xDesc", Nome = sItem.NomeCampo, Importa = true });
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Grupo.ToUpper()))
                                {
                                    string _cat = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_cat.Length > 0)
                                    {
                                        // The group text is used twice: converted through Fn.CInt
                                        // as the category code and kept as typed as its
                                        // description.
                                        it.xCat = new ObterListaService.DetalheData() { Codigo = Fn.CInt(_cat), Descricao = _cat };
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xCat", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Métrica.ToUpper()))
                                {
                                    // For Pedra the sheet's unit is ignored and the model's unit
                                    // is kept; for other types a blank cell also falls back to the
                                    // model's unit.
                                    if (this.Servico.Config.ProdutoPadrao.Tipo == ImportaProdutosConfig.TpProduto.Pedra)
                                    {
                                        it.xUnid = this.Servico.Config.ProdutoPadrao.xUnid;
                                    }
                                    else
                                    {
                                        string _uni = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                        if (String.IsNullOrEmpty(_uni))
                                            it.xUnid = this.Servico.Config.ProdutoPadrao.xUnid;
                                        else
                                            it.xUnid = _uni;
                                    }

                                    if (it.xUnid.Length > 0)
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xUnid", Nome = sItem.NomeCampo, Importa = true });
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Custo.ToUpper()))
                                {
                                    string _custoUn = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_custoUn.Length > 0)
                                    {
                                        // Numeric fields go through Fn.CDec with true.
                                        it.CustoUn = Fn.CDec(_custoUn, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "CustoUn", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Margem.ToUpper()))
                                {
                                    string _marg = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_marg.Length > 0)
                                    {
                                        it.Margem = Fn.CDec(_marg, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "Margem", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Preço.ToUpper()))
                                {
                                    string _preco = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_preco.Length > 0)
                                    {
                                        it.PrecoUn = Fn.CDec(_preco, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "PrecoUn", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Estoque.ToUpper()))
                                {
                                    string _estUn = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_estUn.Length > 0)
                                    {
                                        it.EstoqueUn = Fn.CDec(cell.Value, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "EstoqueUn", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Ncm.ToUpper()))
                                {
                                    string _Ncm = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    // Besides Fn.RemoveLetras, the Replace calls strip '-', '_',
                                    // '/', '.' and spaces, so "6802.93-90" becomes "68029390"; an
                                    // NCM left empty keeps the model's value.
                                    _Ncm = Fn.RemoveLetras(_Ncm).Replace("-", "").Replace("_", "").Replace("/", "").Replace(".", "").Replace(" ", String.Empty).Trim();
                                    if (_Ncm.Length > 0)
                                    {
                                        it.xNCM = _Ncm;
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "xNCM", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.EstoquePadrao.ToUpper()))
                                {
                                    string _estPd = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_estPd.Length > 0)
                                    {
                                        it.EstoquePadrao = Fn.CDec(cell.Value, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "EstoquePadrao", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.PercReposicao.ToUpper()))
                                {
                                    string _prct = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_prct.Length > 0)
                                    {
                                        it.PercReposicao = Fn.CDec(cell.Value, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "PercReposicao", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Peso.ToUpper()))
                                {
                                    string _peso = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_peso.Length > 0)
                                    {
                                        it.Peso = Fn.CDec(cell.Value, true);
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "Peso", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Marca.ToUpper()))
                                {
                                    string _txt = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_txt.Length > 0)
                                    {
                                        it.Marca = _txt;
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "Marca", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                                if (sItem.NomeCampo.ToUpper().Equals(Campo.Moeda.ToUpper()))
                                {
                                    string _txt = Fn.SetTexto(cell.Value).Trim().Replace("NULL", String.Empty);
                                    if (_txt.Length > 0)
                                    {
                                        it.Moeda = _txt;
                                        this.Servico.Config.AddColuna(new ColunaInfo() { Data = "Moeda", Nome = sItem.NomeCampo, Importa = true });
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failing cell records one message naming the description read
                                // so far and the next cells are still read; a later failing cell
                                // on the same row overwrites the message.
                                it.Erro = "Item " + it.xDesc + " - " + ex.Message;
                            }
                        }
                    }
                    // A row is kept only when it has a code above 0 or a non-empty description, so
                    // rows lacking both are dropped even when they hold other values or an error.
                    bool imp = false;
                    if (it.Cod > 0) imp = true;
                    if (it.xDesc.Length > 0) imp = true;
                    if (imp)
                    {
                        if (!lstRetorno.Contains(it))
                            lstRetorno.Add(it);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when the loop ends or an exception stops it; the rows collected before a
            // failure are still returned.
            Fn.Hourglass(false);
            Wait.Close();

            return lstRetorno;
        }

        #endregion

        /// <summary>
        /// Field names used both as template column headers and to match the mapped columns by name
        /// in ImportarListaExcel, so changing one string changes both the header and the field it
        /// fills.
        /// </summary>
        public static class Campo
        {
            public static string Código { get { return "Código"; } }
            public static string Descrição { get { return "Descrição"; } }
            public static string Grupo { get { return "Grupo"; } }
            public static string Métrica { get { return "Métrica"; } }
            public static string Custo { get { return "Custo"; } }
            public static string Margem { get { return "Margem"; } }
            public static string Preço { get { return "Preço"; } }
            public static string Estoque { get { return "Estoque"; } }
            public static string Ncm { get { return "Ncm"; } }
            public static string EstoquePadrao { get { return "EstoquePadrao"; } }
            public static string PercReposicao { get { return "PercReposicao"; } }
            public static string Moeda { get { return "Moeda"; } }
            public static string Peso { get { return "Peso"; } }
            public static string Marca { get { return "Marca"; } }
        }

        /// <summary>
        /// Empties the list and deletes the draft; the redraw then shows no rows and hides the
        /// export button. Config.Colunas is left as it was.
        /// </summary>
        private void btnLimparLista_Click(object sender, EventArgs e)
        {
            this.Servico.Config.Lista = new List<ImportaProdutosConfig.DetalheProduto>();
            Fn.ExcluiArquivo(new FileInfo(this.LocalFilePath));
            this.Invalidate();
            this.RefreshGrid();
            this.Invalidate();
        }

        /// <summary>
        /// Exports every item of the list, whatever its status, as a DataTable built from the item
        /// properties.
        /// </summary>
        private void btnExportarDados_Click(object sender, EventArgs e)
        {
            DataTable dt = Fn.ConverteListParaDataTable<ImportaProdutosConfig.DetalheProduto>(this.Servico.Config.Lista);
            Fn.ExportDataTable(dt);
        }

        /// <summary>
        /// Builds a template with one text column per field from GetListaCampos, so its columns
        /// follow the current model product's type, e.g. Custo appears only for Beneficiamento or
        /// ServicoExterno. The file is opened only when Fn.ExportDataTable returns a name.
        /// </summary>
        private void btnBaixarModelo_Click(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();
            DataRow dr;
            String file;

            // Adiciona as colunas do DataTable
            foreach (ImportaExcell.Campos item in this.GetListaCampos())
                dt.Columns.Add(new DataColumn(item.NomeCampo, typeof(string)));

            // Preenche as linhas do DataTable
            dr = dt.NewRow();
            // The template carries one empty data row under the headers.
            dt.Rows.Add(dr);

            dt.AcceptChanges();
            file = Fn.ExportDataTable(dt);
            if (String.IsNullOrEmpty(file)) return;
            Fn.AbrirArquivo(file);
        }

        /// <summary>
        /// On an error from the server the message is shown and both Config and the draft are left
        /// as they were. On success Config becomes the server's answer, so the grid shows the
        /// statuses it returned, and the draft is deleted, which makes the next transmit send the
        /// in-memory configuration.
        /// </summary>
        private void btnTransmitirServidor_Click(object sender, EventArgs e)
        {
            ImportaProdutosConfig retorno = new ImportaProdutosConfig();

            // When a draft file exists, it is rewritten from the in-memory configuration and then
            // sent. Otherwise the in-memory configuration is sent.
            if (File.Exists(this.LocalFilePath))
            {
                string salvo = this.SaveLocalConfig();
                if (salvo.StartsWith("Erro:"))
                {
                    Fn.msgBox(salvo, "Atenção", true);
                    return;
                }
                retorno = this.Servico.ConsumirServico(new FileInfo(this.LocalFilePath));
            }
            else
                retorno = this.Servico.ConsumirServico();
            // SetNullables runs before Erro is read, since the length check below is made on the
            // value it leaves.
            retorno.SetNullables();
            if (retorno.Erro.Length > 0)
            {
                Fn.msgBox(retorno.Erro, "Atenção", true);
                return;
            }
            this.Servico.Config = retorno;
            this.RefreshGrid();
            Fn.ExcluiArquivo(new FileInfo(this.LocalFilePath));
            Fn.msgBox("Importação dos Dados Concluída com Sucesso!", "Atenção", true);
        }
    }
}

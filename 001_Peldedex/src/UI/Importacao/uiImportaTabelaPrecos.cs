/*
 * Lets a user load product prices, costs or margins from an Excel sheet, check them in a grid and
 * send them to the server for the company picked in the combo box. The constructor fixes one
 * action (price, cost or margin), and that action selects the JSON file under the application
 * folder where the working list is kept between sessions. Importing a sheet fills
 * Servico.Config.Lista, saves it to that file and redraws the grid; transmitting saves again,
 * sends the file through the service, shows the returned statuses and then deletes the file. The
 * grid, the JSON file and the upload all read the same Servico.Config, so each step must first
 * update Config and then save or refresh.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Newtonsoft.Json;

namespace Peldedex.UI.Importacao
{
    public partial class uiImportaTabelaPrecos : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Remembers only a successful server check; after a failure it stays false, so the next
        /// call tests the connection again.
        /// </summary>
        private bool verificouServidor = false;
        /// <summary>
        /// Cache of the price tables read from the server. The parameterless picker always refills
        /// it, and the code lookup fills it only when it is empty.
        /// </summary>
        private List<DropValue> __tabelas;

        /// <summary>
        /// Default screen: price update.
        /// </summary>
        public uiImportaTabelaPrecos() : this(ImportaPrecoCustoConfig.TpAcao.AtualizarPreco) { }

        /// <summary>
        /// Builds the screen for one action (price, cost or margin).
        /// </summary>
        protected uiImportaTabelaPrecos(ImportaPrecoCustoConfig.TpAcao acao)
        {
            // The first company of the user is the fallback when no company was saved in the local
            // file.
            Empresa = Fn.User.Empresas[0];
            // Carrega a Configuração Local (o arquivo da ação desta tela)
            Servico = new ImportaPrecoCustoService(new ImportaPrecoCustoConfig() { Acao = acao });
            // The service must already hold a config with the requested Acao here, because
            // LocalFilePath reads Servico.Config.Acao to pick the file name. Otherwise
            // GetLocalConfig would read the file of another action.
            Servico.Config = GetLocalConfig();
            // Acao is set again because the loaded file, or a fresh config built when no file
            // exists, may not carry the action this screen was opened for.
            Servico.Config.Acao = acao;
            // A saved Filial code other than 0 means a company was used in an earlier session, so
            // it replaces the default company.
            if (Servico.Config.Filial.Codigo != 0)
                Empresa = Fn.User.GetEmpresa(Servico.Config.Filial.Codigo);
            InitializeComponent();
            // Export stays hidden until RefreshGrid finds items that were not imported.
            btnExportarDados.Visible = false;
            // Combobox Empresas
            cbEmpresas.SelectedIndexChanged -= cbEmpresas_SelectedIndexChanged;
            // The handler is detached while the data source and selected value are set, so loading
            // the list and preselecting the company does not fire a company change.
            var empresas = Fn.ListaFiliais();
            Fn.SetDataSource(cbEmpresas, empresas);
            // The combo values are compared as text, so the company code is converted to a string
            // to match.
            cbEmpresas.SelectedValue = Empresa.Codigo.ToString();
            cbEmpresas.SelectedIndexChanged += cbEmpresas_SelectedIndexChanged;
        }        

        #region Public Class
        /// <summary>
        /// Column names shown in the downloadable template and matched against the Excel columns
        /// chosen in ImportaExcell. The match ignores case, so "código" in a sheet still maps to
        /// Código.
        /// </summary>
        public static class Campo {
            public static string Código { get { return ("Código"); } }
            public static string Descrição { get { return ("Descrição"); } }
            public static string Custo { get { return ("Custo"); } }
            public static string Margem { get { return ("Margem"); } }
            public static string Preço { get { return ("Preço"); } }
        }
        #endregion

        #region Private Events      
        /// <summary>
        /// A list restored from the local file is shown without the wait dialog. An empty list
        /// leaves the grid as the designer built it.
        /// </summary>
        private void uiImportaProdutos_Load(object sender, EventArgs e)
        {            
            if (Servico.Config.Lista.Count>0)
                RefreshGrid(false);
            SetTxtModeloProduto();            
        }        

        private void uiImportaProdutos_Shown(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Shows the price-table selector controls.
        /// </summary>
        public void ExibeTabelaPrecos()
        {
            ExibeTabelaPrecos(true);
        }

        /// <summary>
        /// Shows or hides the label, text box and button used to choose a price table.
        /// </summary>
        public void ExibeTabelaPrecos(bool visible)
        {
            this.btnSelecionarTabela.Visible = visible;
            this.txtTabelaSelecionada.Visible = visible;
            this.lblProdutoModelo.Visible = visible;
            Invalidate();
        }

        /// <summary>
        /// Leaves only the value column of the current action visible. With any other action the
        /// columns are left as they are. RefreshGrid resets column visibility from the imported
        /// columns, so a later refresh replaces what this sets.
        /// </summary>
        public void OcultarColunas()
        {
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarCusto)
            {                
                GridListaDocumentos.Columns[ColCustoUn.Name].Visible = true;
                GridListaDocumentos.Columns[ColMargemLucro.Name].Visible = false;
                GridListaDocumentos.Columns[ColPrecoUn.Name].Visible = false;
            }
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarPreco)
            {                
                GridListaDocumentos.Columns[ColCustoUn.Name].Visible = false;
                GridListaDocumentos.Columns[ColMargemLucro.Name].Visible = false;
                GridListaDocumentos.Columns[ColPrecoUn.Name].Visible = true;
            }
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarMargem)
            {
                GridListaDocumentos.Columns[ColCustoUn.Name].Visible = false;
                GridListaDocumentos.Columns[ColMargemLucro.Name].Visible = true;
                GridListaDocumentos.Columns[ColPrecoUn.Name].Visible = false;
            }
            Invalidate();
        }        

        /// <summary>
        /// The text falls back to "Tabela do Sistema" unless a table with a code above 0 is set.
        /// For example, code 3 with description "Atacado" shows "3 - Atacado", while a cancelled
        /// selection (code 0) shows the fallback.
        /// </summary>
        void SetTxtModeloProduto()
        {
            txtTabelaSelecionada.Text = "Tabela do Sistema";
            if (Servico.Config!= null)
                if (Servico.Config.TabelaPreco != null)
                    if (Servico.Config.TabelaPreco.Codigo>0)
                        txtTabelaSelecionada.Text = Servico.Config.TabelaPreco.Codigo.ToString() +" - "+ Servico.Config.TabelaPreco.Descricao;
        }
        #endregion

        #region Public Properties
        public ImportaPrecoCustoService Servico { get; set; }
        public Business.Cadastros.Empresa Empresa { get; set; }
        /// <summary>
        /// Each action has its own file. For example, AtualizarPreco gives DiretorioAplicacao +
        /// "\Arquivos\Importacao_ImportaPrecosAtualizarPreco.json". A null service or config gives
        /// the "None" file.
        /// </summary>
        public string LocalFilePath
        {
            get
            {
                var tp = ImportaPrecoCustoConfig.TpAcao.None;
                if (Servico != null) 
                    if (Servico.Config!=null)
                        tp = Servico.Config.Acao;
                
                return Fn.DiretorioAplicacao
                    + "\\Arquivos\\Importacao_ImportaPrecos" + tp.ToString()    
                    + ".json";
            }
        }
        #endregion

        #region Eventos Controls
        /// <summary>
        /// Loads the company only when the chosen code differs from the current one, so choosing
        /// the same company again causes no lookup.
        /// </summary>
        private void cbEmpresas_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!Fn.CInt(cbEmpresas.SelectedValue).Equals(Empresa.Codigo))
                Empresa = GetEmpresa();
        }

        /// <summary>
        /// Returns the company that matches the combo box and replaces Empresa only when the codes
        /// differ. Import and transmit call it so Filial always follows the visible selection.
        /// </summary>
        private Business.Cadastros.Empresa GetEmpresa()
        {
            if (!Fn.CInt(cbEmpresas.SelectedValue).Equals(Empresa.Codigo))
                Empresa = Fn.GetUser().GetEmpresa(Fn.CInt(cbEmpresas.SelectedValue));
            return Empresa;
        }

        /// <summary>
        /// Fills row idx, which must already exist in the grid, from one list item and clears its
        /// check box. Error items turn the whole row red with white text, and the status cell gets
        /// the same style.
        /// </summary>
        void UpdateRow(int idx, ImportaPrecoCustoConfig.DetalheProduto it)
        {
            GridListaDocumentos.Rows[idx].Cells[CheckColumn.Name].Value = 0;
            GridListaDocumentos.Rows[idx].Cells[ColCodigo.Name].Value = it.Cod;
            GridListaDocumentos.Rows[idx].Cells[ColDesc.Name].Value = it.xDesc;
            GridListaDocumentos.Rows[idx].Cells[ColCustoUn.Name].Value = it.CustoUn;
            GridListaDocumentos.Rows[idx].Cells[ColMargemLucro.Name].Value = it.Margem;
            GridListaDocumentos.Rows[idx].Cells[ColPrecoUn.Name].Value = it.PrecoUn;
            GridListaDocumentos.Rows[idx].Cells[colStatus.Name].Value = it.xStatus;
            if (it.cStatus == ImportaPrecoCustoConfig.DetalheProduto.TpStatus.Erro)
            {
                GridListaDocumentos.Rows[idx].Cells[colStatus.Name].Style = new DataGridViewCellStyle() { BackColor = System.Drawing.Color.Red, ForeColor = System.Drawing.Color.White };
                GridListaDocumentos.Rows[idx].DefaultCellStyle = new DataGridViewCellStyle() { BackColor = System.Drawing.Color.Red, ForeColor = System.Drawing.Color.White };
            }
        }       

        /// <summary>
        /// Returns true after one successful check for the life of the form. On failure it shows a
        /// message and returns false.
        /// </summary>
        bool VerificaConexaoServidor()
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

        void RefreshGrid()
        {
            RefreshGrid(true);
        }
        /// <summary>
        /// wait shows the hourglass and the wait dialog. Load passes false so nothing pops up while
        /// the form opens.
        /// </summary>
        void RefreshGrid(bool wait)
        {
            int index = 0;            
            if (wait)
            {
                Fn.Hourglass(true);                
                Wait.Show("Carregando Lista de Produtos...");
            }            
            
            // The rows are cleared before the loop, so index always matches the position of the
            // row just added and UpdateRow writes to that row.
            if (GridListaDocumentos.Rows != null)
                GridListaDocumentos.Rows.Clear();
            // Every column is made visible first so that columns hidden by an earlier import can
            // show again. Then the ones not imported this time are hidden.
            foreach (DataGridViewColumn column in GridListaDocumentos.Columns)
                column.Visible = true;

            // One grid row, 30 pixels tall, is added for each item in the list, in list order.
            foreach (var it in Servico.Config.Lista)
            {       
                bool passou = false;
                if (!passou)
                {                    
                    DataGridViewRow Gridrow = new DataGridViewRow();
                    Gridrow.Height = 30;
                    GridListaDocumentos.Rows.Add(Gridrow);
                    UpdateRow(index, it);
                    index++;
                }
            }

            // GetColunaInfo tells whether the last import marked a field as having data. For
            // example, a price sheet with an empty description column leaves xDesc with Importa
            // false, so Descricao is hidden.
            if (!Servico.Config.GetColunaInfo("Cod").Importa)
                GridListaDocumentos.Columns[ColCodigo.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("xDesc").Importa)
                GridListaDocumentos.Columns[ColDesc.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("CustoUn").Importa)
                GridListaDocumentos.Columns[ColCustoUn.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Margem").Importa)
                GridListaDocumentos.Columns[ColMargemLucro.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("PrecoUn").Importa)
                GridListaDocumentos.Columns[ColPrecoUn.Name].Visible = false;
            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
                // Lets the grid repaint at once after the wait dialog closes.
                Application.DoEvents();
            }

            // Every check box is set back to 0 after the rows are built.
            for (int i = 0; i < GridListaDocumentos.Rows.Count; i++)
                GridListaDocumentos.Rows[i].Cells[CheckColumn.Name].Value = 0;
            GridListaDocumentos.Refresh();
            btnExportarDados.Visible = false;
            // The export button is shown only when at least one row has a status other than Importado.
            if (Servico.Config.Lista.Count > 0)
            {
                // Counts every item whose status is not Importado, errors included. One such item
                // is enough to show Exportar.
                int contErro = Servico.Config.Lista.Count(c => c.cStatus != ImportaPrecoCustoConfig.DetalheProduto.TpStatus.Importado);
                if (contErro > 0)
                    btnExportarDados.Visible = true;
            }
            Invalidate();
        }

        /// <summary>
        /// A click on a status cell shows the error text stored for that item. Nothing happens when
        /// the code is 0, the code is not in the list or the item has no error. With duplicate
        /// codes the first matching item is used.
        /// </summary>
        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name == colStatus.Name)
                {
                    int cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[ColCodigo.Name].Value);                    
                    if (cod == 0)
                        return;
                    var idx = Servico.Config.Lista.FindIndex(c => c.Cod.Equals(cod));
                    if (idx == -1)
                        return;
                    var erro = Servico.Config.Lista[idx].Erro;
                    if (string.IsNullOrEmpty(erro))
                        return;
                    Fn.msgBox(erro);
                }
            }
        }

        /// <summary>
        /// Returns the full path of the written file on success, or a text starting with "Erro:" on
        /// failure. Callers in this form ignore the return value.
        /// </summary>
        string SaveLocalConfig()
        {
            var jsonConfig = string.Empty;
            var info = new FileInfo(LocalFilePath);
            try
            {                
                var serializer = new JavaScriptSerializer();
                // Lifts the serializer's default length limit so that large product lists can be
                // serialized.
                serializer.MaxJsonLength = Int32.MaxValue;
                jsonConfig = serializer.Serialize(Servico.Config);
            }
            catch (Exception e)
            {
                return "Erro: Falha ao Salvar Arquivo: " + e.Message;
            }
            if (string.IsNullOrEmpty(jsonConfig)) return "Erro: Falha ao Salvar Arquivo!";
            try
            {
                if (!info.Directory.Exists) info.Directory.Create();
                // Any existing file is deleted before writing the new content.
                if (info.Exists) Fn.ExcluiArquivo(info.FullName);
                System.IO.File.WriteAllText(info.FullName, jsonConfig);
                info = new FileInfo(LocalFilePath);
                return info.FullName;
            }
            catch (Exception e)
            {
                return "Erro: Falha ao Gerar o XML: " + e.Message;
            }
        }

        /// <summary>
        /// A missing file, a read error or invalid JSON all fall back to an empty config. Every
        /// returned config is stamped with the current user's ID and has SetNullables applied, so
        /// callers can read its members straight away.
        /// </summary>
        ImportaPrecoCustoConfig GetLocalConfig()
        {
            ImportaPrecoCustoConfig config = null;
            var jsonConfig = string.Empty;
            var info = new FileInfo(LocalFilePath);
            if (info.Exists)
            {
                try
                {
                    jsonConfig = System.IO.File.ReadAllText(info.FullName);
                }
                catch (Exception)
                {                   
                }
            }
            if (jsonConfig.Length > 0)
            {
                try
                {
                    config = JsonConvert.DeserializeObject<ImportaPrecoCustoConfig>(jsonConfig);
                }
                catch (Exception)
                {
                    config = null;
                }
            }
            if (config == null) config = new ImportaPrecoCustoConfig();
            config.userHash = Fn.User.ID;
            config.SetNullables();
            return config;
        }

        /// <summary>
        /// Asks the user for a price table and stores it in Config. A cancelled dialog stores an
        /// empty table, so the text box goes back to "Tabela do Sistema".
        /// </summary>
        private void btnSelecionarProduto_Click(object sender, EventArgs e)
        {
            if (Servico.Config == null) Servico.Config = new ImportaPrecoCustoConfig();
            Servico.Config.SetNullables();
            Servico.Config.TabelaPreco = ObterProdutoPadrao();
            SetTxtModeloProduto();
        }

        /// <summary>
        /// ImportarListaExcel reports some failures as a single item that holds only an Erro text,
        /// so a one-item list with an error is shown as a message and not imported. Exceptions are
        /// swallowed and leave the list empty, which also ends here with nothing changed.
        /// </summary>
        private void btnImportarExcel_Click(object sender, EventArgs e)
        {
            List<ImportaPrecoCustoConfig.DetalheProduto> Lista = new List<ImportaPrecoCustoConfig.DetalheProduto>();
            try
            {
                Lista = ImportarListaExcel();
            }
            catch (Exception)
            { }
            if (Lista.Count == 0) return;
            if (Lista.Count == 1)
            {
                if (Fn.SetTexto(Lista[0].Erro).Length > 0)
                {
                    Fn.msgBox(Lista[0].Erro, "Atenção", true);
                    return;
                }
            }
            Invalidate();
            // Gera o Arquivo Local
            Empresa = GetEmpresa();            
            // The company chosen now is stored with the list, so the next time the form opens it
            // selects the same company.
            Servico.Config.Filial.Codigo = Empresa.Codigo;
            Servico.Config.Filial.Descricao = Fn.SetTexto(Empresa.Nome);
            // The new list replaces the previous one entirely and is written to disk before the
            // grid is rebuilt.
            Servico.Config.Lista = Lista;
            SaveLocalConfig();
            RefreshGrid();            
            Invalidate();            
        }

        /// <summary>
        /// Builds a table with one column per field of the current action and a single empty row,
        /// then exports it. The exported file is opened only when the export returns a path.
        /// </summary>
        private void btnBaixarModelo_Click(object sender, EventArgs e)
        {
            DataTable dr = new DataTable();
            foreach (var campo in GetListaCampos())
                dr.Columns.Add(new DataColumn(campo.NomeCampo, typeof(string)));
            DataRow novo = dr.NewRow();   
            dr.Rows.Add(novo);
            dr.AcceptChanges();
            var si = Fn.ExportDataTable(dr);
            if (string.IsNullOrEmpty(si)) return;            
            Fn.AbrirArquivo(si);
        }

        /// <summary>
        /// The button stays disabled and the wait dialog stays open until the finally block, so a
        /// second click cannot start another send. The finally block also runs on the early return
        /// after an error.
        /// </summary>
        private async void btnTransmitirServidor_Click(object sender, EventArgs e)
        {
            btnTransmitirServidor.Enabled = false;
            Wait.Show("Enviando Lista de Produtos para o Servidor...");
            try
            {
                Empresa = GetEmpresa();
                Servico.Config.Filial.Codigo = Empresa.Codigo;
                Servico.Config.Filial.Descricao = Fn.SetTexto(Empresa.Nome);
                // The config is saved first, so the file sent to the server holds the current
                // company and list.
                SaveLocalConfig();
                ImportaPrecoCustoConfig Config = new ImportaPrecoCustoConfig();
                // When the file exists it is uploaded asynchronously. When it does not, the
                // synchronous service call is used.
                if (System.IO.File.Exists(LocalFilePath))
                    Config = await Servico.ConsumirServicoAsync(new System.IO.FileInfo(LocalFilePath));
                if (!System.IO.File.Exists(LocalFilePath))
                    Config = Servico.ConsumirServico();
                Config.SetNullables();

                // A non-empty Erro from the service stops here, and the local config and grid are
                // left as they were.
                if (Config.Erro.Length>0)
                {
                    Fn.msgBox(Config.Erro, "Atenção", true);
                    return;
                }
                    // The returned config, with its per-item statuses, replaces the local one and
                    // is shown. The file is then deleted, so the next opening of this screen
                    // starts with an empty list.
                    Servico.Config = Config;
                    SaveLocalConfig();
                    RefreshGrid(false);
                    Invalidate();
                    Fn.ExcluiArquivo(new System.IO.FileInfo(LocalFilePath));
                    Fn.msgBox("Importação dos Dados Concluída com Sucesso!", "Atenção", true);                                    
                                
            }
            finally
            {
                Wait.Close();
                btnTransmitirServidor.Enabled = true;            }
        }

        /// <summary>
        /// Código and Descrição are always included. Only the value field of the current action is
        /// added, so any other action gives just those two.
        /// </summary>
        private List<ImportaExcell.Campos> GetListaCampos()
        {
            List<ImportaExcell.Campos> campos = new List<ImportaExcell.Campos>();
            campos.Add(new ImportaExcell.Campos(Campo.Código));
            campos.Add(new ImportaExcell.Campos(Campo.Descrição));
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarCusto) campos.Add(new ImportaExcell.Campos(Campo.Custo));
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarMargem) campos.Add(new ImportaExcell.Campos(Campo.Margem));
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarPreco) campos.Add(new ImportaExcell.Campos(Campo.Preço));
            return (campos);
        }
 
        /// <summary>
        /// Always reloads the price tables from the server and refills the cache. Then it shows
        /// them in a picker. Cancel returns a table with an empty description and no code set.
        /// </summary>
        private ObterListaService.DetalheData ObterProdutoPadrao()
        {
            __tabelas = new List<DropValue>();
            ObterListaService lista = new ObterListaService(ObterListaService.ListaConfig.TpLista.TabelaPrecos, Servico.Config.userHash);
            var config = lista.ConsumirServico(ObterListaService.ListaConfig.TpLista.TabelaPrecos);            
            foreach (var it in config.Dados)
                __tabelas.Add(new DropValue(it.Descricao, it.Codigo));
            var form = new uiGetOpcao(false);
            form.Text = "Selecione uma Tabela";                        
            foreach (var it in __tabelas)
                form.AddOpcao(it.Descricao, it.Codigo);            
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var opc = form.SelectedValue;                
                return new ObterListaService.DetalheData() { Codigo = Fn.CInt(opc.getId), Descricao = opc.Descricao };
            }else
            {
                var tab = new ObterListaService.DetalheData();
                tab.Descricao = string.Empty;
                return tab;
            }                        
        }

        /// <summary>
        /// Looks a price table up by code and calls the server only when the cache is empty. Code
        /// 0, or a code not found, returns a table with an empty description.
        /// </summary>
        private ObterListaService.DetalheData ObterProdutoPadrao(int codigo)
        {
            var tab = new ObterListaService.DetalheData();
            tab.Descricao = string.Empty;

            if (codigo == 0) return tab;
            if (__tabelas == null) __tabelas = new List<DropValue>();
            if (__tabelas.Count == 0)
            {
                ObterListaService lista = new ObterListaService(ObterListaService.ListaConfig.TpLista.TabelaPrecos, Servico.Config.userHash);
                var config = lista.ConsumirServico(ObterListaService.ListaConfig.TpLista.TabelaPrecos);            
                foreach (var it in config.Dados)
                    __tabelas.Add(new DropValue(it.Descricao, it.Codigo));
            }
            
            foreach (var it in __tabelas)
            {
                if (Fn.CInt(it.Codigo).Equals(codigo))
                {
                    tab.Codigo = Fn.CInt(it.Codigo);
                    tab.Descricao = Fn.SetTexto(it.Descricao);
                    return tab;
                }
            }
            return tab;
        }

        /// <summary>
        /// Reads the chosen sheet into a list of products. A cancelled file dialog or a missing
        /// file gives a one-item list with only an error message. A cancelled mapping dialog, an
        /// empty sheet or no selected field gives an empty list.
        /// </summary>
        List<ImportaPrecoCustoConfig.DetalheProduto> ImportarListaExcel()
        {
            List<ImportaPrecoCustoConfig.DetalheProduto> Lista = new List<ImportaPrecoCustoConfig.DetalheProduto>();
            Servico.Config.SetNullables();
            FileInfo arq = null;
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                arq = new FileInfo(openFileDialog1.FileName);
            if (arq == null) { Lista.Add(new ImportaPrecoCustoConfig.DetalheProduto() { Erro = "Não Foi Possível Carregar o Arquivo!" }); return Lista; }
            if (!arq.Exists) { Lista.Add(new ImportaPrecoCustoConfig.DetalheProduto() { Erro = "Arquivo Não Localizado!" }); return Lista; }
            var form = new ImportaExcell(arq);
            form.ListaCampos = GetListaCampos();
            if (form.ShowDialog() != DialogResult.OK) return Lista;
            if (form.ListaProdutos.Rows.Count == 0) return Lista;

            var campos = new List<ImportaExcell.Campos>();
            foreach (var campo in form.ListaCampos)
                if (campo.Selecionado) campos.Add(campo);
            if (campos.Count == 0) return Lista;

            // Every column of the action is first registered as not imported. Each one becomes
            // imported only when some cell of that field has a value (see AddColuna below), and
            // RefreshGrid uses this to hide empty columns.
            Servico.Config.Colunas = new List<ColunaInfo>();
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Cod", Nome = "Cod", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo() { Data = "xDesc", Nome = "xDesc", Importa = false });
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarCusto) Servico.Config.Colunas.Add(new ColunaInfo() { Data = "CustoUn", Nome = "CustoUn", Importa = false });
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarMargem) Servico.Config.Colunas.Add(new ColunaInfo() { Data = "Margem", Nome = "Margem", Importa = false });
            if (Servico.Config.Acao == ImportaPrecoCustoConfig.TpAcao.AtualizarPreco) Servico.Config.Colunas.Add(new ColunaInfo() { Data = "PrecoUn", Nome = "PrecoUn", Importa = false });

            Fn.Hourglass(true);
            Wait.Show("Obter Lista de Produtos...");
            try
            {
                foreach (DataGridViewRow row in form.ListaProdutos.Rows)
                {
                    var item = new ImportaPrecoCustoConfig.DetalheProduto();                    
                    item.Erro = string.Empty;
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        // Only grid columns tagged with a Campos object, that is columns mapped to
                        // a field in ImportaExcell, are read.
                        if (cell.OwningColumn.Tag != null)
                        {
                            try
                            {
                                ImportaExcell.Campos campo = (ImportaExcell.Campos)cell.OwningColumn.Tag;
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Código.ToUpper()))
                                {
                                    // The text "NULL" is removed, so a cell holding NULL counts as
                                    // empty and leaves the field unchanged.
                                    var ss = Fn.SetTexto(cell.Value).Trim().Replace("NULL",string.Empty);
                                    if (ss.Length>0)
                                    {
                                        item.Cod = Fn.CInt(ss);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "Cod", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Descrição.ToUpper()))
                                {
                                    item.xDesc = Fn.SetTexto(cell.Value).Trim();
                                    item.xDesc = item.xDesc.Replace("NULL", string.Empty);
                                    // Descriptions longer than 200 characters are cut to their
                                    // first 200.
                                    item.xDesc = (item.xDesc.Length>200) ? Fn.Left(item.xDesc,200) : item.xDesc;
                                    if (item.xDesc.Length > 0) Servico.Config.AddColuna(new ColunaInfo() { Data = "xDesc", Nome = campo.NomeCampo, Importa = true });
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Custo.ToUpper()))
                                {
                                    var ss = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (ss.Length > 0)
                                    {
                                        item.CustoUn = Fn.CDec(ss, true);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "CustoUn", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }                                
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Margem.ToUpper()))
                                {
                                    var ss = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (ss.Length > 0)
                                    {
                                        item.Margem = Fn.CDec(ss, true);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "Margem", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                                if (campo.NomeCampo.ToUpper().Equals(Campo.Preço.ToUpper()))
                                {
                                    var ss = Fn.SetTexto(cell.Value).Trim().Replace("NULL", string.Empty);
                                    if (ss.Length > 0)
                                    {
                                        item.PrecoUn = Fn.CDec(ss, true);
                                        Servico.Config.AddColuna(new ColunaInfo() { Data = "PrecoUn", Nome = campo.NomeCampo, Importa = true });
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A conversion failure in one cell does not stop the row. The
                                // message is kept with the description read so far, and later
                                // fields still load.
                                item.Erro = "Item " + item.xDesc + " - " + e.Message;
                            }
                        }
                    }                    
                    var passou = false;                                                        
                    // Rows without a code above 0 are dropped, including ones that failed, because
                    // a code is needed to find the product.
                    if (item.Cod>0) passou = true;
                    if (passou)
                    {
                        // Contains uses DetalheProduto's equality to skip an item that is already
                        // in the list.
                        if (!Lista.Contains(item))
                            Lista.Add(item);
                    }
                }
            }
            catch (Exception) { }
            // Runs after the outer catch, so the hourglass and the wait dialog close even when
            // reading stops partway and a partial list is returned.
            Fn.Hourglass(false);
            Wait.Close();
            return Lista;            
        }


        /// <summary>
        /// Clears the list in memory, deletes its local file and redraws the empty grid.
        /// </summary>
        private void btnLimparLista_Click(object sender, EventArgs e)
        {
            Servico.Config.Lista = new List<ImportaPrecoCustoConfig.DetalheProduto>();
            Fn.ExcluiArquivo(new System.IO.FileInfo(LocalFilePath));
            RefreshGrid();
        }

        /// <summary>
        /// Exports the whole list with every status, not only the items that failed.
        /// </summary>
        private void btnExportarDados_Click(object sender, EventArgs e)
        {
            var dt = Fn.ConverteListParaDataTable(Servico.Config.Lista);
            Fn.ExportDataTable(dt);
        }        
        #endregion        
    }
}

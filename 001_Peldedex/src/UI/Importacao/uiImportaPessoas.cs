/*
 * Lets the user load people records of one TpPessoa from an Excel sheet, review them in a grid and
 * pass them to the server through ImportaPessoasService. The service's Config is the shared state:
 * ImportarListaExcel fills Config.Lista and Config.Colunas, SaveLocalConfig writes Config as JSON
 * to a per-type file, and GetLocalConfig reads that file back when the form is built, so an unsent
 * list is still there the next time the form opens. RefreshGrid rebuilds the grid from
 * Config.Lista and hides the columns the sheet did not supply. btnTransmitirServidor_Click hands
 * the saved file, or the in-memory config, to Servico.ConsumirServico; on success it replaces
 * Config with the reply and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using static Peldedex.Servicos.ImportaPessoasConfig;

namespace Peldedex.UI.Importacao
{
    public partial class uiImportaPessoas : KryptonForm
    {
        #region declaracoes 
        /// <summary>
        /// The controls are declared here and created and wired in InitializeComponent in the
        /// designer part. Any control touched before InitializeComponent runs is still null.
        /// </summary>
        internal KryptonDataGridView GridListaDocumentos;
        internal Panel pnlBotton;
        internal Panel pnlTop;
        KryptonButton btnImportarExcel;
        KryptonButton btnBaixarModelo;
        KryptonButton btnTransmitirServidor;
        OpenFileDialog openFileDialog1;
        /// <summary>
        /// Starts as None and is overwritten in the constructor. LocalFilePath and the window title
        /// are built from it, so it must be set before GetLocalConfig runs.
        /// </summary>
        TpPessoa Tipo = TpPessoa.None;
        /// <summary>
        /// Caches only a successful server check. After the first success VerificaConexaoServidor
        /// stops asking the server for the life of the form, while a failed check is asked again on
        /// the next call.
        /// </summary>
        bool verificouServidor = false;      
        KryptonButton btnLimparLista;
        KryptonDataGridViewCheckBoxColumn CheckColumn;
        KryptonDataGridViewTextBoxColumn ColCodigo;
        KryptonDataGridViewTextBoxColumn ColNome;
        KryptonDataGridViewTextBoxColumn ColFantasia;
        KryptonDataGridViewTextBoxColumn ColCpfCnpj;
        KryptonDataGridViewTextBoxColumn ColInscRG;
        KryptonDataGridViewTextBoxColumn ColPais;
        KryptonDataGridViewTextBoxColumn ColUF;
        KryptonDataGridViewTextBoxColumn ColCidade;
        KryptonDataGridViewTextBoxColumn ColCEP;
        KryptonDataGridViewTextBoxColumn ColRua;
        KryptonDataGridViewTextBoxColumn ColBairro;
        KryptonDataGridViewTextBoxColumn ColNumero;
        KryptonDataGridViewTextBoxColumn ColCompl;
        KryptonDataGridViewTextBoxColumn ColTelefone;
        KryptonDataGridViewTextBoxColumn ColTelefone1;
        KryptonDataGridViewTextBoxColumn ColTelefone2;
        KryptonDataGridViewTextBoxColumn ColCelular;
        KryptonDataGridViewTextBoxColumn ColEmail;
        KryptonDataGridViewTextBoxColumn ColObservacao;
        KryptonDataGridViewTextBoxColumn ColResponsavel;
        KryptonDataGridViewTextBoxColumn ColContato;
        DataGridViewTextBoxColumn colStatus;
        KryptonButton btnExportarDados;
        /// <summary>
        /// Field names that become the header text of the template sheet (see
        /// btnBaixarModelo_Click) and are compared, ignoring case, with each mapped sheet column's
        /// NomeCampo in ImportarListaExcel. Código keeps its accent here, while the matching
        /// ColunaInfo entry uses the key Cod.
        /// </summary>
        public static class Campo
        {
            public static string Código { get { return "Código"; } }
            public static string Nome { get { return "Nome"; } }
            public static string Fantasia { get { return "Fantasia"; } }
            public static string CpfCnpj { get { return "CpfCnpj"; } }
            public static string InscRG { get { return "InscRG"; } }
            public static string Pais { get { return "Pais"; } }
            public static string UF { get { return "UF"; } }
            public static string Cidade { get { return "Cidade"; } }
            public static string CEP { get { return "CEP"; } }
            public static string Bairro { get { return "Bairro"; } }
            public static string Rua { get { return "Rua"; } }
            public static string Numero { get { return "Numero"; } }
            public static string Compl { get { return "Compl"; } }
            public static string Responsavel { get { return "Responsavel"; } }
            public static string Celular { get { return "Celular"; } }
            public static string Telefone { get { return "Telefone"; } }
            public static string Telefone1 { get { return "Telefone1"; } }
            public static string Telefone2 { get { return "Telefone2"; } }
            public static string Email { get { return "Email"; } }
            public static string Contato { get { return "Contato"; } }
            public static string Observacao { get { return "Observacao"; } }
            public static string Bloqueado { get { return "Bloqueado"; } }
        }
        #endregion

        #region inicializacao
        /// <summary>
        /// Formulário de importação de pessoas
        /// </summary>
        public uiImportaPessoas(TpPessoa tipo)
        {            
            // Must come first: GetLocalConfig, two lines down, builds its file path from Tipo.
            this.Tipo = tipo;
            // Takes the first entry of the user's company list. An empty list fails here, before
            // the form is built.
            this.Empresa = Fn.User.Empresas[0];
            // The saved JSON for this Tipo, or a fresh config when there is none, becomes the
            // service's starting state.
            this.Servico = new ImportaPessoasService(GetLocalConfig());
            this.Servico.Config.TipoPessoa = Tipo.ToString();

            // InitializeComponent sets the window title to a fixed text. The title is assigned
            // after it so that the value built from Tipo replaces it.
            InitializeComponent();
            // Stays hidden until RefreshGrid finds rows whose status is not Importado.
            btnExportarDados.Visible = false;
            this.Text = "Importação de " + Tipo.ToString();
        }

        /// <summary>
        /// Only a list restored from the local file can be present at load time. It is shown
        /// without the wait dialog (wait = false), because the form is not on screen yet.
        /// </summary>
        private void uiImportaProdutos_Load(object sender, EventArgs e)
        {
            this.Invalidate();
            if (Servico.Config.Lista.Count > 0)
                RefreshGrid(false);
        }

        private void uiImportaProdutos_Shown(object sender, EventArgs e)
        {
        }
        #endregion

        #region propriedades
        /// <summary>
        /// Holds the Config that every handler reads and replaces. Config.Lista holds the rows, and
        /// Config.Colunas holds which fields were imported.
        /// </summary>
        public ImportaPessoasService Servico { get; set; }

        public Business.Cadastros.Empresa Empresa { get; set; }

        /// <summary>
        /// One file per person type under the application folder, for example
        /// Arquivos\Importacao_&lt;Tipo&gt;.json. Saving, loading, transmitting and clearing all
        /// use this path.
        /// </summary>
        public string LocalFilePath { get { return Fn.DiretorioAplicacao + "\\Arquivos\\" + "Importacao_" + Tipo.ToString() + ".json"; } }
        #endregion

        #region Funcoes
        /// <summary>
        /// Writes one DetalhePessoa into an existing grid row. idx must already exist, because
        /// RefreshGrid adds the row just before this call.
        /// </summary>
        private void UpdateRow(int idx, DetalhePessoa it)
        {
            GridListaDocumentos.Rows[idx].Cells[CheckColumn.Name].Value = 0;
            GridListaDocumentos.Rows[idx].Cells[ColCodigo.Name].Value = it.Cod;
            GridListaDocumentos.Rows[idx].Cells[ColNome.Name].Value = it.Nome;
            GridListaDocumentos.Rows[idx].Cells[ColFantasia.Name].Value = it.Fantasia;
            GridListaDocumentos.Rows[idx].Cells[ColCpfCnpj.Name].Value = it.CpfCnpj;
            GridListaDocumentos.Rows[idx].Cells[ColInscRG.Name].Value = it.InscRG;

            // Pais, UF and Cidade are replaced with empty DetalheData objects when null, because
            // the cells below call ToString on them and a null reference would throw. The item in
            // Config.Lista is changed in place, so these defaults also end up in the next saved
            // JSON.
            if (it.Pais == null) it.Pais = new ObterListaService.DetalheData();
            if (string.IsNullOrEmpty(it.Pais.Descricao)) it.Pais.Descricao = string.Empty;
            if (it.UF == null) it.UF = new ObterListaService.DetalheData();
            if (string.IsNullOrEmpty(it.UF.Descricao)) it.UF.Descricao = string.Empty;
            if (it.Cidade == null) it.Cidade = new ObterListaService.DetalheData();
            if (string.IsNullOrEmpty(it.Cidade.Descricao)) it.Cidade.Descricao = string.Empty;

            GridListaDocumentos.Rows[idx].Cells[ColPais.Name].Value = it.Pais.ToString();
            GridListaDocumentos.Rows[idx].Cells[ColUF.Name].Value = it.UF.ToString();
            GridListaDocumentos.Rows[idx].Cells[ColCidade.Name].Value = it.Cidade.ToString();

            GridListaDocumentos.Rows[idx].Cells[ColCEP.Name].Value = it.CEP;
            GridListaDocumentos.Rows[idx].Cells[ColRua.Name].Value = it.Rua;
            GridListaDocumentos.Rows[idx].Cells[ColBairro.Name].Value = it.Bairro;
            GridListaDocumentos.Rows[idx].Cells[ColNumero.Name].Value = it.Numero;
            GridListaDocumentos.Rows[idx].Cells[ColCompl.Name].Value = it.Compl;
            GridListaDocumentos.Rows[idx].Cells[ColTelefone.Name].Value = it.Telefone;
            GridListaDocumentos.Rows[idx].Cells[ColTelefone1.Name].Value = it.Telefone1;
            GridListaDocumentos.Rows[idx].Cells[ColTelefone2.Name].Value = it.Telefone2;
            GridListaDocumentos.Rows[idx].Cells[ColCelular.Name].Value = it.Celular;
            GridListaDocumentos.Rows[idx].Cells[ColEmail.Name].Value = it.Email;
            GridListaDocumentos.Rows[idx].Cells[ColObservacao.Name].Value = it.Observacao;
            GridListaDocumentos.Rows[idx].Cells[ColResponsavel.Name].Value = it.Responsavel;
            GridListaDocumentos.Rows[idx].Cells[ColContato.Name].Value = it.Contato;

            GridListaDocumentos.Rows[idx].Cells[colStatus.Name].Value = it.xStatus;
            // Only Erro rows get a style. Rows in any other status keep the grid defaults, since
            // RefreshGrid clears the grid and builds new rows each time.
            if (it.cStatus == DetalhePessoa.TpStatus.Erro)
            {
                // The status cell and the whole row are both painted red with white text, and the
                // row style paints every cell of the row.
                GridListaDocumentos.Rows[idx].Cells[colStatus.Name].Style = new DataGridViewCellStyle() { BackColor = Color.Red, ForeColor = Color.White };
                GridListaDocumentos.Rows[idx].DefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.Red, ForeColor = Color.White };
            }
        }

        /// <summary>
        /// Returns true once a check has succeeded and stays true after that. On failure it shows a
        /// message and returns false, and the next call tries the server again.
        /// </summary>
        private bool VerificaConexaoServidor()
        {
            if (!verificouServidor)
            {
                if (!ServerRequest.VerificaConexaoServidor())
                {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return false;
                }
                else
                {
                    verificouServidor = true;
                }
            }
            return verificouServidor;
        }

        /// <summary>
        /// The usual entry point, which shows the hourglass and the wait dialog while the grid is
        /// rebuilt.
        /// </summary>
        private void RefreshGrid()
        {
            RefreshGrid(true);
        }

        /// <summary>
        /// Preenche o grid de pessoas na lista
        /// </summary>
        private void RefreshGrid(bool wait)
        {
            // i follows the index of each new row. This works because the grid is emptied first,
            // so the nth item of Lista lands in row n.
            int i = 0;
            if (wait)
            {
                Fn.Hourglass(true);
                Wait.Show("Carregando Lista de Produtos...");
            }
            if (GridListaDocumentos.Rows != null) GridListaDocumentos.Rows.Clear();
            // Every column is made visible again first, because an earlier refresh may have hidden
            // columns that the current Config now marks as imported.
            foreach (DataGridViewColumn column in GridListaDocumentos.Columns)
                column.Visible = true;
            foreach (DetalhePessoa it in Servico.Config.Lista)
            {                
                DataGridViewRow row = new DataGridViewRow();
                // Rows are added one at a time and then filled through UpdateRow, rather than
                // bound to Lista.
                row.Height = 30;
                GridListaDocumentos.Rows.Add(row);
                UpdateRow(i, it);
                i++;
            }
            // Each check uses the Data key set in ImportarListaExcel: Cod, Nome and so on. Only
            // columns whose ColunaInfo has Importa false are hidden, so CheckColumn and colStatus
            // stay visible. A sheet without a Fantasia column, for example, hides ColFantasia.
            if (!Servico.Config.GetColunaInfo("Cod").Importa)
                GridListaDocumentos.Columns[ColCodigo.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Nome").Importa)
                GridListaDocumentos.Columns[ColNome.Name].Visible = false;            
            if (!Servico.Config.GetColunaInfo("Fantasia").Importa)
                GridListaDocumentos.Columns[ColFantasia.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("CpfCnpj").Importa)
                GridListaDocumentos.Columns[ColCpfCnpj.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("InscRG").Importa)
                GridListaDocumentos.Columns[ColInscRG.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Pais").Importa)
                GridListaDocumentos.Columns[ColPais.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("UF").Importa)
                GridListaDocumentos.Columns[ColUF.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Cidade").Importa)
                GridListaDocumentos.Columns[ColCidade.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("CEP").Importa)
                GridListaDocumentos.Columns[ColCEP.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Rua").Importa)
                GridListaDocumentos.Columns[ColRua.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Bairro").Importa)
                GridListaDocumentos.Columns[ColBairro.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Numero").Importa)
                GridListaDocumentos.Columns[ColNumero.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Compl").Importa)
                GridListaDocumentos.Columns[ColCompl.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Telefone").Importa)
                GridListaDocumentos.Columns[ColTelefone.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Telefone1").Importa)
                GridListaDocumentos.Columns[ColTelefone1.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Telefone2").Importa)
                GridListaDocumentos.Columns[ColTelefone2.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Celular").Importa)
                GridListaDocumentos.Columns[ColCelular.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Email").Importa)
                GridListaDocumentos.Columns[ColEmail.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Observacao").Importa)
                GridListaDocumentos.Columns[ColObservacao.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Responsavel").Importa)
                GridListaDocumentos.Columns[ColResponsavel.Name].Visible = false;
            if (!Servico.Config.GetColunaInfo("Contato").Importa)
                GridListaDocumentos.Columns[ColContato.Name].Visible = false;

            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
                // Lets the closed wait dialog and the cursor change paint before the grid is
                // refreshed.
                Application.DoEvents();
            }
            // Every check box is reset to 0. UpdateRow already writes 0, so all rows start
            // unchecked.
            for (int r = 0; r < GridListaDocumentos.Rows.Count; r++)
                GridListaDocumentos.Rows[r].Cells[CheckColumn.Name].Value = 0;
            GridListaDocumentos.Refresh();
            // The Export button is hidden on each refresh and shown again below only when at least
            // one row is not in status Importado.
            btnExportarDados.Visible = false;
            if (Servico.Config.Lista.Count > 0)
            {
                // Any status other than Importado counts, not only Erro. For example, 10 rows with 2 in
                // another status show the Export button.
                int QtdErros = Servico.Config.Lista.Count(c => c.cStatus != DetalhePessoa.TpStatus.Importado);
                if (QtdErros > 0) btnExportarDados.Visible = true;
            }
        }

        /// <summary>
        /// Clicking a status cell shows that row's error text. The row is found through its code,
        /// so rows without a code (0) show nothing.
        /// </summary>
        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {                
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name == colStatus.Name)
                {
                    // Fn.CInt turns the code cell into an int, and a cell that gives 0 ends the
                    // lookup.
                    int cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[ColCodigo.Name].Value);
                    if (cod == 0) return;
                    // FindIndex returns the first item with this code. If two items share code 5,
                    // a click on either row shows the error of the first one.
                    var f = Servico.Config.Lista.FindIndex(c => c.Cod.Equals(cod));
                    if (f == -1) return;
                    string msg = Servico.Config.Lista[f].Erro;
                    if (string.IsNullOrEmpty(msg)) return;
                    Fn.msgBox(msg);
                }
            }
        }

        /// <summary>
        /// Serializes the whole Config (list, column info, type and user) and writes it to
        /// LocalFilePath. It returns the full file path on success or a message starting with
        /// "Erro:" on failure, and does not throw from either step.
        /// </summary>
        private string SaveLocalConfig()
        {
            string json = string.Empty;
            FileInfo fileInfo = new FileInfo(LocalFilePath);
            try
            {
                System.Web.Script.Serialization.JavaScriptSerializer Serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                // The limit is raised to int.MaxValue, because JavaScriptSerializer's default
                // maximum length can make Serialize throw on a long list.
                Serializer.MaxJsonLength = int.MaxValue;

                json = Serializer.Serialize(Servico.Config);
            }
            catch (Exception e) { return "Erro: Falha ao Salvar Arquivo: " + e.Message; }
            if (string.IsNullOrEmpty(json)) return "Erro: Falha ao Salvar Arquivo!";
            try
            {
                if (!fileInfo.Directory.Exists) fileInfo.Directory.Create();
                // Any existing file is deleted before the new text is written, so the file always
                // holds one complete snapshot.
                if (fileInfo.Exists) Fn.ExcluiArquivo(fileInfo.FullName);
                File.WriteAllText(fileInfo.FullName, json);
                fileInfo = new FileInfo(LocalFilePath);
                return fileInfo.FullName;
            }
            catch (Exception e) { return "Erro: Falha ao Gerar o XML: " + e.Message; }
        }

        /// <summary>
        /// Never returns null. A missing file, an unreadable file or JSON that will not deserialize
        /// all give a new ImportaPessoasConfig. Either way userHash is set to the current user's ID
        /// and SetNullables is called.
        /// </summary>
        private ImportaPessoasConfig GetLocalConfig()
        {
            ImportaPessoasConfig ret = null;
            string json = string.Empty;
            FileInfo fileInfo = new FileInfo(LocalFilePath);
            if (fileInfo.Exists)
            {
                try
                {
                    // A read failure is ignored and leaves json empty, which leads to the fresh
                    // config below.
                    json = File.ReadAllText(fileInfo.FullName);
                }
                catch (Exception) { }
            }
            if (json.Length > 0)
            {
                try
                {
                    // The file is read back with Json.NET, while SaveLocalConfig writes it with
                    // JavaScriptSerializer.
                    ret = Newtonsoft.Json.JsonConvert.DeserializeObject<ImportaPessoasConfig>(json);
                }
                catch (Exception)
                {
                    ret = null;
                }
            }
            if (ret == null) ret = new ImportaPessoasConfig();
            ret.userHash = Fn.User.ID;
            ret.SetNullables();
            return ret;
        }
        #endregion
        
        #region botoes
        /// <summary>
        /// Runs the sheet import and, when rows come back, makes them the current list, saves them
        /// to the local file and redraws the grid. Any exception from the import is swallowed and
        /// leaves the list empty, so nothing changes.
        /// </summary>
        private void btnImportarExcel_Click(object sender, EventArgs e)
        {
            List<DetalhePessoa> lista = new List<DetalhePessoa>();
            try
            {
                lista = ImportarListaExcel();
            }
            catch (Exception) { }
            if (lista.Count == 0) return;
            // ImportarListaExcel reports a dialog or file problem as a single item that holds only
            // Erro, and that message is shown here. Cancelling the file dialog takes this path,
            // with the "could not load" message. A sheet with exactly one valid row whose reading
            // failed also lands here: the error is shown and the row is not loaded.
            if (lista.Count == 1)
                if (lista[0].Erro.SetTexto().Length > 0)
                {
                    Fn.msgBox(lista[0].Erro, "Atenção", true);
                    return;
                }
            // The previous list is replaced, not merged. The list is saved before the grid is
            // redrawn, so the file matches what the user sees.
            Servico.Config.Lista = lista;
            SaveLocalConfig();
            this.Invalidate();
            RefreshGrid();
            this.Invalidate();
        }

        /// <summary>
        /// Builds an empty template: one text column per field from GetListaCampos, in that order,
        /// and a single blank row. It exports the template through Fn.ExportDataTable and opens the
        /// result.
        /// </summary>
        private void btnBaixarModelo_Click(object sender, EventArgs e)
        {
            DataTable dt = new DataTable();

            foreach (var item in GetListaCampos())
            {
                dt.Columns.Add(new DataColumn(item.NomeCampo, typeof(string)));
            }

            DataRow dr = dt.NewRow();

            dt.Rows.Add(dr);
            dt.AcceptChanges();
                        
            string driveName = Fn.ExportDataTable(dt);
            // An empty path from Fn.ExportDataTable means nothing was written, so there is nothing
            // to open.
            if (string.IsNullOrEmpty(driveName)) return;

            //Abrindo o excel modelo para o usuario
            Fn.AbrirArquivo(driveName);
        }

        /// <summary>
        /// Prefers the saved local file when one exists and falls back to the in-memory Config
        /// otherwise. A reply with Erro leaves Config and the file as they are, so the user can try
        /// again.
        /// </summary>
        private void btnTransmitirServidor_Click(object sender, EventArgs e)
        {  
            ImportaPessoasConfig retorno = new ImportaPessoasConfig();
            if (File.Exists(LocalFilePath))
                retorno = Servico.ConsumirServico(new FileInfo(LocalFilePath));
            else
                retorno = Servico.ConsumirServico();
            // Called before Erro.Length is read from the service's reply.
            retorno.SetNullables();
            if (retorno.Erro.Length > 0)
            {                
                Fn.msgBox(retorno.Erro, "Atenção", true);
            }
            else
            {
                // The server's reply replaces the local Config, so the grid now shows the statuses
                // it returned. Rows not in status Importado make the Export button appear.
                Servico.Config = retorno;                
                this.Invalidate();
                RefreshGrid();
                this.Invalidate();
                // The local file is deleted only after success. The next time the form opens it
                // starts from a fresh config, while this form keeps the reply in memory.
                Fn.ExcluiArquivo(new FileInfo(LocalFilePath));
                Fn.msgBox("Importação dos Dados Concluída com Sucesso!", "Atenção", true);
            }
        }

        /// <summary>
        /// Campos de pessoas para importação
        /// </summary>
        private List<ImportaExcell.Campos> GetListaCampos()
        {
            // The order here is the template's column order and the list of fields the mapping
            // dialog offers. Here CEP comes before Cidade, unlike the grid, and Bloqueado has no
            // grid column.
            List<ImportaExcell.Campos> Campos = new List<ImportaExcell.Campos>();
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Código));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Nome));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Fantasia));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.CpfCnpj));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.InscRG));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Pais));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.UF));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.CEP));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Cidade));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Bairro));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Rua));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Numero));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Compl));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Responsavel));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Celular));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Telefone));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Telefone1));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Telefone2));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Email));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Contato));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Observacao));
            Campos.Add(new ImportaExcell.Campos(uiImportaPessoas.Campo.Bloqueado));
            return Campos;
        }

        /// <summary>
        /// Asks for a sheet, lets ImportaExcell map its columns to fields, then turns each sheet
        /// row into a DetalhePessoa. A dialog or file problem gives a one-item list holding only
        /// Erro, which btnImportarExcel_Click shows. A cancelled mapping, an empty sheet or no
        /// mapped field gives an empty list.
        /// </summary>
        private List<DetalhePessoa> ImportarListaExcel()
        {
            List<DetalhePessoa> lista = new List<DetalhePessoa>();
            // Servico.Config.SetNullables is called on the config before anything is read or
            // changed.
            Servico.Config.SetNullables();

            #region Seleção da planilha para importação

            FileInfo fileInfo = null;
            // Any result other than OK, a cancel for example, leaves fileInfo null and produces
            // the "could not load" item below.
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                fileInfo = new FileInfo(openFileDialog1.FileName);

            if (fileInfo == null)
            {
                lista.Add(new DetalhePessoa { Erro = "Não Foi Possível Carregar o Arquivo!" });
                return lista;
            }

            if (!fileInfo.Exists)
            {
                lista.Add(new DetalhePessoa { Erro = "Arquivo Não Localizado!" });
                return lista;
            }

            #endregion

            #region Carrega Pessoas

            //Abrindo a tela de selecao de campos
            ImportaExcell Importa = new ImportaExcell(fileInfo);

            //Passando a lista de campos de parceiros
            Importa.ListaCampos = GetListaCampos();

            // ImportaExcell works as a dialog. It reads the file, shows the rows in ListaProdutos
            // and records each mapping in a column's Tag and in the Selecionado flags of
            // ListaCampos.
            if (Importa.ShowDialog() != DialogResult.OK) return lista;

            if (Importa.ListaProdutos.Rows.Count == 0) return lista;

            //Verificando quais campos que o usuario selecionou
            List<ImportaExcell.Campos> selectedCampos = new List<ImportaExcell.Campos>();
            foreach (var item in Importa.ListaCampos)
                if (item.Selecionado)
                    selectedCampos.Add(item);

            // selectedCampos is used only to confirm that at least one field was mapped. The
            // reading below goes by each sheet column's Tag.
            if (selectedCampos.Count == 0) return lista;

            // Config.Colunas is rebuilt with every field marked as not imported. The loop then
            // calls AddColuna with Importa true for a field once some row has a non-empty value in
            // it, and RefreshGrid uses these flags to hide columns. The Telefone1 entry carries
            // the Nome Telefone.
            Servico.Config.Colunas = new List<ColunaInfo>();
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Cod", Nome = "Cod", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Nome", Nome = "Nome", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Fantasia", Nome = "Fantasia", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "CpfCnpj", Nome = "CpfCnpj", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "InscRG", Nome = "InscRG", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Pais", Nome = "Pais", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "UF", Nome = "UF", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Cidade", Nome = "Cidade", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "CEP", Nome = "CEP", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Rua", Nome = "Rua", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Bairro", Nome = "Bairro", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Numero", Nome = "Numero", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Compl", Nome = "Compl", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Telefone", Nome = "Telefone", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Telefone1", Nome = "Telefone", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Telefone2", Nome = "Telefone2", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Celular", Nome = "Celular", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Email", Nome = "Email", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Observacao", Nome = "Observacao", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Responsavel", Nome = "Responsavel", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Contato", Nome = "Contato", Importa = false });
            Servico.Config.Colunas.Add(new ColunaInfo { Data = "Bloqueado", Nome = "Bloqueado", Importa = false });

            #region Verificando e Analisando Linhas da PLanilha

            //Tela de Carregamento
            Fn.Hourglass(true);
            // The wait dialog is closed after the outer try, so an exception during reading still
            // closes it. That exception is swallowed and the rows built so far are returned.
            Wait.Show("Obter Lista...");

            try
            {
                //Lendo excel
                foreach (DataGridViewRow r in Importa.ListaProdutos.Rows)
                {
                    // SetNullables runs on each new record before any field is set, and Erro is
                    // cleared. The checks below then read Nome.Length, and Erro holds only this
                    // row's failure.
                    DetalhePessoa pes = new DetalhePessoa();
                    pes.SetNullables();
                    pes.Erro = string.Empty;

                    #region Lendo Colunas do Excel

                    foreach (DataGridViewCell c in r.Cells)
                    {
                        // Columns without a Tag were not mapped to any field and are skipped.
                        if (c.OwningColumn.Tag != null)
                        {
                            // A failure on one cell writes that row's Erro and moves on to the
                            // next cell. A later failing cell overwrites the message, and the row
                            // can still be kept.
                            try
                            {
                                var it = ((ImportaExcell.Campos)c.OwningColumn.Tag);

                                if (it.NomeCampo.ToUpper().Equals(Campo.Código.ToUpper()))
                                {
                                    // Replace removes the uppercase text NULL wherever it appears.
                                    // A value is marked as an imported column only when it is
                                    // still non-empty afterwards.
                                    string cod = c.Value.SetTexto().Trim().Replace("NULL", string.Empty);
                                    if (cod.Length > 0)
                                    {
                                        pes.Cod = Fn.CInt(cod);
                                        Servico.Config.AddColuna(new ColunaInfo { Data = "Cod", Nome = it.NomeCampo, Importa = true });
                                    }
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Nome.ToUpper()))
                                {
                                    pes.Nome = c.Value.SetTexto().Trim();
                                    pes.Nome = pes.Nome.Replace("NULL", string.Empty);
                                    // Values longer than 200 characters go through Fn.Left(…,
                                    // 200). Nome, Fantasia, CpfCnpj, InscRG, Pais, UF, Bairro,
                                    // Rua, Numero, Compl, Responsavel, Contato and Email get this
                                    // check; Cidade, CEP, Observacao, the phone fields and Celular
                                    // do not.
                                    pes.Nome = pes.Nome.Length > 200 ? Fn.Left(pes.Nome, 200) : pes.Nome;
                                    if (pes.Nome.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Nome", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Fantasia.ToUpper()))
                                {
                                    pes.Fantasia = c.Value.SetTexto().Trim();
                                    pes.Fantasia = pes.Fantasia.Replace("NULL", string.Empty);
                                    pes.Fantasia = pes.Fantasia.Length > 200 ? Fn.Left(pes.Fantasia, 200) : pes.Fantasia;
                                    if (pes.Fantasia.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Fantasia", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.CpfCnpj.ToUpper()))
                                {
                                    // The document fields are uppercased before NULL is removed,
                                    // so a lowercase null is removed here too. Name-like fields
                                    // such as Nome are not uppercased, so only NULL in capitals is
                                    // removed from them.
                                    pes.CpfCnpj = c.Value.SetTexto().ToUpper().Trim().Replace(" ", string.Empty);
                                    pes.CpfCnpj = pes.CpfCnpj.Replace("NULL", string.Empty);
                                    // Fn.RemoveLetras is applied only to a non-empty value, and
                                    // the same is done for CEP.
                                    if (pes.CpfCnpj.Length > 0) pes.CpfCnpj = Fn.RemoveLetras(pes.CpfCnpj);
                                    pes.CpfCnpj = pes.CpfCnpj.Length > 200 ? Fn.Left(pes.CpfCnpj, 200) : pes.CpfCnpj;
                                    if (pes.CpfCnpj.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "CpfCnpj", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.InscRG.ToUpper()))
                                {
                                    pes.InscRG = c.Value.SetTexto().ToUpper().Trim().Replace(" ", string.Empty);
                                    pes.InscRG = pes.InscRG.Replace("NULL", string.Empty);
                                    pes.InscRG = pes.InscRG.Length > 200 ? Fn.Left(pes.InscRG, 200) : pes.InscRG;
                                    if (pes.InscRG.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "InscRG", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Pais.ToUpper()))
                                {
                                    // The same cell fills both parts. Codigo gets Fn.CInt of the
                                    // uppercased text with spaces removed, and Descricao gets the
                                    // uppercased, trimmed text. The column counts as imported when
                                    // either part is set. UF and Cidade below follow the same
                                    // pattern.
                                    pes.Pais = new ObterListaService.DetalheData();
                                    pes.Pais.Codigo = Fn.CInt(c.Value.SetTexto().ToUpper().Trim().Replace(" ", string.Empty));
                                    pes.Pais.Descricao = c.Value.SetTexto().ToUpper().Trim();
                                    pes.Pais.Descricao = pes.Pais.Descricao.Replace("NULL", string.Empty);
                                    pes.Pais.Descricao = pes.Pais.Descricao.Length > 200 ? Fn.Left(pes.Pais.Descricao, 200) : pes.Pais.Descricao;
                                    if (pes.Pais.Descricao.Length > 0 || pes.Pais.Codigo != 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Pais", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.UF.ToUpper()))
                                {
                                    pes.UF = new ObterListaService.DetalheData();
                                    pes.UF.Codigo = Fn.CInt(c.Value.SetTexto().ToUpper().Trim().Replace(" ", string.Empty));
                                    pes.UF.Descricao = c.Value.SetTexto().ToUpper().Trim();
                                    pes.UF.Descricao = pes.UF.Descricao.Replace("NULL", string.Empty);
                                    pes.UF.Descricao = pes.UF.Descricao.Length > 200 ? Fn.Left(pes.UF.Descricao, 200) : pes.UF.Descricao;
                                    if (pes.UF.Descricao.Length > 0 || pes.UF.Codigo != 0) Servico.Config.AddColuna(new ColunaInfo { Data = "UF", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Cidade.ToUpper()))
                                {
                                    pes.Cidade = new ObterListaService.DetalheData();
                                    pes.Cidade.Codigo = Fn.CInt(c.Value.SetTexto().ToUpper().Trim().Replace(" ", string.Empty));
                                    pes.Cidade.Descricao = c.Value.SetTexto().ToUpper().Trim();
                                    pes.Cidade.Descricao = pes.Cidade.Descricao.Replace("NULL", string.Empty);
                                    if (pes.Cidade.Descricao.Length > 0 || pes.Cidade.Codigo != 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Cidade", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.CEP.ToUpper()))
                                {
                                    pes.CEP = c.Value.SetTexto().ToUpper().Trim().Replace(" ", string.Empty);
                                    pes.CEP = pes.CEP.Replace("NULL", string.Empty);
                                    if (pes.CEP.Length > 0) pes.CEP = Fn.RemoveLetras(pes.CEP);
                                    if (pes.CEP.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "CEP", Nome = it.NomeCampo, Importa = true });
                                }

                                if (it.NomeCampo.ToUpper().Equals(Campo.Bairro.ToUpper()))
                                {
                                    pes.Bairro = c.Value.SetTexto().Trim();
                                    pes.Bairro = pes.Bairro.Replace("NULL", string.Empty);
                                    pes.Bairro = pes.Bairro.Length > 200 ? Fn.Left(pes.Bairro, 200) : pes.Bairro;
                                    if (pes.Bairro.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Bairro", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Rua.ToUpper()))
                                {
                                    pes.Rua = c.Value.SetTexto().Trim();
                                    pes.Rua = pes.Rua.Replace("NULL", string.Empty);
                                    pes.Rua = pes.Rua.Length > 200 ? Fn.Left(pes.Rua, 200) : pes.Rua;
                                    if (pes.Rua.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Rua", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Numero.ToUpper()))
                                {
                                    pes.Numero = c.Value.SetTexto().Trim();
                                    pes.Numero = pes.Numero.Replace("NULL", string.Empty);
                                    pes.Numero = pes.Numero.Length > 200 ? Fn.Left(pes.Numero, 200) : pes.Numero;
                                    if (pes.Numero.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Numero", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Compl.ToUpper()))
                                {
                                    pes.Compl = c.Value.SetTexto().Trim();
                                    pes.Compl = pes.Compl.Replace("NULL", string.Empty);
                                    pes.Compl = pes.Compl.Length > 200 ? Fn.Left(pes.Compl, 200) : pes.Compl;
                                    if (pes.Compl.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Compl", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Responsavel.ToUpper()))
                                {
                                    pes.Responsavel = c.Value.SetTexto().Trim();
                                    pes.Responsavel = pes.Responsavel.Replace("NULL", string.Empty);
                                    pes.Responsavel = pes.Responsavel.Length > 200 ? Fn.Left(pes.Responsavel, 200) : pes.Responsavel;
                                    if (pes.Responsavel.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Responsavel", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Contato.ToUpper()))
                                {
                                    pes.Contato = c.Value.SetTexto().Trim();
                                    pes.Contato = pes.Contato.Replace("NULL", string.Empty);
                                    pes.Contato = pes.Contato.Length > 200 ? Fn.Left(pes.Contato, 200) : pes.Contato;
                                    if (pes.Contato.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Contato", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Email.ToUpper()))
                                {
                                    pes.Email = c.Value.SetTexto().Trim();
                                    pes.Email = pes.Email.Replace("NULL", string.Empty);
                                    pes.Email = pes.Email.Length > 200 ? Fn.Left(pes.Email, 200) : pes.Email;
                                    if (pes.Email.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Email", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Observacao.ToUpper()))
                                {
                                    pes.Observacao = c.Value.SetTexto().Trim();
                                    pes.Observacao = pes.Observacao.Replace("NULL", string.Empty);
                                    if (pes.Observacao.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Observacao", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Celular.ToUpper()))
                                {
                                    pes.Celular = c.Value.SetTexto().Trim();
                                    pes.Celular = pes.Celular.Replace("NULL", string.Empty);
                                    if (pes.Celular.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Celular", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Telefone.ToUpper()))
                                {
                                    pes.Telefone = c.Value.SetTexto().Trim();
                                    pes.Telefone = pes.Telefone.Replace("NULL", string.Empty);
                                    if (pes.Telefone.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Telefone", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Telefone1.ToUpper()))
                                {
                                    pes.Telefone1 = c.Value.SetTexto().Trim();
                                    pes.Telefone1 = pes.Telefone1.Replace("NULL", string.Empty);
                                    if (pes.Telefone1.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Telefone1", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Telefone2.ToUpper()))
                                {
                                    pes.Telefone2 = c.Value.SetTexto().Trim();
                                    pes.Telefone2 = pes.Telefone2.Replace("NULL", string.Empty);
                                    if (pes.Telefone2.Length > 0) Servico.Config.AddColuna(new ColunaInfo { Data = "Telefone2", Nome = it.NomeCampo, Importa = true });
                                }
                                if (it.NomeCampo.ToUpper().Equals(Campo.Bloqueado.ToUpper()))
                                {                                    
                                    // Fn.CBool is called only for non-empty text, so a blank cell
                                    // leaves Bloqueado at the value SetNullables gave it.
                                    string blq = c.Value.SetTexto().Trim().ToUpper().Replace("NULL", string.Empty);
                                    if (blq.Length > 0)
                                    {
                                        pes.Bloqueado = Fn.CBool(blq);
                                        Servico.Config.AddColuna(new ColunaInfo { Data = "Bloqueado", Nome = it.NomeCampo, Importa = true });
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // The message names the row by the Nome read so far. Nome is empty
                                // if the failing cell comes before the Nome cell.
                                pes.Erro = "Item " + pes.Nome + " - " + ex.Message;
                            }
                        }

                    }

                    #endregion

                    // A row is kept only if it has a positive code or a non-empty name. A row with
                    // only a CPF, for example, is dropped. Rows whose Erro is set are still kept.
                    bool sats = false;

                    if (pes.Cod > 0) sats = true;
                    if (pes.Nome.Length > 0) sats = true;

                    #region Adicionando na Lista
                    //Adicionando ao array
                    if (sats)
                    {
                        // Contains compares with DetalhePessoa's Equals. Each pes is a new object,
                        // so duplicates are dropped only if that type defines value equality.
                        if (!lista.Contains(pes))
                            lista.Add(pes);
                    }

                    #endregion

                }
            }
            catch (Exception) { }

            #endregion

            Fn.Hourglass(false);
            Wait.Close();

            #endregion

            return lista;
        }

        /// <summary>
        /// Empties the list and deletes the local file, so an import that was not sent is gone.
        /// Config.Colunas is not touched, and the columns hidden by the last import stay hidden on
        /// the empty grid.
        /// </summary>
        private void btnLimparLista_Click(object sender, EventArgs e)
        {
            Servico.Config.Lista = new List<DetalhePessoa>();
            Fn.ExcluiArquivo(new FileInfo(LocalFilePath));
            this.Invalidate();
            RefreshGrid();
            this.Invalidate();
        }

        /// <summary>
        /// Exports the whole Config.Lista as a table, not only the rows in error. The visibility
        /// check in RefreshGrid is the only place that counts rows not in status Importado.
        /// </summary>
        private void btnExportarDados_Click(object sender, EventArgs e)
        {
            DataTable dt = Fn.ConverteListParaDataTable<DetalhePessoa>(Servico.Config.Lista);
            Fn.ExportDataTable(dt);
        }
        #endregion
                
    }
}

/*
 * Lists sales quotes for one branch and period in a grid. The constructor fills the branch and
 * period combos with their handlers detached. The grid first loads on the form's first Resize
 * through AtualizaLista(false). Later loads run on a branch or period change, or the Atualizar
 * button, and show a wait message. The Periodo string is the shared state that AtualizaLista turns
 * into a date range: "999" means all dates, a single dd/MM/yyyy value means that whole month, and
 * "dd/MM/yyyy a dd/MM/yyyy" means a custom range. After the service call, RefreshGrid rebuilds the
 * rows from Evento.Config.Documentos.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using System.IO;
using System.Xml;

using Peldedex.ClassesApoio;
using Peldedex.Business.NFe;
using Peldedex.Business.Cadastros;
using Peldedex.Servicos.ListaDocumentoVendas;
using static Peldedex.Servicos.AcoesMDFe;

using NFe;
using NFe.Settings;
using ComponentFactory.Krypton.Toolkit;
using Bootstrap.Control;
using Peldedex.Servicos;

namespace Peldedex.UI.Vendas.Orcamentos
{
    public partial class uiListaOrcamentos : KryptonForm
    {
        #region Construtor

        public uiListaOrcamentos(ListaDocumentoVendasConfig.SearchInfo.TpDocumento tipo)
        {
            TipoDocumento = tipo;
            // The starting company is the user's first company; the combo is set to its code
            // below.
            Empresa = Fn.User.Empresas[0];
            Evento = new ListaDocumentoVendasService(Fn.User);

            InitializeComponent();

            // InitializeComponent has attached these handlers; detaching them keeps the
            // data-source binding and the initial SelectedValue assignments from starting a server
            // load before the form is shown.
            cbEmpresas.SelectedIndexChanged -= cbEmpresas_SelectedIndexChanged;
            cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;

            // Carrega as Empresas
            var tipos = Fn.ListaFiliais();
            Fn.SetDataSource(cbEmpresas, tipos);
            cbEmpresas.SelectedValue = Empresa.Codigo.ToString();
            ListaPeriodo = GetListaMovimentos();
            Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
            // The first day of the current month in dd/MM/yyyy is the same value
            // GetListaMovimentos gives the current-month entry, so this selects that entry.
            Periodo = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("dd/MM/yyyy");
            cmbFiltroData.SelectedValue = Periodo;

            cbEmpresas.SelectedIndexChanged += cbEmpresas_SelectedIndexChanged;
            cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;

            // Folder is derived from the starting company's code; SalvaXML falls back to a path
            // from it.
            Folder = NFeAux.GetFolders(Empresa.Codigo);
        }

        #endregion

        #region Propriedades

        public ListaDocumentoVendasConfig.SearchInfo.TpDocumento TipoDocumento { get; set; }
        public FolderInfo Folder { get; set; }
        public Business.Cadastros.Empresa Empresa { get; set; }

        public ListaDocumentoVendasService Evento { get; set; }

        public string Periodo { get; set; }

        #endregion

        #region Eventos

        private void cbEmpresas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reselecting the branch that is already current does nothing; only a different code
            // reloads the list.
            if (!Fn.CInt(cbEmpresas.SelectedValue).Equals(Empresa.Codigo))
            {
                Empresa = Fn.GetUser().GetEmpresa(Fn.CInt(cbEmpresas.SelectedValue));
                AtualizaLista(true);
            }
        }

        private void cmbFiltroData_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reselecting the current period is ignored; the old value is kept so a cancelled
            // dialog can restore it.
            if (Periodo.Equals(Fn.SetTexto(cmbFiltroData.SelectedValue))) return;
            var periodoAnterior = Periodo;
            Periodo = Fn.SetTexto(cmbFiltroData.SelectedValue);
            // -1 is the value of the "Adicionar Período" entry, which asks the user for a custom
            // start and end date.
            if (Fn.CInt(cmbFiltroData.SelectedValue) == -1)
            {
                var ug = new uiGetPeriodo(false);
                if (ug.ShowDialog() == DialogResult.OK)
                {
                    Periodo = ug.DataInicio.ToString("dd/MM/yyyy") + " a " + ug.DataFinal.ToString("dd/MM/yyyy");
                    // The range string is both the display text and the value of the new entry, so
                    // a range already in the list is matched case-insensitively and not added
                    // twice.
                    var _idx = ListaPeriodo.FindIndex(c => c.getId.ToUpper().Equals(Periodo.ToUpper()));
                    if (_idx == -1)
                    {
                        ListaPeriodo.Add(new DropValue(Periodo, Periodo));
                        // The handler is detached so that rebinding and selecting the new entry do
                        // not re-enter this method.
                        cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;
                        Fn.SetDataSource(cmbFiltroData, ListaPeriodo);
                        cmbFiltroData.SelectedValue = Periodo;
                        cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
                        cmbFiltroData.Refresh();
                    }
                }
                else
                {
                    // On cancel the previous period is restored and reselected with the handler
                    // detached, and the method returns without reloading.
                    Periodo = periodoAnterior;
                    cmbFiltroData.SelectedIndexChanged -= cmbFiltroData_SelectedIndexChanged;
                    cmbFiltroData.SelectedValue = Periodo;
                    cmbFiltroData.SelectedIndexChanged += cmbFiltroData_SelectedIndexChanged;
                    return;
                }
            }

            AtualizaLista(true);
        }

        private List<DropValue> ListaPeriodo { get; set; }

        private List<DropValue> GetListaMovimentos()
        {
            DateTime dtMes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            DateTime dtProximoMes = dtMes.AddMonths(1);
            DateTime dtProximoMes_2 = dtMes.AddMonths(-1);
            DateTime dtProximoMes_3 = dtProximoMes_2.AddMonths(-1);
            DateTime dtProximoMes_4 = dtProximoMes_3.AddMonths(-1);

            ListaPeriodo = new List<DropValue>();
            ListaPeriodo.Add(new DropValue("Todos", "999"));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(dtProximoMes.Month) + "/" + dtProximoMes.ToString("yyyy"), dtProximoMes.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(dtMes.Month) + "/" + dtMes.ToString("yyyy"), dtMes.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(dtProximoMes_2.Month) + "/" + dtProximoMes_2.ToString("yyyy"), dtProximoMes_2.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(dtProximoMes_3.Month) + "/" + dtProximoMes_3.ToString("yyyy"), dtProximoMes_3.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue(Fn.DescricaoMes(dtProximoMes_4.Month) + "/" + dtProximoMes_4.ToString("yyyy"), dtProximoMes_4.ToString("dd/MM/yyyy")));
            ListaPeriodo.Add(new DropValue("Adicionar Período", "-1"));

            return ListaPeriodo;
        }

        /// <summary>
        /// idx must already be a row of the grid. The Emitente column shows the site name when it
        /// is non-empty, and otherwise the client name.
        /// </summary>
        private void UpdateRow(int idx, DetalheVenda it)
        {
            GridListaDocumentos.Rows[idx].Cells[MDFeCod.Name].Value = it.Codigo;
            GridListaDocumentos.Rows[idx].Cells[MDFenr.Name].Value = it.NroDocumento;
            GridListaDocumentos.Rows[idx].Cells[MDFEdtEm.Name].Value = it.DataCriacao;
            GridListaDocumentos.Rows[idx].Cells[MDFeDescEmit.Name].Value = !String.IsNullOrEmpty(it.ObraNome) ? it.ObraNome : it.ClienteNome;
        }


        private void btnAtualizar_Click(object sender, EventArgs e)
        {
            AtualizaLista(true);
        }

        private void userListaNFeTransmissao_Resize(object sender, EventArgs e)
        {
            // Only the first Resize loads the list, without the wait dialog; the flag makes every
            // later resize a no-op.
            if (first)
            {
                first = false;
                AtualizaLista(false);
            }
        }

        private bool first = true;
        private bool verificouServidor = false;

        private void AtualizaLista(bool wait)
        {
            // The server connection is checked once per form; after a failure a message is shown
            // and the next call checks again.
            if (!verificouServidor)
            {
                if (!Peldedex.Servicos.ServerRequest.VerificaConexaoServidor())
                {
                    Fn.msgBox("Não Foi Possível Conectar no Servidor! Tente Novamente!");
                    return;
                }

                verificouServidor = true;
            }

            if (wait)
            {
                Fn.Hourglass(true);
                Wait.Show("Consultando Lista de Orçamentos...");
            }

            // A fresh service object is created on each load, so search settings from the previous
            // load do not carry over.
            Evento = new ListaDocumentoVendasService(Fn.User);
            Evento.Config.Search.Filial = Fn.CInt(cbEmpresas.SelectedValue);
            Evento.Config.Search.SetTipoDocumento(TipoDocumento);

            Periodo = Fn.SetTexto(Periodo);
            if (String.IsNullOrEmpty(Periodo)) Periodo = "999";

            // A custom range is split on " a ". For example "01/02/yyyy a 15/02/yyyy" gives a
            // start of 01/02 and an end of 15/02, with spaces removed before each date is parsed.
            if (Periodo.Contains(" a "))
            {
                var arr = Periodo.Split(new string[] { " a " }, StringSplitOptions.RemoveEmptyEntries);
                string s_dtInicio = arr[0];
                string s_dtFim = arr[1];

                Evento.Config.Search.DataInicio = Fn.SetDateTime(s_dtInicio.Replace(" ", String.Empty).Trim());
                Evento.Config.Search.DataFim = Fn.SetDateTime(s_dtFim.Replace(" ", String.Empty).Trim());
            }
            else
            {
                if (Periodo.Equals("999"))
                {
                    // "All" is sent as a range from 1900-01-01 to the end of the current day.
                    Evento.Config.Search.DataInicio = new DateTime(1900, 1, 1);
                    Evento.Config.Search.DataFim = Fn.AbsoluteEnd(DateTime.Now);
                }
                else
                {
                    // A month value is reduced to the first day of its month. The end is the first
                    // day of the next month minus one day, passed through AbsoluteEnd. A February
                    // value therefore ends on the 28th or 29th.
                    Evento.Config.Search.DataFim = Fn.SetDateTime(Periodo);
                    Evento.Config.Search.DataInicio = new DateTime(Evento.Config.Search.DataFim.Value.Year, Evento.Config.Search.DataFim.Value.Month, 1);
                    Evento.Config.Search.DataFim = Fn.AbsoluteEnd(Evento.Config.Search.DataInicio.Value.AddMonths(1).AddDays(-1));
                }
            }

            Evento.Config.SetNullables();

            ListaDocumentoVendasConfig _cfg = Evento.ConsumirServico();
            // The returned documents replace the config's list, and every Checked flag is cleared
            // before the grid is drawn.
            Evento.Config.Documentos = _cfg.Documentos;

            foreach (var mde in Evento.Config.Documentos) mde.Checked = false;

            RefreshGrid();

            if (wait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }
        }

        private void RefreshGrid()
        {
            var idx = 0;
            // Rows are cleared before adding, so the running idx matches each row just appended.
            if (GridListaDocumentos.Rows != null) GridListaDocumentos.Rows.Clear();
            foreach (DetalheVenda mde in Evento.Config.Documentos)
            {
                // Documents with code 0, or with a branch other than the current Empresa, get no
                // row.
                if (mde.Codigo != 0)
                {
                    if (mde.Filial == Empresa.Codigo)
                    {
                         var excluir = (false);

                         if (!excluir)
                         {
                             DataGridViewRow row = new DataGridViewRow();
                             // Each row is 30 high rather than the designer template's 18.
                             row.Height = 30;
                             GridListaDocumentos.Rows.Add(row);

                             UpdateRow(idx, mde);
                             idx++;
                         }
                    }
                }
            }

            GridListaDocumentos.Refresh();
        }

        #endregion

        private void GridListaDocumentos_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give index -1 and are ignored. Only the action-button column is
            // handled, and its quote code comes from the hidden MDFeCod cell.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
            
                if (GridListaDocumentos.Columns[e.ColumnIndex].Name == btnAbrirArquivo.Name)
                {
                    var cod = Fn.CInt(GridListaDocumentos.Rows[e.RowIndex].Cells[MDFeCod.Name].Value);
                    if (cod == 0) return;
                    DetalheVenda mde = new DetalheVenda();
                    int _idx = -1;
                    // The code is looked up in the loaded list; if it is not found, mde stays a
                    // new empty DetalheVenda.
                    if (Evento.Config.Documentos.Count > 0) _idx = Evento.Config.Documentos.FindIndex(c => c.Codigo.Equals(cod));
                    if (_idx != -1) mde = Evento.Config.Documentos[_idx];
                }
            }
        }

        /// <summary>
        /// Builds an action request from a document code and action, stamped with the current
        /// user's ID.
        /// </summary>
        private AcoesMDFeConfig ExecutarAcao(Int32 codigoMDFe, AcoesMDFeConfig.TpAcao acao, bool exibeWait)
        {
            var cfg = new AcoesMDFeConfig()
            {
                Codigo = codigoMDFe,
                userHash = Fn.User.ID,
                Acao = acao
            };
            return ExecutarAcao(cfg, exibeWait);
        }
        private AcoesMDFeConfig ExecutarAcao(AcoesMDFeConfig cfg, bool exibeWait)
        {
            // The config is rebuilt from only Codigo and Acao with the current user's ID, so any
            // other field set by the caller is dropped.
            cfg = new AcoesMDFeConfig()
            {
                Codigo = cfg.Codigo,
                userHash = Fn.User.ID,
                Acao = cfg.Acao
            };
            cfg.SetNullables();
            // When validation returns any message, the config is returned without contacting the
            // server.
            if (cfg.Valida().Length > 0)
            {
                cfg.SetNullables();
                return cfg;
            }

            if (exibeWait)
            {
                Fn.Hourglass(true);
                Wait.Show("Aguarde. Processando Informações...");
            }

            var sr = new ServerRequest(cfg);
            sr.Encode = Encoding.UTF8;
            sr.SetTimeOut(15);
            var jsonResponse = sr.GetJsonResponse(cfg);
            // An empty response copies the request's error into cfg.Erro; otherwise the JSON fills
            // cfg.
            if (jsonResponse.Length == 0) { cfg.Erro = sr.Erro; }
            else cfg.LoadFromJson(jsonResponse);

            if (exibeWait)
            {
                Fn.Hourglass(false);
                Wait.Close();
            }

            cfg.SetNullables();
            return cfg;
        }

        /// <summary>
        /// Returns either the saved file's full path or a message starting with "Erro:", so the
        /// caller must check the prefix.
        /// </summary>
        private string SalvaXML(string XML, string filename)
        {
            if (String.IsNullOrEmpty(XML)) return "Erro: XML Inexistente!";
            if (String.IsNullOrEmpty(filename)) filename = new FileInfo(Folder.xmlLestAsigned).FullName;
            // Escaped quotes are unescaped first, then all remaining backslashes are removed and
            // double quotes become single quotes. For example, a\"1\" becomes a'1'.
            XML = XML.Replace("\\\"", "\"");
            XML = XML.Replace("\\", "").Replace("\"", "'");
            XmlDocument oXMLRetorno = new XmlDocument();
            try
            {
                FileInfo fi = new FileInfo(filename);
                // A missing directory is created, and an existing file is deleted before saving;
                // any failure in loading or saving is returned as an error message.
                if (!fi.Directory.Exists) fi.Directory.Create();
                if (fi.Exists) Fn.ExcluiArquivo(fi.FullName);
                oXMLRetorno.LoadXml(XML);
                oXMLRetorno.Save(fi.FullName);
                return fi.FullName;
            }
            catch (Exception ex) { return "Erro: Falha ao Gerar o XML: " + ex.Message; }
        }

        private void btnLocalizar_Click(object sender, EventArgs e)
        {
            // Prompts for a quote number or client text to search for.
            var f = new uiGetTexto("Número Orçamento / Cliente", "Localizar Orçamentos");
            if (f.ShowDialog() == DialogResult.OK)
            {
            }
        }
    }
}

/*
 * Runs the fiscal flows against the server's NF-e endpoints, the engine and the SEFAZ service
 * started by stubs/start. NovaNota inserts a finalized note with one product straight into the
 * database. XmlDoServidor fetches that note's XML from the server and writes it to the download
 * folder. Transmite sends it to SEFAZ and then uploads the queued files. Tests then check database
 * state, event and inutilization records, file-based signing and lookup, the pending-upload queue,
 * and a settings screen whose saved value must reach the engine.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Peldedex.UI;
using Peldedex.UI.Fiscal.Configuracao;
using Xunit;
using static Peldedex.Servicos.ObterXmlNFe;

namespace Enterprise.Tests
{
    /// <summary>
    /// Fiscal › NFe, Funções SEFAZ and Parâmetros as the program joins them: the server stand-in's NF-e endpoints (GetXMLNFe, EnviarEventosNFe,
    /// UploadArquivosFiscais, InutilizarNumeracao) with the engine and the SEFAZ stand-in (services of stubs/start).
    /// </summary>
    public class NFeTests
    {
        /// <summary>
        /// A single shared Random gives the note and range numbers. Separate instances created in
        /// quick succession could produce the same sequence.
        /// </summary>
        static readonly Random Sorteio = new Random();

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from its own fiscal
        /// login.
        /// </summary>
        public NFeTests() { Sessao.LoginFiscal(); }

        /// <summary>
        /// Only an int is concatenated here, so the query text is always a plain number comparison.
        /// </summary>
        static string Nota(int codigo) { return "SELECT Codigo, stStatus, ProtocoloNFE FROM NFE_Capa WHERE Codigo = " + codigo; }

        /// <summary>A new finalized note of the company, made as seed-nfe.sql makes them, with a number of its own.</summary>
        static int NovaNota(int modelo = 55, int cliente = 2)
        {
            var db = new DalHelper(Fn.User.ConexaoDB);
            // The next code is the current maximum plus one. Codes are not reserved, so two runs
            // inserting at the same moment could pick the same one.
            int cod = Fn.CInt(db.GetData("SELECT MAX(Codigo) AS M FROM NFE_Capa", "M", true)) + 1;
            // The note is inserted already finalized (flFinalizado 1) with stStatus 0. The
            // parameters are named, so their order need not follow the VALUES list.
            db.ExecuteNonQuery("INSERT INTO NFE_Capa (Codigo, NroNfe, dtEmissao, ValorTotal, stStatus, flFinalizado, idEmitente, idCliente, nrModeloNF) " +
                "VALUES (@c, @n, @d, 57.80, 0, 1, 1, @cl, @m)", CommandType.Text, db.CriarParametro("@c", DbType.Int32, cod),
                db.CriarParametro("@cl", DbType.Int32, cliente), db.CriarParametro("@m", DbType.Int32, modelo),
                db.CriarParametro("@n", DbType.Int32, Sorteio.Next(100000, 999999999)), db.CriarParametro("@d", DbType.DateTime, DateTime.Now));
            // The single product line is 2 × 28.90 = 57.80, which equals the ValorTotal written on
            // the note above.
            db.ExecuteNonQuery("INSERT INTO NFE_Produtos (nrNotaFiscal, nrCodigoProduto, nrCfop, nrQuantidade, vrUnitario) VALUES (@c, 3, 5102, 2, 28.90)",
                CommandType.Text, db.CriarParametro("@c", DbType.Int32, cod));
            return cod;
        }

        /// <summary>As the list's DownloadXML: the server's XML of the note, saved under the download folder.</summary>
        static GetXMLNFeConfig XmlDoServidor(int codigo)
        {
            var cfg = new GetXMLNFeConfig { Codigo = codigo, userHash = Fn.User.ID };
            var sr = new ServerRequest(cfg);
            // When LoadFromJson fails, the assertion message shows the request's error text
            // instead of only false.
            Assert.True(cfg.LoadFromJson(sr.GetJsonResponse(cfg)), sr.Erro);
            Assert.Equal("", cfg.Erro);
            // The file is named after the access key the server returned, inside the company's
            // download folder.
            cfg.Arquivo = NFeAux.GetFolders(cfg.Empresa).PastaDownloadNFeDest + "\\" + cfg.Chave + ".xml";
            // The path is built with '\\'. Replacing it with '/' lets Path.GetDirectoryName split
            // it where '\\' is not a separator.
            Directory.CreateDirectory(Path.GetDirectoryName(cfg.Arquivo.Replace('\\', '/')));
            Assert.True(cfg.GerarXML(), cfg.Erro);
            return cfg;
        }

        /// <summary>As the list's Transmitir: FuncoesNFe.TransmitirNFeSefaz, then the queued files go to the server.</summary>
        static GetXMLNFeConfig Transmite(int codigo)
        {
            var funcoes = new FuncoesNFe();
            // The XML fetched just before is what gets sent. The returned config carries the
            // situation, protocol and key the tests check.
            var cfg = funcoes.TransmitirNFeSefaz(XmlDoServidor(codigo));
            Assert.Equal("", funcoes.MensagemErro);
            // An empty result from TransmiteArquivos is taken to mean every queued file reached
            // the server.
            Assert.Empty(uiVisualizaArquivos.TransmiteArquivos());
            return cfg;
        }

        [Fact]
        public void Transmitir_autoriza_a_nota_e_grava_o_protocolo()
        {
            // the note of an order: the authorized number goes onto that order, whose code is not the note's
            int cod = NovaNota();
            var db = new DalHelper(Fn.User.ConexaoDB);
            // The order code is above both the largest note code and the largest document code, so
            // it is new and never equal to cod. With cod 50 and a document maximum of 80, it
            // becomes 81.
            int pedido = Math.Max(cod, Fn.CInt(db.GetData("SELECT MAX(Codigo) AS M FROM Documentos", "M", true))) + 1;
            db.ExecuteNonQuery("INSERT INTO Documentos (Codigo, NroNotaFiscal) VALUES (@p, 0)", CommandType.Text, db.CriarParametro("@p", DbType.Int32, pedido));
            db.ExecuteNonQuery("UPDATE NFE_Capa SET NroPedido = @p WHERE Codigo = @c", CommandType.Text,
                db.CriarParametro("@p", DbType.Int32, pedido), db.CriarParametro("@c", DbType.Int32, cod));
            var cfg = Transmite(cod);
            Assert.Equal(GerenciaCapaNFe.status.Autorizada, cfg.Situacao);
            // The protocol must be exactly 15 digits.
            Assert.Matches(@"^\d{15}$", cfg.ProtocoloNFE);
            DataRow r = Fn.ExecuteDataTable(Nota(cfg.Codigo)).Rows[0];
            // In the database, stStatus 3 is the authorized state that matches Situacao
            // Autorizada.
            Assert.Equal(3, Fn.GetInt(r, "stStatus"));
            Assert.Equal(cfg.ProtocoloNFE, Fn.GetString(r, "ProtocoloNFE"));
            // Authorization copies the note's number onto the linked order, which started at 0.
            Assert.Equal(db.GetData("SELECT NroNfe FROM NFE_Capa WHERE Codigo = " + cod, "NroNfe", true),
                db.GetData("SELECT NroNotaFiscal FROM Documentos WHERE Codigo = " + pedido, "NroNotaFiscal", true));

            // on a computer that does not keep the note, the distribution is built from the SEFAZ download
            var aux = new NFeAux(Fn.User.Empresas[0]);
            // Every local file carrying the key is deleted, so DistribuicaoNFe cannot reuse them
            // and has to build its result from the SEFAZ download.
            foreach (var pasta in new[] { aux.Settings.Pastas.PastaXmlEnvio, aux.Settings.Pastas.PastaValidado, aux.Settings.Pastas.PastaValidar })
                foreach (var f in Directory.GetFiles(pasta.Replace('\\', '/'), "*" + cfg.Chave + "*")) File.Delete(f);
            string proc = aux.NFe.DistribuicaoNFe(cfg.Chave);
            Assert.True(File.Exists(proc), proc);
            Assert.Contains("<nProt>" + cfg.ProtocoloNFE + "</nProt>", File.ReadAllText(proc));
        }

        [Fact]
        public void Cupom_sem_CPF_limpa_o_documento_do_consumidor_padrao()
        {
            // the shared default customer (-5) still holds an earlier buyer's CPF
            var db = new DalHelper(Fn.User.ConexaoDB);
            // INSERT IGNORE keeps an existing row -5 unchanged. The UPDATE then sets the CPF
            // whether the row was just made or already there.
            db.ExecuteNonQuery("INSERT IGNORE INTO Empresa (Codigo, tipoEmpresa, Nome, UF) VALUES (-5, 1, 'CONSUMIDOR', 'SP')");
            db.ExecuteNonQuery("UPDATE Empresa SET cpfCnpj = '52998224725' WHERE Codigo = -5");
            // Model 65 is the consumer note. It is issued to the default customer -5.
            var cfg = new GetXMLNFeConfig { Codigo = NovaNota(65, -5), userHash = Fn.User.ID };
            Assert.True(cfg.LoadFromJson(new ServerRequest(cfg).GetJsonResponse(cfg)));
            // The loaded config has no consumer document, even though record -5 holds one.
            Assert.Equal("", cfg.ConsumidorCpfCnpj);
            new FuncoesNFe().TransmitirNFeAssinada(cfg);
            // After transmission, the CPF stored on the default customer has been cleared.
            Assert.Equal("", db.GetData("SELECT cpfCnpj FROM Empresa WHERE Codigo = -5", "cpfCnpj", false));
        }

        [Fact]
        public void Cancelar_registra_o_evento_na_SEFAZ_e_no_servidor()
        {
            var nota = Transmite(NovaNota());
            var ev = new EventosNFe(Fn.User);
            // 110111 is the NF-e cancellation event code.
            ev.Config.Evento = "110111";
            ev.Config.Chave = nota.Chave;
            ev.Config.NrProtocolo = nota.ProtocoloNFE;
            ev.Config.Motivo = "desistencia";
            // "desistencia" has 11 characters, under the minimum of 15, so Valida rejects it. The
            // longer text below passes.
            Assert.Equal("A justificativa deve ter no minimo 15 caracteres.", ev.Config.Valida());
            ev.Config.Motivo = "desistencia do cliente apos a emissao";
            Assert.Equal("", ev.Config.Valida());

            // as uiListaNFeTransmissao.ProcessarEventos
            ev.Config.ProcessaRetornoSefaz(new NFeAux(Fn.User.GetEmpresa(nota.Empresa)).NFe.EnviarEventoCancelamento(nota.Chave, nota.ProtocoloNFE, ev.Config.Motivo));
            Assert.Equal("", ev.Config.Erro);
            // Empresa and Acao are set only after the SEFAZ reply is processed, because they steer
            // the server request that stores the cancellation.
            ev.Config.Empresa = nota.Empresa;
            ev.Config.Acao = EventosNFe.NFeEventosConfig.TpAcao.ArmazenarXMLCancelamento;
            var retorno = new EventosNFe.NFeEventosConfig();
            Assert.True(retorno.LoadFromJson(new ServerRequest(ev).GetJsonResponse(ev.Config)));
            Assert.Equal("", retorno.Erro);
            // After the server stores the cancellation, the note's stStatus becomes 4.
            Assert.Equal(4, Fn.GetInt(Fn.ExecuteDataTable(Nota(nota.Codigo)).Rows[0], "stStatus"));
        }

        [Fact]
        public void Funcoes_Sefaz_assina_transmite_e_localiza_pelo_numero()
        {
            // as uiFuncoes: Assinar XML overwrites the chosen file, Transmitir XML sends it, Localizar XML finds it by number
            var xml = XmlDoServidor(NovaNota());
            // a malformed XML fails to be written and keeps the file written before
            xml.XML = "<NFe>";
            Assert.False(xml.GerarXML());
            // The earlier file is still present after the failed write, so the copy below takes
            // the valid XML.
            Assert.True(File.Exists(xml.Arquivo.Replace('\\', '/')));
            string arquivo = Path.Combine(Path.GetTempPath(), "nota-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(xml.Arquivo.Replace('\\', '/'), arquivo, true);
            var aux = new NFeAux(Fn.User.Empresas[0]);
            Assert.True(aux.SetCertificado());
            // The first path Fn.ExtractFiles takes from the signing result is copied over the
            // chosen file, as Assinar XML overwrites it.
            Fn.Copy(Fn.ExtractFiles(aux.NFe.AssinarArquivoXML(arquivo, "infNFe"))[0], arquivo);

            var lote = new FuncoesNFe().TransmitirNFeSefaz(Fn.User.Empresas[0], arquivo);
            Assert.Equal(NFE_Lotes.status.Enviado, lote.Status);
            // The sent lot points to a <key>-procNFe.xml file holding the key.
            Assert.EndsWith(xml.Chave + "-procNFe.xml", lote.CaminhoArquivo);
            Assert.Contains("<chNFe>" + xml.Chave + "</chNFe>", File.ReadAllText(lote.CaminhoArquivo));

            // Characters 25 to 33 of the key are its 9-digit number. CLong drops the leading
            // zeros, so "000123456" becomes "123456", the form the list searches by.
            var lista = new ListaNotas(aux.Settings, Fn.CLong(xml.Chave.Substring(25, 9)).ToString());
            lista.GeraListagem();
            Assert.Contains(xml.Chave, lista.ExibeTexto());
        }

        [Fact]
        public void Envio_sem_servidor_fica_pendente_e_sai_pelas_Pendencias()
        {
            string arquivo = Path.Combine(Path.GetTempPath(), "nfejob-" + Guid.NewGuid().ToString("N") + ".xml");
            // The content is only a root element. This test checks the queue, not the XML.
            File.WriteAllText(arquivo, "<procNFe versao=\"4.00\"/>");
            var cfg = new UploadArquivosFiscais.UploadArquivosFiscaisConfig { userHash = Fn.User.ID };
            Assert.True(cfg.AdicionaArquivo(arquivo));
            // The file is queued for later instead of being sent now.
            Assert.True(cfg.TransmitirDepois());

            // The queue holds an UploadArquivosFiscais job. Sending empties it, and the file's
            // name then appears in web_arquivo_fiscal on the server.
            Assert.Contains(uiVisualizaArquivos.PendenciaTransmissao(), p => p.TipoServico == NFeServiceConfig.TpServico.UploadArquivosFiscais);
            Assert.Empty(uiVisualizaArquivos.TransmiteArquivos());
            Assert.Empty(uiVisualizaArquivos.PendenciaTransmissao());
            string nome = Path.GetFileName(arquivo);
            Assert.Equal(nome, Fn.GetData("SELECT Nome FROM web_arquivo_fiscal WHERE Nome = '" + nome + "'", "Nome", false));
        }

        [Fact]
        public void Inutilizar_homologa_na_SEFAZ_e_gera_as_notas_no_servidor()
        {
            // The upper bound keeps nr + 1 at most 999999990, within the 9-digit number field.
            int nr = Sorteio.Next(100000, 999999990);
            var inut = new InutilizarNumeracao(Fn.User);
            inut.Config.NroInicial = nr;
            inut.Config.NroFinal = nr + 1;
            inut.Config.Motivo = "numeracao pulada por falha no sistema";
            Assert.Equal("", inut.Config.Valida());

            // as uiFuncoes.btnInutilizar_Click
            var aux = new NFeAux(Fn.User.Empresas[0]);
            // The range is inutilized for model 55, series 1, in the company's NFe version.
            string ret = aux.NFe.NfeInutilizacao(inut.Config.AnoRed, nr.ToString(), (nr + 1).ToString(), inut.Config.Motivo, 55, 1, aux.Settings.VersaoNFe);
            Assert.Contains("homologado", ret.ToLower());
            inut.Config.Empresa = Fn.User.Empresas[0].Codigo;
            // Empresa is set before the reply is processed, so the server request built from this
            // config names the company.
            inut.Config.ProcessaRetornoSefaz(ret);
            Assert.Equal("", inut.Config.Erro);
            var resposta = new InutilizarNumeracao.NFeInutilizarConfig();
            Assert.True(resposta.LoadFromJson(new ServerRequest(inut).GetJsonResponse(inut.Config)));
            Assert.Equal("", resposta.Erro);
        }

        [Fact]
        public void Parametro_salvo_na_tela_chega_ao_motor()
        {
            // the screen keeps its file beside the program (the test host's): put back what was there
            string arq = Path.Combine(Fn.DiretorioAplicacao, "NFe", "Configuracao.xml"), antes = File.Exists(arq) ? File.ReadAllText(arq) : null;
            var tela = new uiConfiguracaoNFe();
            // The handler runs once the modal dialog is on screen. It sets the GMT box, starts a
            // timer that closes every other open form, then clicks Save.
            tela.Shown += (s, e) =>
            {
                tela.Controls.Find("txtGMT", true)[0].Text = "-02:00";
                // the save's "Dados Salvos" box is closed as soon as it shows
                var t = new System.Windows.Forms.Timer { Interval = 200 };
                // The timer ticks inside the message box's own loop. That lets it close the box
                // while PerformClick is still waiting on it.
                t.Tick += (o, a) => { foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != tela).ToList()) f.Close(); };
                t.Start();
                ((System.Windows.Forms.Button)tela.Controls.Find("btnSalvar", true)[0]).PerformClick();
                // The timer is disposed after the click returns, once the box has been closed.
                t.Dispose();
            };
            try
            {
                // ShowDialog returning OK shows the save completed and closed the screen.
                Assert.Equal(System.Windows.Forms.DialogResult.OK, tela.ShowDialog());
                // A new NFeAux reads the settings again, so its GMT reflects the file the screen
                // saved.
                Assert.Equal("-02:00", new NFeAux(Fn.User.Empresas[0]).Settings.GMT);
            }
            finally
            {
                // The configuration file is put back as it was, so other tests and runs see the
                // original settings.
                if (antes == null) File.Delete(arq); else File.WriteAllText(arq, antes);
            }
        }
    }
}

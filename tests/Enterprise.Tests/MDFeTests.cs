using System;
using System.IO;
using System.Linq;
using Peldedex;
using Peldedex.Business.NFe;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Xunit;
using static Peldedex.Servicos.AcoesMDFe;

namespace Enterprise.Tests
{
    /// <summary>
    /// Fiscal › MDFe as uiListaMDFeTransmissao joins it: the server stand-in's AcoesMDFe gives the XML, MDFe.TransmitirMDFe /
    /// EncerrarMDFe sign and send it to the SEFAZ stand-in (services of stubs/start; the company's certificate .run/cert).
    /// </summary>
    [Collection("Fiscal")]
    public class MDFeTests
    {
        public MDFeTests() { Sessao.LoginFiscal(); }

        /// <summary>A new manifest (web_mdfe + NFE_MDFe) copied from the seeded one, with its own Codigo and number.</summary>
        static int NovoMDFe()
        {
            var db = new DalHelper(Fn.User.ConexaoDB);
            int cod = Fn.CInt(db.GetData("SELECT MAX(Codigo) AS M FROM NFE_MDFe", "M", true)) + 1;
            db.ExecuteNonQuery("INSERT INTO web_mdfe (Codigo, Empresa, Serie, nMDF, dhEmi, UFIni, UFFim, UFPer, cMunCarrega, cMunDescarga, chNFe, Placa, UFVeic, Tara, CapKG, " +
                "Condutor, CPFCondutor, xProd, vCarga, qCarga) SELECT @c, Empresa, Serie, @c, NOW(), UFIni, UFFim, UFPer, cMunCarrega, cMunDescarga, chNFe, Placa, UFVeic, " +
                "Tara, CapKG, Condutor, CPFCondutor, xProd, vCarga, qCarga FROM web_mdfe WHERE Codigo = 1", System.Data.CommandType.Text, db.CriarParametro("@c", System.Data.DbType.Int32, cod));
            db.ExecuteNonQuery("INSERT INTO NFE_MDFe (Codigo, txtStatus, codStatus, cSitMDFe, txtSitMDFe) VALUES (@c, 'Salvo', 0, 0, 'Salvo')", System.Data.CommandType.Text,
                db.CriarParametro("@c", System.Data.DbType.Int32, cod));
            return cod;
        }

        /// <summary>As the list's ExecutarAcao: only Codigo, userHash and Acao go to the server.</summary>
        static AcoesMDFeConfig Acao(int codigo, AcoesMDFeConfig.TpAcao acao)
        {
            var cfg = new AcoesMDFeConfig { Codigo = codigo, userHash = Fn.User.ID, Acao = acao };
            cfg.SetNullables();
            var req = new ServerRequest(cfg);
            string json = req.GetJsonResponse(cfg);
            Assert.True(json.Length > 0, req.Erro);
            cfg.LoadFromJson(json);
            Assert.Equal("", cfg.Erro);
            return cfg;
        }

        static string Salva(AcoesMDFeConfig cfg, string nome)
        {
            string arq = Path.Combine(Path.GetTempPath(), nome + "-" + cfg.Codigo + ".xml");
            File.WriteAllText(arq, cfg.XML);
            return arq;
        }

        [Fact]
        public void Manifest_is_transmitted_authorized_and_closed()
        {
            int cod = NovoMDFe();
            AcoesMDFeConfig cfg = Acao(cod, AcoesMDFeConfig.TpAcao.GerarXML);
            Assert.Equal(44, cfg.Chave.Length);
            Assert.Equal(MDFe.StatusMDFe.Salvo, cfg.Situacao);

            var doc = new MDFe(cfg);
            Assert.True(doc.LoadFromXml(new FileInfo(Salva(cfg, "mdfe"))), doc.Config.Erro);
            bool ok = doc.TransmitirMDFe(new FuncoesNFe().CriaNumeroLote());
            Assert.True(ok, doc.Config.Erro);
            Assert.Equal(MDFe.StatusMDFe.Autorizado, doc.Config.Situacao);
            Assert.Matches("^[0-9]{15}$", doc.Config.NumeroProtocolo);
            // the distributed document wraps the whole manifest, MDFe element included, beside its protocol
            var proc = new System.Xml.XmlDocument();
            proc.LoadXml(new DalHelper(Fn.User.ConexaoDB).GetData("SELECT XmlDanfe FROM NFE_MDFe WHERE Codigo = " + cod, "XmlDanfe"));
            Assert.Equal("mdfeProc", proc.DocumentElement.LocalName);
            Assert.Equal("MDFe", proc.DocumentElement.FirstChild.LocalName);

            // close: the signed XML the server kept, then the 110112 event with the unloading municipality
            cfg = Acao(cod, AcoesMDFeConfig.TpAcao.ObterXMLAssinado);
            Assert.Contains("<protMDFe", cfg.XML);
            Assert.Equal(MDFe.StatusMDFe.Autorizado, cfg.Situacao);
            cfg.cUFDescarga = 33;
            cfg.cMunDescarga = 3304557;
            doc = new MDFe(cfg);
            Assert.True(doc.LoadFromXml(new FileInfo(Salva(cfg, "mdfe-assinado"))), doc.Config.Erro);
            Assert.True(doc.EncerrarMDFe(), doc.Config.Erro);
            Assert.Equal(MDFe.StatusMDFe.Encerrado, doc.Config.Situacao);
            Assert.True(doc.IsEncerrado());
            Assert.Equal("5", new DalHelper(Fn.User.ConexaoDB).GetData("SELECT cSitMDFe FROM NFE_MDFe WHERE Codigo = " + cod, "cSitMDFe", true));

            // a closed manifest can no longer be closed nor sent again (the program's own checks)
            Assert.False(doc.EncerrarMDFe());
            Assert.Contains("Encerrado", doc.Config.Erro);
            Assert.False(doc.TransmitirMDFe(new FuncoesNFe().CriaNumeroLote()));
            Assert.Contains("ENCERRADO", doc.Config.Erro);
        }

        [Fact]
        public void Cancel_reason_is_escaped_once_for_the_event_xml()
        {
            // ExcluirSEFAZ hands the reason through ValorLinha into the event's xJust
            var xJust = new System.Xml.XmlDocument();
            xJust.LoadXml("<xJust>" + new MileLor.DocumentoMDFe().ValorLinha("Pedido #12 & <urgente> d'agua") + "</xJust>");
            Assert.Equal("Pedido #12 & <urgente> d'agua", xJust.DocumentElement.InnerText);
        }
    }
}

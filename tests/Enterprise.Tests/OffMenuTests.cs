/*
 * Covers pieces no menu screen reaches, each wired the way its caller wires it. A loopback SMTP
 * listener records which recipients EnviaEmail sends to. The download dialog copies a file URI
 * into a temp folder. DragDropSelecaoNfe gets simulated right clicks. The quote address, CPF/CNPJ
 * checks, value formatting, record copying and the MDF-e road modal and CT-e substitute XML are
 * checked directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using MileLor;
using Peldedex;
using Peldedex.ClassesApoio;
using Peldedex.Formularios;
using Orcamento = Peldedex.Servicos.OrcamentoMarmoraria;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The parts no screen of the menu reaches (e-mail, download dialog, drag and drop between trees,
    /// the quote address, records, the MDF-e road modal), each through its own classes as its callers join them.
    /// </summary>
    public class OffMenuTests
    {
        // ---- E-mail (EnviaEmail) ----

        /// <summary>A one-message SMTP listener on loopback that records the RCPT TO addresses.</summary>
        static Task<List<string>> Smtp(out int porta)
        {
            // Port 0 lets the system choose a free port. It is read back and handed out through
            // porta.
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            porta = ((IPEndPoint)escuta.LocalEndpoint).Port;
            // The listener serves exactly one connection and stops afterwards in the finally
            // block. The task's result is the list of recipients it saw.
            return Task.Run(() =>
            {
                var destinos = new List<string>();
                try
                {
                    escuta.Server.ReceiveTimeout = 20000;
                    using (var cliente = escuta.AcceptTcpClient())
                    using (var s = cliente.GetStream())
                    using (var r = new StreamReader(s))
                    using (var w = new StreamWriter(s) { NewLine = "\r\n", AutoFlush = true })
                    {
                        // Reads time out after 20 seconds, so a client that stalls cannot hang the
                        // test indefinitely.
                        cliente.ReceiveTimeout = 20000;
                        // An SMTP client waits for the 220 greeting before sending anything, so it
                        // is written first.
                        w.WriteLine("220 localhost ESMTP");
                        string linha;
                        // RCPT TO lines are recorded. DATA swallows lines up to a lone "." and
                        // QUIT ends the session. Every other command is answered with 250.
                        while ((linha = r.ReadLine()) != null)
                        {
                            string cmd = linha.ToUpperInvariant();
                            if (cmd.StartsWith("RCPT TO:")) { destinos.Add(linha.Substring(8).Trim().Trim('<', '>').ToLowerInvariant()); w.WriteLine("250 OK"); }
                            else if (cmd.StartsWith("DATA")) { w.WriteLine("354 go"); while ((linha = r.ReadLine()) != null && linha != ".") { } w.WriteLine("250 OK"); }
                            else if (cmd.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
                            else w.WriteLine("250 OK");
                        }
                    }
                }
                finally { escuta.Stop(); }
                // The list is returned after QUIT or when the client closes the connection.
                return destinos;
            });
        }

        static void Usuario(int porta)
        {
            // The mail settings point at the loopback listener's port, with SSL off ("0").
            Fn.SetUser(new UserDefinition
            {
                ConexaoDB = "Data Source=localhost;Initial Catalog=peldedex;User ID=peldedex;Password=peldedex",
                Email = "vendas@empresa.example",
                EmailConfig = new EmailConfigUser { ServidorSmtp = "localhost", ServidorPorta = porta.ToString(), ServidorSSL = "0", UsuarioLogin = "vendas", UsuarioSenha = "x", Email = "vendas@empresa.example" }
            });
        }

        [Fact]
        public void Blind_copy_of_a_DANFE_mail_reaches_the_smtp_server()
        {
            int porta;
            var servidor = Smtp(out porta);
            Usuario(porta);
            // as FuncoesNFe.EnviarDANFeEmail fills it: the company's address when ENVIA_EMAIL_COPIA_DOCTOS is off, plus the user's
            var email = new EnviaEmail { EmailPara = "cliente@cliente.example", MensagemTitulo = "NFe Nr. 1", CopiaOculta = ";vendas@empresa.example" };
            Assert.True(email.EnviarEmailOjb(), email.MsgErros);
            // Result blocks until the SMTP session has ended.
            var destinos = servidor.Result;
            Assert.Contains("cliente@cliente.example", destinos);
            // The blind copy still arrives as a recipient even though CopiaOculta starts with a
            // ";".
            Assert.Contains("vendas@empresa.example", destinos);
        }

        // ---- Download dialog (uiDownloadArquivo + WebFileDownloader) ----

        [Fact]
        public void Download_dialog_fetches_the_file_when_it_is_shown()
        {
            string origem = Path.Combine(Path.GetTempPath(), "rest-origem-" + Guid.NewGuid().ToString("N"));
            string destino = Path.Combine(Path.GetTempPath(), "rest-destino-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(origem);
            Directory.CreateDirectory(destino);
            byte[] dados = new byte[20000];
            // The fixed seed 1 gives the same 20000 bytes on every run.
            new Random(1).NextBytes(dados);
            File.WriteAllBytes(Path.Combine(origem, "modulo.dll"), dados);
            // the dialog downloads only where the AtualizaModulos setting (internal Properties.Settings) is on
            var settings = (System.Configuration.SettingsBase)typeof(Fn).Assembly.GetType("Peldedex.Properties.Settings").GetProperty("Default", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            // The setting's old value is kept so the finally block can restore it.
            object antes = settings["AtualizaModulos"];
            settings["AtualizaModulos"] = true;
            try
            {
                // The source is given as a file URI, so no network is involved.
                var f = new uiDownloadArquivo(new Uri(Path.Combine(origem, "modulo.dll")).AbsoluteUri);
                f.Diretorio = destino;
                f.NomeArquivo = Path.Combine(destino, "modulo.dll");
                f.Show();
                // DowloadOk is already true right after Show returns, so the download runs while
                // the form is being shown.
                Assert.True(f.DowloadOk);
                Assert.Equal(dados, File.ReadAllBytes(Path.Combine(destino, "modulo.dll")));
            }
            finally
            {
                // Restoring the setting and deleting both folders run even when an assertion
                // fails.
                settings["AtualizaModulos"] = antes;
                Directory.Delete(origem, true);
                Directory.Delete(destino, true);
            }
        }

        // ---- Drag and drop between two trees (DragDropControl variants) ----

        [Fact]
        public void Nfe_variant_handles_a_right_click_on_the_right_tree_itself()
        {
            var dd = new DragDropSelecaoNfe();
            var esquerda = new TreeView();
            var direita = new TreeView();
            var menu = new ContextMenuStrip();
            int aberto = 0;
            // Each opening of the menu is counted and then cancelled, so no menu is ever shown.
            menu.Opening += (s, e) => { aberto++; e.Cancel = true; };
            dd.LoadControls(esquerda, direita, new ContextMenuStrip(), null, menu, null, () => { });
            // OnMouseUp is protected, so it is called through reflection to simulate a right click
            // on the tree.
            var clique = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            // right click on a node of image 0: the right tree's menu opens
            direita.SelectedNode = direita.Nodes.Add("", "ITEM", 0);
            clique.Invoke(direita, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            Assert.Equal(1, aberto);
            // right click on empty space: the NF-e handler does nothing there, the generic one marks the tree for its alternative menu
            direita.SelectedNode = null;
            clique.Invoke(direita, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
            // SelectedtTreeView stays null, so nothing marked the tree for an alternative menu.
            Assert.Null(dd.SelectedtTreeView);
        }

        // ---- Quote DTOs (Servicos/OrcamentoMarmoraria) ----

        [Fact]
        public void Quote_address_merge_takes_the_street_with_its_number()
        {
            var obra = new Orcamento.Endereco { Nome = "OBRA" };
            // Merging runs after SetNullables on both addresses.
            obra.SetNullables();
            var cliente = new Orcamento.Endereco { Rua = "RUA A", Numero = "10", EndCompl = "SALA 2", Bairro = "CENTRO", CEP = "01000-000", Cidade = "SAO PAULO", Estado = "SP" };
            cliente.SetNullables();
            obra.Merge(cliente);
            // The empty work address takes the street together with its number, complement and
            // district from the customer.
            Assert.Equal("RUA A", obra.Rua);
            Assert.Equal("10", obra.Numero);
            Assert.Equal("SALA 2", obra.EndCompl);
            Assert.Equal("CENTRO", obra.Bairro);
        }

        // ---- Records (ObjSave and Business/Cadastros) ----

        [Fact]
        public void Masked_documents_are_checked_by_their_digits_and_values_show_every_thousands_point()
        {
            // the CPF/CNPJ box switches to the CNPJ mask at 11 characters, so a CPF may come as 52.998.224/725
            Assert.True(Fn.ValidaCPF_CNPJ("529.982.247-25"));
            // The check uses the digits only. This CPF written in CNPJ layout has the same 11
            // digits as the first one and is accepted, while the same digits with a changed check
            // digit are rejected.
            Assert.True(Fn.ValidaCPF_CNPJ("52.998.224/725"));
            Assert.False(Fn.ValidaCPF_CNPJ("529.982.247-26"));
            Assert.True(Fn.ValidaCPF_CNPJ("11.222.333/0001-81"));
            // GetValue(2) puts a point at every thousands group and uses a comma for the decimals:
            // 1234567 becomes "1.234.567,00".
            Assert.Equal("1.234.567,00", 1234567m.GetValue(2));
        }

        [Fact]
        public void Record_copied_from_another_takes_its_fields_too()
        {
            var origem = new Peldedex.Business.Cadastros.Cliente { Numero = "10", NomeFantasia = "LOJA A", Observacao = "CLIENTE ANTIGO" };
            var copia = new Peldedex.Business.Cadastros.Cliente();
            // The cast to object chooses the SetData overload that copies from another record.
            Assert.True(copia.SetData((object)origem));
            Assert.Equal("10", copia.Numero);
            Assert.Equal("LOJA A", copia.NomeFantasia);
            Assert.Equal("CLIENTE ANTIGO", copia.Observacao);
        }

        // ---- MDF-e road modal (MileLor.ModalRodoviario) ----

        [Fact]
        public void Road_modal_CIOT_is_read_back_as_written()
        {
            var rodo = new ModalRodoviario();
            rodo.RNTRC = "12345678";
            rodo.infANTT.infCIOT.Add(new InfCIOT { CIOT = "123456789012", CpfCNPJ = "11222333000181" });
            var doc = new XmlDocument();
            doc.LoadXml(rodo.GeraXml());
            var lido = new ModalRodoviario();
            // The XML written by GeraXml is read back into a new instance. Writing it again must
            // give the same text.
            lido.ReadXmlNode(doc.DocumentElement);
            var ciot = Assert.Single(lido.infANTT.infCIOT);
            Assert.Equal("123456789012", ciot.CIOT);
            Assert.Equal("11222333000181", ciot.CpfCNPJ);
            Assert.Equal(rodo.GeraXml(), lido.GeraXml());
            // a vehicle whose owner has no data writes no prop group
            Assert.DoesNotContain("<prop>", rodo.GeraXml());
        }

        // ---- CT-e substitute (MileLor.infCteSub) ----

        [Fact]
        public void Substitute_CTe_writes_the_taker_change_after_tomaICMS()
        {
            // With indAlteraToma true, its element must follow tomaICMS inside infCteSub.
            var sub = new infCteSub { indAlteraToma = true };
            sub.chCte.Chave = "35240111222333000181570010000000011123456788";
            sub.TomaICMS.refNFe.Chave = "35240111222333000181550010000000011123456788";
            Assert.EndsWith("</tomaICMS><indAlteraToma>1</indAlteraToma></infCteSub>", sub.GeraXml());
        }
    }
}

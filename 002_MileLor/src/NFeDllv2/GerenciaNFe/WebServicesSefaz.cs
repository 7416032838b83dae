/*
 * Builds a table of WSDL file names for each authority and document family, keeps only the entry
 * whose numeric ID matches a requested code, and turns a stored name into a file on disk.
 * CarregaWebservices picks CarregaVersao4 or CarregaVersao3 from the layout string. Either one
 * replaces Servicos with a fresh table of entries. CarregaWebservices then replaces Servicos again
 * with a list that holds at most the one entry whose ID equals cUF. The static helpers cut a
 * stored name down to a resource key, then test for that key in the assembly resources or write
 * its bytes to a temporary file. They report failure through return values, mostly strings
 * starting with "Erro:", rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using NFeDllv2.GerenciaNFe;
using NFeDllv2.Properties;

namespace NFeDllv2.GerenciaNFe
{
    /// <summary>
    ///     Classe WebSevicesSefaz
    /// </summary>
    public class WebServicesSefaz
    {
        /// <summary>
        ///     Lista de Serviços
        /// </summary>
        public List<NFe.Components.webServices> Servicos = new List<NFe.Components.webServices>();

        /// <summary>
        ///     Função para carregar os automaticamente os Web Services de acordo com a versão do Layout
        /// </summary>
        /// <param name="cUF">Codigo da UF</param>
        /// <param name="versao">Versão do Layout</param>
        public void CarregaWebservices(int cUF, string versao)
        {
            // The comparison is an exact, ordinal string match, so only "4.00" selects the 4.00
            // table; "4.0", "4", " 4.00" and "3.10" all fall through to CarregaVersao3. A null
            // versao throws NullReferenceException here, before either table is built, and
            // Servicos keeps whatever it held before the call.
            if (versao.Equals("4.00"))
                CarregaVersao4();
            else
                CarregaVersao3();

            // FirstOrDefault returns the first entry whose ID equals cUF, or null when none does.
            // IDs are unique within each table, so the order of the Add calls does not change the
            // result. Example: cUF 35 with "4.00" finds the entry built with ID 35 and UF "SP".
            // cUF 0 matches only the SVAN entry, which exists in the 4.00 table alone, so cUF 0
            // with "3.10" finds nothing.
            var UF = Servicos.Where(c => c.ID == cUF).FirstOrDefault();
            // The full table is dropped here and Servicos becomes a new list, so after this method
            // it never holds more than one entry. A second call still works because each
            // CarregaVersao method builds the complete table again before the lookup runs.
            Servicos = new List<NFe.Components.webServices>();
            // For an unknown cUF the list stays empty, with Count zero. Reading Servicos[0] in
            // that case would throw ArgumentOutOfRangeException, so the count has to be checked
            // first.
            if (UF != null)
            {
                // The entry object built by the table method is stored itself, not a copy. Changes
                // made through Servicos[0] therefore act on that object. The rest of the table is
                // no longer referenced once this method returns.
                Servicos.Add(UF);
            }
        }

        /// <summary>
        ///     Função para carregar os Web Services de acordo com a versão 3.10 do Layout
        /// </summary>
        private void CarregaVersao3()
        {
            // Starting from a new list matters because CarregaWebservices can be called many times
            // on one instance. Without this reset, the 3.10 entries would be appended after the
            // single entry left by the previous call. If that entry had the same ID, the lookup
            // would find the older object first.
            Servicos = new List<NFe.Components.webServices>();
            // One variable is reused for every entry. Each region starts with new, so the fields
            // set afterwards go to a fresh object and never touch entries already in the list.
            // Removing a new line would make the following assignments overwrite the previous
            // entry in place, and Add would then put the same object into the list twice.
            NFe.Components.webServices wsItem = null;

            #region Acre
            // The first constructor argument is the ID that CarregaWebservices compares with cUF.
            // The third is the UF text that the final loop of CarregaVersao4 tests. This entry
            // pairs ID 12 with UF "AC". Its names, field by field, are reused unchanged by several
            // later entries of this table.
            wsItem = new NFe.Components.webServices(12, "Acre", "AC"); //12
            // In the 3.10 table the shared NFe request names use the PSVRS prefix, and the older
            // services end in 2. The same set recurs in every entry that points to that prefix, so
            // renaming one shared file means repeating the change in each of those entries.
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            // The NFe registry query name is also reused further down as CTeConsultaCadastro in
            // this entry. In the 3.10 table the two document families therefore resolve to the
            // same WSDL for that query.
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            // Manifestation holds PANNFeRecepcaoEvento4.wsdl in every entry of both tables,
            // including DPEC, EPEC and the contingency and national entries. It is the one NFe
            // service that every ID resolves to a non-empty name, and even in the 3.10 table its
            // name ends in 4.
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            // The authorization pair has no numeric suffix in this table, unlike the reception
            // pair above. The 4.00 table replaces these names with ones ending in 4 while keeping
            // the reception pair at 2.
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            // The six MDFe names are identical for every state entry of the 3.10 table and for the
            // DPEC entry. The other non-state entries replace them with the distribution WSDL in
            // MDFeRecepcao and leave the other five empty.
            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            // The unfinished-trip query uses the shortened name PMDFeConsNaoEnc.wsdl. Resource
            // lookups compare the derived key, PMDFeConsNaoEnc, without regard to letter case.
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            // DFeRecepcao holds the same distribution WSDL name in every entry of both tables,
            // contingency and national ones included. The distribution service therefore resolves
            // to one file whatever ID was chosen.
            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            // The CTe group here points to PSVRS CTe files, which carry no version suffix. The
            // same seven CTe names appear unchanged in the 4.00 entry for this ID.
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            // The CTe registry query borrows the NFe registry file name rather than naming a
            // CTe-specific WSDL. Changing the NFe name above does not update this field, so both
            // lines must be kept in step by hand.
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            // Add stores a reference, so fields assigned after it would still show in the list.
            // What matters is that each region adds exactly one new object and then moves on to
            // the next new.
            Servicos.Add(wsItem);
            #endregion

            #region Alagoas
            // The entry with ID 27 and UF "AL" has exactly the same names as the ID 12 entry in
            // every field. The two differ only in ID, display name and UF.
            wsItem = new NFe.Components.webServices(27, "Alagoas", "AL");
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Amapa
            // Entry with ID 16 and UF "AP": its NFe and MDFe groups match the ID 12 entry, but its
            // CTe group below switches to the PSVSP prefix and leaves the CTe registry query
            // empty.
            wsItem = new NFe.Components.webServices(16, "Amapa", "AP"); //16
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //2
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";

            // From here the CTe group uses PSVSP names. This prefix is used for the CTe group of
            // the AP, PE and RR entries, in this table and in the 4.00 table alike.
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVSPCteRecepcaoEvento.wsdl"; //2
            wsItem.LocalProducao.CTeRecepcao = "PSVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVSPCteStatusServico.wsdl";
            // An empty string means no WSDL is set for the service. GetNomeRecurso returns an
            // empty string for it, RecursoExiste returns false, and the string overload of
            // criaArqWSDL returns an empty string without reading the resources.
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region Amazonas
            // Entry with ID 13 and UF "AM": the NFe group uses its own PAM names, including its
            // own registry query and event reception files. MDFe, distribution and CTe still use
            // the shared names.
            wsItem = new NFe.Components.webServices(13, "Amazonas", "AM"); //13
            wsItem.LocalProducao.NFeRecepcao = "PAMNfeRecepcao2.wsdl"; //3
            wsItem.LocalProducao.NFeRetRecepcao = "PAMNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PAMNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PAMNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PAMNfeStatusServico2.wsdl";
            // The registry query and event names lack the Nfe infix found in the other PAM names.
            // Only letter case is ignored when they are matched against resource keys, so the rest
            // of each name must match the key exactly.
            wsItem.LocalProducao.NFeConsultaCadastro = "PAMCadConsultaCadastro2.wsdl"; //3
            wsItem.LocalProducao.NFeRecepcaoEvento = "PAMRecepcaoEvento.wsdl"; //3
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            // PAMNfeAutorizacao is written with a lower-case fe, where most entries write
            // NFeAutorizacao. RecursoExiste and criaArqWSDL lower-case both the key and the name
            // before comparing, so the case difference does not affect them.
            wsItem.LocalProducao.NFeAutorizacao = "PAMNfeAutorizacao.wsdl"; //3
            wsItem.LocalProducao.NFeRetAutorizacao = "PAMNfeRetAutorizacao.wsdl"; //3

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Bahia
            // Entry with ID 29 and UF "BA": the NFe group uses its own PBA names, and CTe uses
            // PSVRS. It is one of only two entries in this table that also fill the NFCe group.
            wsItem = new NFe.Components.webServices(29, "Bahia", "BA"); //29
            wsItem.LocalProducao.NFeRecepcao = "PBANfeRecepcao2.wsdl"; //4
            wsItem.LocalProducao.NFeRetRecepcao = "PBANfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PBANfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PBANfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PBANfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PBACadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PBARecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PBANFeAutorizacao.wsdl"; //4
            wsItem.LocalProducao.NFeRetAutorizacao = "PBANFeRetAutorizacao.wsdl"; //4

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            // In the 3.10 table only this entry and the ID 41 entry assign NFCe fields. All other
            // entries leave them as the webServices constructor set them. These six names point to
            // PSVRS NFCe files with no version suffix.
            wsItem.LocalProducao.NFCeAutorizacao = "PSVRSNFCeAutorizacao.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PSVRSNFCeRetAutorizacao.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PSVRSNFCeInutilizacao.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PSVRSNFCeConsultaProtocolo.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PSVRSNFCeStatusServico.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PSVRSNFCeRecepcaoEvento.wsdl";            
            
            Servicos.Add(wsItem);
            #endregion

            #region Ceara
            // Entry with ID 23 and UF "CE": the NFe group uses PCE names for every service except
            // the three shared PAN ones. MDFe, distribution and CTe match the shared names used by
            // the ID 12 entry.
            wsItem = new NFe.Components.webServices(23, "Ceará", "CE"); //23
            wsItem.LocalProducao.NFeRecepcao = "PCENfeRecepcao2.wsdl"; //5
            wsItem.LocalProducao.NFeRetRecepcao = "PCENfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PCENfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PCENfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PCENfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PCECadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PCERecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PCENFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PCENFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Distrito Federal
            // Entry with ID 53 and UF "DF": identical, field by field, to the ID 12 entry.
            wsItem = new NFe.Components.webServices(53, "Distrito Federal", "DF"); //53
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //6
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl"; //6
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl"; //6

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region DPEC
            // Entry with ID 901 and UF "DPEC": for NFe it fills only reception and consultation,
            // with RFB-suffixed names, plus manifestation. It keeps the full state MDFe group and
            // the distribution file. Every other NFe field and the whole CTe group are empty.
            wsItem = new NFe.Components.webServices(901, "DPEC - Declaração Prévia de Emissão em Contingência", "DPEC");
            wsItem.LocalProducao.NFeRecepcao = "PDEPCSCERecepcaoRFB.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            // Consultation reuses the same PDEPCSCE prefix as reception. These two are the only
            // DPEC-specific names, and both stay the same in the 4.00 table.
            wsItem.LocalProducao.NFeConsulta = "PDEPCSCEConsultaRFB.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region EPEC
            // Entry with ID 905 and UF "EPEC": for NFe it fills only event reception, with
            // PANRecepcaoEvento.wsdl, and manifestation. Every other NFe field is empty.
            wsItem = new NFe.Components.webServices(905, "EPEC - Evento Prévio de Emissão em Contingência", "EPEC");
            wsItem.LocalProducao.NFeRecepcao = "";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            // This event name lacks the NFe infix and the 4 suffix used by the manifestation name
            // two lines below. The two fields therefore resolve to different resource keys.
            wsItem.LocalProducao.NFeRecepcaoEvento = "PANRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";

            // This MDFe field holds the distribution file name, the same value as DFeRecepcao, not
            // an MDFe name. The SVCSP, SVCAN, SVCRS and AN entries follow the same pattern, so
            // reading MDFeRecepcao from any of them yields the distribution WSDL name.
            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region Espirito Santo
            // Entry with ID 32 and UF "ES": same names as the ID 12 entry except event reception,
            // written PSVRSNfeRecepcaoEvento.wsdl with a lower-case fe. The case-insensitive
            // lookups treat it as the same key.
            wsItem = new NFe.Components.webServices(32, "Espirito Santo", "ES"); //32
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //7
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNfeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl"; //7
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl"; //7

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";           
            Servicos.Add(wsItem);
            #endregion

            #region Goias
            // Entry with ID 52 and UF "GO": PGO names for every NFe service except the three PAN
            // ones. MDFe and distribution use the shared names, and CTe uses PSVRS.
            wsItem = new NFe.Components.webServices(52, "Goiás", "GO");//52
            wsItem.LocalProducao.NFeRecepcao = "PGONfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PGONfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PGONfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PGONfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PGONfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PGOCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PGORecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PGONFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PGONFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region  Maranhao
            // Entry with ID 21 and UF "MA": the NFe group uses PSVAN names. The same set appears
            // in the ID 15 and ID 22 entries of this table, while CTe stays on PSVRS.
            wsItem = new NFe.Components.webServices(21, "Maranhão", "MA");//21
            wsItem.LocalProducao.NFeRecepcao = "PSVANNfeRecepcao2.wsdl";//9
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVANNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVANNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVANNfeStatusServico2.wsdl";
            // The PSVAN registry query and event names, like the PAM ones, have no Nfe infix, so
            // they resolve to keys such as PSVANCadConsultaCadastro2 rather than
            // PSVANNfeCadConsultaCadastro2.
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVANCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVANRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVANNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVANNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Mato Grosso
            // Entry with ID 51 and UF "MT": PMT names for both the NFe and the CTe groups. The CTe
            // registry query reuses the NFe one, PMTNfeCadConsultaCadastro2.wsdl.
            wsItem = new NFe.Components.webServices(51, "Mato Grosso", "MT");//51
            wsItem.LocalProducao.NFeRecepcao = "PMTNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PMTNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PMTNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PMTNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PMTNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PMTNfeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PMTNfeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PMTNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PMTNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PMTCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PMTCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PMTCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PMTCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PMTCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PMTCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PMTNfeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Mato Grosso do Sul
            // Entry with ID 50 and UF "MS": the same layout as the ID 51 entry with PMS names,
            // including its own CTe files and the NFe registry query reused for CTe.
            wsItem = new NFe.Components.webServices(50, "Mato Grosso do Sul", "MS");
            wsItem.LocalProducao.NFeRecepcao = "PMSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PMSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PMSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PMSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PMSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PMSNfeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PMSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PMSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PMSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PMSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PMSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PMSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PMSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PMSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PMSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PMSNfeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Minas Gerais
            // Entry with ID 31 and UF "MG": PMG names for NFe and CTe. The NFe registry query,
            // PMGNFeCadConsultaCadastro2.wsdl, is again reused as the CTe registry query.
            wsItem = new NFe.Components.webServices(31, "Minas Gerais", "MG");//31
            wsItem.LocalProducao.NFeRecepcao = "PMGNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PMGNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PMGNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PMGNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PMGNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PMGNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PMGNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PMGNfeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PMGNfeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PMGCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PMGCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PMGCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PMGCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PMGCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PMGCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PMGNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Para
            // Entry with ID 15 and UF "PA": the same PSVAN NFe names as the ID 21 entry and the
            // same PSVRS CTe names, so the two entries differ only in ID, display name and UF.
            wsItem = new NFe.Components.webServices(15, "Pará", "PA");//15
            wsItem.LocalProducao.NFeRecepcao = "PSVANNfeRecepcao2.wsdl";//10
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVANNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVANNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVANNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVANCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVANRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVANNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVANNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Paraiba
            // Entry with ID 25 and UF "PB": identical to the ID 12 entry in every field.
            wsItem = new NFe.Components.webServices(25, "Paraiba", "PB");//25
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//11
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Parana
            // Entry with ID 41 and UF "PR": PPR names for NFe and CTe. In this table it is the
            // only entry whose authorization pair ends in 3.
            wsItem = new NFe.Components.webServices(41, "Paraná", "PR");//41
            wsItem.LocalProducao.NFeRecepcao = "PPRNfeRecepcao2.wsdl";//12
            wsItem.LocalProducao.NFeRetRecepcao = "PPRNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PPRNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PPRNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PPRNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PPRNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PPRNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PPRNFeAutorizacao3.wsdl"; //12
            wsItem.LocalProducao.NFeRetAutorizacao = "PPRNFeRetAutorizacao3.wsdl"; //12

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            // The CTe event name is spelled PPRCTe with an upper-case T, while the rest of this
            // group use PPRCte. Lookups lower-case both sides, so this does not change which key
            // it matches.
            wsItem.LocalProducao.CTeRecepcaoEvento = "PPRCTeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PPRCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PPRCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PPRCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PPRCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PPRCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PPRNFeCadConsultaCadastro2.wsdl";

            // The NFCe names for this entry end in 3, except event reception, which has no suffix.
            // The assignment order differs from the ID 29 entry, but each line writes its own
            // field, so the order has no effect.
            wsItem.LocalProducao.NFCeAutorizacao = "PPRNFCeAutorizacao3.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PPRNFCeConsulta3.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PPRNFCeInutilizacao3.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PPRNFCeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PPRNFCeRetAutorizacao3.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PPRNFCeStatusServico3.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Pernambuco
            // Entry with ID 26 and UF "PE": PPE names for NFe, and the PSVSP CTe names as in the
            // ID 16 entry, with an empty CTe registry query.
            wsItem = new NFe.Components.webServices(26, "Pernambuco", "PE");//26
            wsItem.LocalProducao.NFeRecepcao = "PPENfeRecepcao2.wsdl";//13
            wsItem.LocalProducao.NFeRetRecepcao = "PPENfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PPENfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PPENfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PPENfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PPECadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PPERecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PPENfeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PPENfeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";
            
            Servicos.Add(wsItem);
            #endregion

            #region Piaui
            // Entry with ID 22 and UF "PI": the same PSVAN NFe names as the ID 21 and ID 15
            // entries, with PSVRS CTe names.
            wsItem = new NFe.Components.webServices(22, "Piaui", "PI");
            wsItem.LocalProducao.NFeRecepcao = "PSVANNfeRecepcao2.wsdl";//9
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVANNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVANNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVANNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVANCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVANRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVANNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVANNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Rio de Janeiro
            // Entry with ID 33 and UF "RJ": identical to the ID 12 entry in every field.
            wsItem = new NFe.Components.webServices(33, "Rio de Janeiro", "RJ");//33
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//15
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Rio Grande do Norte  
            // Entry with ID 24 and UF "RN": identical to the ID 12 entry in every field.
            wsItem = new NFe.Components.webServices(24, "Rio Grande do Norte", "RN");//24
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//16
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Rio Grande do Sul
            // Entry with ID 43 and UF "RS": PRS names for NFe and CTe. Its event reception is
            // written PRSNfeRecepcaoEvento with a lower-case fe, which the case-insensitive
            // lookups accept.
            wsItem = new NFe.Components.webServices(43, "Rio Grande do Sul", "RS");//43
            wsItem.LocalProducao.NFeRecepcao = "PRSNfeRecepcao2.wsdl";//17
            wsItem.LocalProducao.NFeRetRecepcao = "PRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PRSNfeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Rondonia
            // Entry with ID 11 and UF "RO": identical to the ID 12 entry in every field.
            wsItem = new NFe.Components.webServices(11, "Rondonia", "RO");//11
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//18
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Roraima
            // Entry with ID 14 and UF "RR": identical to the ID 16 entry, with PSVRS names for NFe
            // and PSVSP names for CTe, plus an empty CTe registry query.
            wsItem = new NFe.Components.webServices(14, "Roraima", "RR");//14
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//19
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";
            Servicos.Add(wsItem);
            #endregion

            #region Santa Catarina
            // Entry with ID 42 and UF "SC": identical to the ID 12 entry in every field.
            wsItem = new NFe.Components.webServices(42, "Santa Catarina", "SC");//42
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//20
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Sao Paulo
            // Entry with ID 35 and UF "SP": PSP names for NFe and CTe, with the NFe registry query
            // PSPNFeCadConsultaCadastro2.wsdl also used for CTe.
            wsItem = new NFe.Components.webServices(35, "São Paulo", "SP");//35
            wsItem.LocalProducao.NFeRecepcao = "PSPNfeRecepcao2.wsdl";//22
            wsItem.LocalProducao.NFeRetRecepcao = "PSPNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSPNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSPNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSPNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSPNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSPNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSPNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSPNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSPNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region Sergipe
            // Entry with ID 28 and UF "SE": identical to the ID 12 entry in every field.
            wsItem = new NFe.Components.webServices(28, "Sergipe", "SE");//28
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//23
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region SVCSP
            // Entry with ID 903 and UF "SVCSP": every NFe field is empty except manifestation. Its
            // CTe group uses the PSCVSP prefix, which is not the PSVSP prefix of the ID 16 entry,
            // and CTe inutilization and registry query are empty.
            wsItem = new NFe.Components.webServices(903, "Servico Virtual de Contingência de São Paulo (CTe)", "SVCSP"); //12/11/2015 - Alterado para o CTe - Outros SVC ficam aberto em aberto
            wsItem.LocalProducao.NFeRecepcao = "";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSCVSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSCVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSCVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "PSCVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSCVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);

            #endregion

            #region SVCAN
            // Entry with ID 904 and UF "SVCAN": PSVCAN names for reception, consultation, status,
            // events and authorization. NFe inutilization, the NFe registry query and the whole
            // CTe group are empty.
            wsItem = new NFe.Components.webServices(904, "Servico Virtual de Contingência do Ambiente Nacional (NFe)", "SVCAN");
            wsItem.LocalProducao.NFeRecepcao = "PSVCANNfeRecepcao2.wsdl"; //26
            wsItem.LocalProducao.NFeRetRecepcao = "PSVCANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "PSVCANNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVCANNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVCANNfeRecepcaoEvento.wsdl";
            // Destination query and download keep the shared PAN names even in this contingency
            // entry, so a lookup for them through ID 904 yields the same files as through a state
            // ID.
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl"; //28
            wsItem.LocalProducao.NFeAutorizacao = "PSVCANNfeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVCANNfeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region SVRS
            // Entry with ID 902 and UF "SVCRS": NFe uses PSVCRS names. The registry query and the
            // whole CTe group use PSCVRS, which has the same letters in another order.
            // Inutilization is empty for both families.
            wsItem = new NFe.Components.webServices(902, "Servico Virtual de Contingência do Rio Grande do Sul (CTe e NFe)", "SVCRS"); //31
            wsItem.LocalProducao.NFeRecepcao = "PSVCRSNfeRecepcao2.wsdl"; //29
            wsItem.LocalProducao.NFeRetRecepcao = "PSVCRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = ""; //N
            wsItem.LocalProducao.NFeConsulta = "PSVCRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVCRSNfeStatusServico2.wsdl"; //28
            // PSCVRS, not PSVCRS. Resource keys are compared as text, so the two prefixes name
            // different resources and must not be interchanged.
            wsItem.LocalProducao.NFeConsultaCadastro = "PSCVRSNFeCadConsultaCadastro2.wsdl"; //N
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVCRSNfeRecepcaoEvento.wsdl";    //25
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl"; //28
            wsItem.LocalProducao.NFeAutorizacao = "PSVCRSNFeAutorizacao.wsdl";  //30
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVCRSNFeRetAutorizacao.wsdl"; //30

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSCVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSCVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSCVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "PSCVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSCVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region SEFAZ Ambiente Nacional - SPS
            // Entry with ID 991 and UF "AN": it fills only manifestation, MDFe reception (holding
            // the distribution name) and distribution. In this table its NFe event reception is
            // empty; the 4.00 table fills it.
            wsItem = new NFe.Components.webServices(991, "Serviços da SEFAZ Ambiente Nacional", "AN");
            wsItem.LocalProducao.NFeRecepcao = "";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";
            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";
            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";
            Servicos.Add(wsItem);
            #endregion

            #region Tocantins
            // Entry with ID 17 and UF "TO": identical to the ID 12 entry. As the last region, it
            // brings the 3.10 table to 33 entries.
            wsItem = new NFe.Components.webServices(17, "Tocantins", "TO");
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //34
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao2.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta2.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico2.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl"; //36
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion
        }

        /// <summary>
        ///     Função para carregar os Web Services de acordo com a versão 4.00 do Layout
        /// </summary>
        private void CarregaVersao4()
        {
            // Same reset as in CarregaVersao3. Without it, the 4.00 entries would follow whatever
            // single entry the previous CarregaWebservices call left behind.
            Servicos = new List<NFe.Components.webServices>();
            NFe.Components.webServices wsItem = null;

            #region Acre
            // In the 4.00 table the reception pair keeps the names ending in 2. Inutilization,
            // consultation, status, registry query, events and authorization move to names ending
            // in 4. The CTe group is unchanged from the 3.10 table.
            wsItem = new NFe.Components.webServices(12, "Acre", "AC"); //12
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            // The three PAN names are grouped after the NFe block here. Their values match the
            // 3.10 table exactly.
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            // The CTe registry query keeps the name ending in 2, while the NFe registry query
            // above moved to 4. In this table the two families no longer share that file.
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Alagoas
            // Entry with ID 27 and UF "AL": same names as the ID 12 entry. Only the order of
            // assignment differs, with NFeRetRecepcao set further down, which has no effect
            // because each line writes a different field.
            wsItem = new NFe.Components.webServices(27, "Alagoas", "AL");
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Amapa
            // Entry with ID 16 and UF "AP": NFe names as in the ID 12 entry. The CTe group uses
            // the PSVSP names with an empty registry query, as in the 3.10 table.
            wsItem = new NFe.Components.webServices(16, "Amapa", "AP"); //16
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //2
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //2
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";

            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVSPCteRecepcaoEvento.wsdl"; //2
            wsItem.LocalProducao.CTeRecepcao = "PSVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region Amazonas
            // Entry with ID 13 and UF "AM": inutilization, consultation, status and authorization
            // move to 4 names. The registry query and event reception keep their 3.10 names.
            wsItem = new NFe.Components.webServices(13, "Amazonas", "AM"); //13
            wsItem.LocalProducao.NFeRecepcao = "PAMNfeRecepcao2.wsdl"; //3
            wsItem.LocalProducao.NFeRetRecepcao = "PAMNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PAMNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PAMNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PAMNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PAMCadConsultaCadastro2.wsdl"; //3
            wsItem.LocalProducao.NFeRecepcaoEvento = "PAMRecepcaoEvento.wsdl"; //3
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PAMNfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PAMNfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            // The NFCe group uses PAM names ending in 4. Because "AM" is in the exclusion list of
            // the final loop, these are the values the entry keeps.
            wsItem.LocalProducao.NFCeAutorizacao = "PAMNFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PAMNFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PAMNFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PAMNFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PAMNFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PAMNFCeRecepcaoEvento4.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Bahia
            // Entry with ID 29 and UF "BA": consultation uses PBANfeconsultaprotocolo4.wsdl, and
            // the destination query field holds the distribution WSDL name rather than
            // PANNFeConsultaDest.wsdl.
            wsItem = new NFe.Components.webServices(29, "Bahia", "BA"); //29
            wsItem.LocalProducao.NFeRecepcao = "PBANfeRecepcao2.wsdl"; //4
            wsItem.LocalProducao.NFeRetRecepcao = "PBANfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PBANfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PBANfeconsultaprotocolo4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PBANfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PBACadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PBARecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PBANFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PBANFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            // These NFCe names are set here but replaced afterwards. "BA" is not in the list
            // tested by the final loop, so that loop overwrites all six with the PSVRS names
            // ending in 4. For example, NFCeAutorizacao ends up as PSVRSNFCeAutorizacao4.wsdl, not
            // the value on this line.
            wsItem.LocalProducao.NFCeAutorizacao = "PSVRSNFCeAutorizacao.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PSVRSNFCeRetAutorizacao.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PSVRSNFCeInutilizacao.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PSVRSNFCeConsultaProtocolo.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PSVRSNFCeStatusServico.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PSVRSNFCeRecepcaoEvento.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Ceara
            // Entry with ID 23 and UF "CE": in this table it uses the same NFe and CTe names as
            // the ID 902 SVCRS entry, except that inutilization here names a PSVCRS file instead
            // of being empty. Its MDFe group follows the non-state pattern.
            wsItem = new NFe.Components.webServices(23, "Ceará", "CE"); //23
            wsItem.LocalProducao.NFeRecepcao = "PSVCRSNfeRecepcao2.wsdl"; //5
            wsItem.LocalProducao.NFeRetRecepcao = "PSVCRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVCRSNFeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVCRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVCRSNfeStatusServico4.wsdl";
            // The registry query uses the PSCVRS prefix while the other NFe names use PSVCRS. The
            // letter order is part of the resource key, so each prefix must be kept as written.
            wsItem.LocalProducao.NFeConsultaCadastro = "PSCVRSNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVCRSNfeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVCRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVCRSNFeRetAutorizacao4.wsdl";

            // Like the contingency entries, MDFe reception holds the distribution name and the
            // other five MDFe fields are empty. This entry no longer resolves to the PMDFe files
            // it had in the 3.10 table.
            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSCVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSCVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSCVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "PSCVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSCVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region Distrito Federal
            // Entry with ID 53 and UF "DF": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(53, "Distrito Federal", "DF"); //53
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //6
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //6
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl"; //6
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl"; //6

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region DPEC
            // Entry with ID 901 and UF "DPEC": the same values as its 3.10 entry; none of its
            // names moved to 4.
            wsItem = new NFe.Components.webServices(901, "DPEC - Declaração Prévia de Emissão em Contingência", "DPEC");
            wsItem.LocalProducao.NFeRecepcao = "PDEPCSCERecepcaoRFB.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "PDEPCSCEConsultaRFB.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region EPEC
            // Entry with ID 905 and UF "EPEC": the same values as its 3.10 entry. The final loop
            // still gives it the shared NFCe names, since "EPEC" is not in the excluded list.
            wsItem = new NFe.Components.webServices(905, "EPEC - Evento Prévio de Emissão em Contingência", "EPEC");
            wsItem.LocalProducao.NFeRecepcao = "";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PANRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region Espirito Santo
            // Entry with ID 32 and UF "ES": in this table its event name matches the ID 12 entry
            // exactly, so the entry is identical to ID 12 in every field.
            wsItem = new NFe.Components.webServices(32, "Espirito Santo", "ES"); //32
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //7
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //7
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl"; //7
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl"; //7

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Goias
            // Entry with ID 52 and UF "GO": consultation uses PGONfeconsultaprotocolo4.wsdl. The
            // registry query and events move to 4 names. Its own PGO NFCe group is kept because
            // "GO" is excluded from the final loop.
            wsItem = new NFe.Components.webServices(52, "Goiás", "GO");//52
            wsItem.LocalProducao.NFeRecepcao = "PGONfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PGONfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PGONfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PGONfeconsultaprotocolo4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PGONfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PGOCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PGORecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PGONFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PGONFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            wsItem.LocalProducao.NFCeAutorizacao = "PGONFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PGONFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PGONFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PGONFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PGONFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PGONFCeRecepcaoEvento4.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region  Maranhao
            // Entry with ID 21 and UF "MA": PSVAN names ending in 4 for inutilization,
            // consultation, status, events and authorization. The registry query keeps
            // PSVANCadConsultaCadastro2.wsdl from the 3.10 table.
            wsItem = new NFe.Components.webServices(21, "Maranhão", "MA");//21
            wsItem.LocalProducao.NFeRecepcao = "PSVANNfeRecepcao2.wsdl";//9
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVANNFeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVANNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVANNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVANCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVANRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVANNfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVANNfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Mato Grosso
            // Entry with ID 51 and UF "MT": PMT names ending in 4 for the NFe services. Its own
            // NFCe group below survives the final loop because "MT" is excluded there.
            wsItem = new NFe.Components.webServices(51, "Mato Grosso", "MT");//51
            wsItem.LocalProducao.NFeRecepcao = "PMTNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PMTNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PMTNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PMTNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PMTNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PMTNfeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PMTNfeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PMTNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PMTNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PMTCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PMTCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PMTCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PMTCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PMTCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PMTCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PMTNfeCadConsultaCadastro2.wsdl";

            wsItem.LocalProducao.NFCeAutorizacao = "PMTNFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PMTNFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PMTNFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PMTNFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PMTNFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PMTNFCeRecepcaoEvento4.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Mato Grosso do Sul
            // Entry with ID 50 and UF "MS": the NFe registry query keeps the 2 name while the
            // other NFe services move to 4. Its PMS NFCe group is kept because "MS" is excluded
            // from the final loop.
            wsItem = new NFe.Components.webServices(50, "Mato Grosso do Sul", "MS");
            wsItem.LocalProducao.NFeRecepcao = "PMSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PMSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PMSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PMSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PMSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PMSNfeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PMSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PMSNfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PMSNfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PMSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PMSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PMSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PMSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PMSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PMSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PMSNfeCadConsultaCadastro2.wsdl";

            wsItem.LocalProducao.NFCeAutorizacao = "PMSNFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PMSNFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PMSNFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PMSNFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PMSNFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PMSNFCeRecepcaoEvento4.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Minas Gerais
            // Entry with ID 31 and UF "MG": the registry query keeps the 2 name. Its NFCe names
            // carry no version suffix, and they stay in place because "MG" is excluded from the
            // final loop.
            wsItem = new NFe.Components.webServices(31, "Minas Gerais", "MG");//31
            wsItem.LocalProducao.NFeRecepcao = "PMGNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PMGNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PMGNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PMGNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PMGNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PMGNFeCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PMGNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PMGNfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PMGNfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PMGCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PMGCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PMGCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PMGCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PMGCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PMGCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PMGNFeCadConsultaCadastro2.wsdl";

            wsItem.LocalProducao.NFCeAutorizacao = "PMGNFCeAutorizacao.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PMGNFCeRetAutorizacao.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PMGNFCeInutilizacao.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PMGNFCeConsultaProtocolo.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PMGNFCeStatusServico.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PMGNFCeRecepcaoEvento.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Para
            // Entry with ID 15 and UF "PA": the same PSVAN names as the ID 21 entry, apart from
            // letter case in a few of them (PSVANNfeInutilizacao4, PSVANNFeAutorizacao4). The
            // case-insensitive lookups treat these as the same keys.
            wsItem = new NFe.Components.webServices(15, "Pará", "PA");//15
            wsItem.LocalProducao.NFeRecepcao = "PSVANNfeRecepcao2.wsdl";//10
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSVANNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVANNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVANNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVANCadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVANRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVANNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVANNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Paraiba
            // Entry with ID 25 and UF "PB": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(25, "Paraiba", "PB");//25
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //11
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //11
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Parana
            // Entry with ID 41 and UF "PR": the PPR NFe names move to 4, including authorization,
            // which ended in 3 in the 3.10 table. The CTe group is unchanged.
            wsItem = new NFe.Components.webServices(41, "Paraná", "PR");//41
            wsItem.LocalProducao.NFeRecepcao = "PPRNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PPRNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PPRNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PPRNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PPRNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PPRNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PPRNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PPRNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PPRNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PPRCTeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PPRCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PPRCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PPRCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PPRCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PPRCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PPRNFeCadConsultaCadastro2.wsdl";

            // This first NFCe group, ending in 3, is replaced by the six assignments that follow.
            // Only the names ending in 4 remain in the entry, so editing these six lines changes
            // nothing stored.
            wsItem.LocalProducao.NFCeAutorizacao = "PPRNFCeAutorizacao3.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PPRNFCeConsulta3.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PPRNFCeInutilizacao3.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PPRNFCeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PPRNFCeRetAutorizacao3.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PPRNFCeStatusServico3.wsdl";

            // These are the NFCe values the entry keeps. "PR" is excluded from the final loop, so
            // they are not replaced by the shared PSVRS names.
            wsItem.LocalProducao.NFCeAutorizacao = "PPRNFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PPRNFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PPRNFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PPRNFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PPRNFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PPRNFCeRecepcaoEvento4.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Pernambuco
            // Entry with ID 26 and UF "PE": authorization, inutilization, consultation and status
            // move to 4 names. The registry query and events keep PPECadConsultaCadastro2.wsdl and
            // PPERecepcaoEvento.wsdl, and CTe keeps the PSVSP names.
            wsItem = new NFe.Components.webServices(26, "Pernambuco", "PE");//26
            wsItem.LocalProducao.NFeRecepcao = "PPENfeRecepcao2.wsdl";//13
            wsItem.LocalProducao.NFeRetRecepcao = "PPENfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PPENfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PPENfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PPENfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PPECadConsultaCadastro2.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PPERecepcaoEvento.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PPENfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PPENfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region Piaui
            // Entry with ID 22 and UF "PI": in this table the NFe group uses PSVRS names ending in
            // 4, except NFeRetRecepcao, which keeps the PSVAN name it had in the 3.10 table.
            wsItem = new NFe.Components.webServices(22, "Piaui", "PI");
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl"; //9
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //9
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Rio de Janeiro
            // Entry with ID 33 and UF "RJ": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(33, "Rio de Janeiro", "RJ");//33
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //15
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //15
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Rio Grande do Norte  
            // Entry with ID 24 and UF "RN": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(24, "Rio Grande do Norte", "RN");//24
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //16
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //16
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Rio Grande do Sul
            // Entry with ID 43 and UF "RS": the services that move to 4 are assigned first, and
            // the reception pair, still ending in 2, follows. Each line writes a different field,
            // so the order has no effect on the stored values.
            wsItem = new NFe.Components.webServices(43, "Rio Grande do Sul", "RS");//43
            wsItem.LocalProducao.NFeInutilizacao = "PRSNfeInutilizacao4.wsdl"; //17
            wsItem.LocalProducao.NFeConsulta = "PRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PRSNfeRecepcaoEvento4.wsdl"; //N
            wsItem.LocalProducao.NFeAutorizacao = "PRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeRecepcao = "PRSNfeRecepcao2.wsdl";
            wsItem.LocalProducao.NFeRetRecepcao = "PRSNfeRetRecepcao2.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PRSNFeCadConsultaCadastro2.wsdl";

            // Own PRS NFCe group ending in 4. It survives because "RS" is one of the eight UFs the
            // final loop skips.
            wsItem.LocalProducao.NFCeAutorizacao = "PRSNFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PRSNFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PRSNFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PRSNFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PRSNFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PRSNFCeRecepcaoEvento4.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Rondonia
            // Entry with ID 11 and UF "RO": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(11, "Rondonia", "RO");//11
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //18
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //18
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            Servicos.Add(wsItem);
            #endregion

            #region Roraima
            // Entry with ID 14 and UF "RR": identical to the ID 16 entry of this table, with PSVRS
            // names ending in 4 for NFe and PSVSP names for CTe.
            wsItem = new NFe.Components.webServices(14, "Roraima", "RR");//14
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";//19
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//19
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";
            Servicos.Add(wsItem);
            #endregion

            #region Santa Catarina
            // Entry with ID 42 and UF "SC": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(42, "Santa Catarina", "SC");//42
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";//20
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//20
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Sao Paulo
            // Entry with ID 35 and UF "SP": consultation uses PSPNfeconsultaprotocolo4.wsdl, and
            // the other NFe services move to PSP names ending in 4. The CTe registry query keeps
            // PSPNFeCadConsultaCadastro2.wsdl.
            wsItem = new NFe.Components.webServices(35, "São Paulo", "SP");//35
            wsItem.LocalProducao.NFeRecepcao = "PSPNfeRecepcao2.wsdl";//22
            wsItem.LocalProducao.NFeRetRecepcao = "PSPNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "PSPNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSPNfeconsultaprotocolo4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSPNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSPNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSPNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSPNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSPNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSPCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSPNFeCadConsultaCadastro2.wsdl";

            // Own PSP NFCe group ending in 4, kept because "SP" is excluded from the final loop.
            wsItem.LocalProducao.NFCeAutorizacao = "PSPNFCeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeRetAutorizacao = "PSPNFCeRetAutorizacao4.wsdl";
            wsItem.LocalProducao.NFCeInutilizacao = "PSPNFCeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFCeConsultaProtocolo = "PSPNFCeConsultaProtocolo4.wsdl";
            wsItem.LocalProducao.NFCeStatusServico = "PSPNFCeStatusServico4.wsdl";
            wsItem.LocalProducao.NFCeRecepcaoEvento = "PSPNFCeRecepcaoEvento4.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region Sergipe
            // Entry with ID 28 and UF "SE": identical to the ID 12 entry of this table in every
            // field.
            wsItem = new NFe.Components.webServices(28, "Sergipe", "SE");//28
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl";//23
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl";//23
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";
            
            Servicos.Add(wsItem);
            #endregion

            #region SVCSP
            // Entry with ID 903 and UF "SVCSP": the same values as its 3.10 entry. Its NFCe fields
            // are filled by the final loop, since "SVCSP" is not excluded.
            wsItem = new NFe.Components.webServices(903, "Servico Virtual de Contingência de São Paulo (CTe)", "SVCSP"); //12/11/2015 - Alterado para o CTe - Outros SVC ficam aberto em aberto
            wsItem.LocalProducao.NFeRecepcao = "";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSCVSPCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSCVSPCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSCVSPCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "PSCVSPCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSCVSPCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region SVCAN
            // Entry with ID 904 and UF "SVCAN": consultation, status, events and authorization
            // move to PSVCAN names ending in 4, while the reception pair keeps its 2 names.
            wsItem = new NFe.Components.webServices(904, "Servico Virtual de Contingência do Ambiente Nacional (NFe)", "SVCAN");
            wsItem.LocalProducao.NFeRecepcao = "PSVCANNfeRecepcao2.wsdl"; //26
            wsItem.LocalProducao.NFeRetRecepcao = "PSVCANNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "PSVCANNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVCANNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVCANNfeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl"; //28
            wsItem.LocalProducao.NFeAutorizacao = "PSVCANNfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVCANNfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region SVAN
            // Entry with ID 0 and UF "SVAN", present only in this table, so cUF 0 finds an entry
            // only when versao is "4.00". Destination query and download use PSVAN names here
            // instead of the shared PAN ones.
            wsItem = new NFe.Components.webServices(0, "Sefaz Virtual Ambiente Nacional - (SVAN)", "SVAN");
            wsItem.LocalProducao.NFeRecepcao = "PSVANNfeRecepcao2.wsdl"; //26
            wsItem.LocalProducao.NFeRetRecepcao = "PSVANNfeRetRecepcao2.wsdl";
            // The inutilization name is written PSVANNFeInutilizacao4 with an upper-case F, as in
            // the ID 21 entry. Lookups ignore case, so it resolves to the same key as the ID 15
            // spelling.
            wsItem.LocalProducao.NFeInutilizacao = "PSVANNFeInutilizacao4.wsdl"; //25
            wsItem.LocalProducao.NFeConsulta = "PSVANNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVANNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVANNfeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "PSVANNfeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PSVANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl"; //28
            wsItem.LocalProducao.NFeAutorizacao = "PSVANNfeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVANNfeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region SVRS
            // Entry with ID 902 and UF "SVCRS": consultation, status, events and authorization
            // move to PSVCRS names ending in 4. The PSCVRS registry query and CTe names stay as in
            // the 3.10 table.
            wsItem = new NFe.Components.webServices(902, "Servico Virtual de Contingência do Rio Grande do Sul (CTe e NFe)", "SVCRS"); //31
            wsItem.LocalProducao.NFeRecepcao = "PSVCRSNfeRecepcao2.wsdl"; //29
            wsItem.LocalProducao.NFeRetRecepcao = "PSVCRSNfeRetRecepcao2.wsdl";
            wsItem.LocalProducao.NFeInutilizacao = ""; //N
            wsItem.LocalProducao.NFeConsulta = "PSVCRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVCRSNfeStatusServico4.wsdl"; //28
            wsItem.LocalProducao.NFeConsultaCadastro = "PSCVRSNFeCadConsultaCadastro2.wsdl"; //N
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVCRSNfeRecepcaoEvento4.wsdl";    //25
            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl"; //28
            wsItem.LocalProducao.NFeAutorizacao = "PSVCRSNFeAutorizacao4.wsdl";  //30
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVCRSNFeRetAutorizacao4.wsdl"; //30

            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSCVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSCVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSCVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "PSCVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSCVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "";

            Servicos.Add(wsItem);
            #endregion

            #region SEFAZ Ambiente Nacional - SPS
            // Entry with ID 991 and UF "AN": unlike its 3.10 entry, event reception is now filled,
            // with PANNFeRecepcaoEvento4.wsdl, the same name as manifestation. Both fields
            // therefore resolve to one resource key.
            wsItem = new NFe.Components.webServices(991, "Serviços da SEFAZ Ambiente Nacional", "AN");
            wsItem.LocalProducao.NFeRecepcao = "";
            wsItem.LocalProducao.NFeRetRecepcao = "";
            wsItem.LocalProducao.NFeInutilizacao = "";
            wsItem.LocalProducao.NFeConsulta = "";
            wsItem.LocalProducao.NFeStatusServico = "";
            wsItem.LocalProducao.NFeConsultaCadastro = "";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeConsultaNFeDest = "";
            wsItem.LocalProducao.NFeDownload = "";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "";
            wsItem.LocalProducao.NFeRetAutorizacao = "";
            wsItem.LocalProducao.MDFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "";
            wsItem.LocalProducao.MDFeConsulta = "";
            wsItem.LocalProducao.MDFeStatusServico = "";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "";
            wsItem.LocalProducao.MDFeNaoEncerrado = "";
            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "";
            wsItem.LocalProducao.CTeRecepcao = "";
            wsItem.LocalProducao.CTeRetRecepcao = "";
            wsItem.LocalProducao.CTeInutilizacao = "";
            wsItem.LocalProducao.CTeConsulta = "";
            wsItem.LocalProducao.CTeStatusServico = "";
            wsItem.LocalProducao.CTeConsultaCadastro = "";
            Servicos.Add(wsItem);
            #endregion

            #region Tocantins
            // Entry with ID 17 and UF "TO": identical to the ID 12 entry of this table. It is the
            // last of the 34 entries added before the NFCe loop.
            wsItem = new NFe.Components.webServices(17, "Tocantins", "TO");
            wsItem.LocalProducao.NFeRetRecepcao = "PSVRSNfeRetRecepcao2.wsdl"; //34
            wsItem.LocalProducao.NFeRecepcao = "PSVRSNfeRecepcao2.wsdl"; //34
            wsItem.LocalProducao.NFeInutilizacao = "PSVRSNfeInutilizacao4.wsdl";
            wsItem.LocalProducao.NFeConsulta = "PSVRSNfeConsulta4.wsdl";
            wsItem.LocalProducao.NFeStatusServico = "PSVRSNfeStatusServico4.wsdl";
            wsItem.LocalProducao.NFeConsultaCadastro = "PSVRSNFeCadConsultaCadastro4.wsdl";
            wsItem.LocalProducao.NFeRecepcaoEvento = "PSVRSNFeRecepcaoEvento4.wsdl";
            wsItem.LocalProducao.NFeAutorizacao = "PSVRSNFeAutorizacao4.wsdl";
            wsItem.LocalProducao.NFeRetAutorizacao = "PSVRSNFeRetAutorizacao4.wsdl";

            wsItem.LocalProducao.NFeConsultaNFeDest = "PANNFeConsultaDest.wsdl";
            wsItem.LocalProducao.NFeDownload = "PANNfeDownloadNF.wsdl";
            wsItem.LocalProducao.NFeManifDest = "PANNFeRecepcaoEvento4.wsdl";

            wsItem.LocalProducao.MDFeRecepcao = "PMDFeRecepcao.wsdl";
            wsItem.LocalProducao.MDFeRetRecepcao = "PMDFeRetRecepcao.wsdl";
            wsItem.LocalProducao.MDFeConsulta = "PMDFeConsulta.wsdl";
            wsItem.LocalProducao.MDFeStatusServico = "PMDFeStatusServico.wsdl";
            wsItem.LocalProducao.MDFeRecepcaoEvento = "PMDFeRecepcaoEvento.wsdl";
            wsItem.LocalProducao.MDFeNaoEncerrado = "PMDFeConsNaoEnc.wsdl";

            wsItem.LocalProducao.DFeRecepcao = "PANNFeDistribuicaoDFe.wsdl";
            wsItem.LocalProducao.CTeRecepcaoEvento = "PSVRSCteRecepcaoEvento.wsdl";
            wsItem.LocalProducao.CTeRecepcao = "PSVRSCteRecepcao.wsdl";
            wsItem.LocalProducao.CTeRetRecepcao = "PSVRSCteRetRecepcao.wsdl";
            wsItem.LocalProducao.CTeInutilizacao = "PSVRSCteInutilizacao.wsdl";
            wsItem.LocalProducao.CTeConsulta = "PSVRSCteConsulta.wsdl";
            wsItem.LocalProducao.CTeStatusServico = "PSVRSCteStatusServico.wsdl";
            wsItem.LocalProducao.CTeConsultaCadastro = "PSVRSNFeCadConsultaCadastro2.wsdl";

            Servicos.Add(wsItem);
            #endregion

            #region NFCe

            // Runs after all 34 entries are in the list, so it sees every entry, non-state ones
            // included. It depends on coming last: any NFCe assignment placed after it would not
            // be overwritten.
            foreach (NFe.Components.webServices ws in this.Servicos)
            {
                // ToUpper makes the test independent of case, so a UF such as "sp" would still
                // count as excluded. Every UF set in this table is already upper case.
                string sUF = ws.UF.ToUpper();

                // The eight skipped UFs are the entries that set their own non-PSVRS NFCe names
                // above. "BA" also sets NFCe names but is not listed, so its values are replaced.
                // Giving another UF its own NFCe names requires adding it here, or this loop
                // overwrites them.
                if (sUF != "AM" && sUF != "GO" && sUF != "MT" && sUF != "MS" && sUF != "PR" && sUF != "RS" && sUF != "SP" && sUF != "MG")
                {
                    // All non-skipped entries, including DPEC, EPEC, SVCSP, SVCAN, SVAN, SVCRS and
                    // AN, receive these six shared PSVRS NFCe names ending in 4. This replaces
                    // whatever the constructor or earlier lines had set.
                    ws.LocalProducao.NFCeAutorizacao = "PSVRSNFCeAutorizacao4.wsdl";
                    ws.LocalProducao.NFCeRetAutorizacao = "PSVRSNFCeRetAutorizacao4.wsdl";
                    ws.LocalProducao.NFCeInutilizacao = "PSVRSNFCeInutilizacao4.wsdl";
                    ws.LocalProducao.NFCeConsultaProtocolo = "PSVRSNFCeConsultaProtocolo4.wsdl";
                    ws.LocalProducao.NFCeStatusServico = "PSVRSNFCeStatusServico4.wsdl";
                    ws.LocalProducao.NFCeRecepcaoEvento = "PSVRSNFCeRecepcaoEvento4.wsdl";
                }
            }

            #endregion
        }

        /// <summary>
        ///     Função para retornar apenas o nome do recurso
        /// </summary>
        /// <param name="arquivoWSDL"></param>
        /// <returns></returns>
        public static string GetNomeRecurso(string arquivoWSDL)
        {
            // Any exception inside, such as NullReferenceException when arquivoWSDL is null, makes
            // the method return its input unchanged, so a null argument yields null rather than an
            // exception.
            try
            {
                // An empty name maps to an empty key. RecursoExiste then returns false for it,
                // which is how entries whose field is "" end up reported as having no resource.
                if (arquivoWSDL.Length == 0) return string.Empty;

                string nomeRecurso = arquivoWSDL;

                // The extension test lower-cases the text, so ".WSDL" also counts. A name without
                // the extension, such as "PMDFeRecepcao", is returned as given.
                if (nomeRecurso.ToLower().Contains(".wsdl"))
                {
                    // IndexOf finds the first dot, not the dot of the extension, so everything
                    // from the first dot on is removed. Example: "PSVRSNfeConsulta4.wsdl" has its
                    // first dot at index 17, Substring gives ".wsdl", and the result is
                    // "PSVRSNfeConsulta4". For "a.b.wsdl", Index is 1 and the result is "a".
                    int Index = nomeRecurso.IndexOf(".");
                    // Replace removes every occurrence of that tail, not only the last one. In a
                    // name with a single dot the tail occurs once, so the effect is to drop the
                    // extension.
                    nomeRecurso = nomeRecurso.Replace(nomeRecurso.Substring(Index), string.Empty);
                }

                return nomeRecurso;
            }
            catch (Exception)
            {
                return arquivoWSDL;
            }
        }

        /// <summary>
        ///     Função para verificar se o recurso existe
        /// </summary>
        /// <param name="arquivoWSDL"></param>
        /// <returns></returns>
        public static bool RecursoExiste(string arquivoWSDL)
        {
            // Every failure, whether a null name or a resource read error, ends as false. A false
            // result therefore does not separate a missing resource from one that could not be
            // checked.
            try
            {
                if (arquivoWSDL.Length == 0) return false;

                // The key is derived the same way criaArqWSDL derives it, so a true result means
                // the string overload of criaArqWSDL would find the same key.
                var resName = GetNomeRecurso(arquivoWSDL);
                // Catches names whose first dot is at index 0, such as ".wsdl", which derive an
                // empty key and would otherwise be looked up as one.
                if (resName.Length == 0) return false;

                // Resources is the generated resource class of the NFeDllv2.Properties namespace.
                // Its ResourceManager reads the embedded entries whose values criaArqWSDL writes
                // out as WSDL bytes.
                var _ResourceManager = Resources.ResourceManager;

                //Recupera a coleção de strings dos Resources
                var resourceSet =
                    _ResourceManager.GetResourceSet(new CultureInfo("pt-BR"), true,
                                                    true);

                // GetResourceSet is asked for pt-BR with createIfNotExists and tryParents both
                // true. When no pt-BR set exists, it falls back through the parent cultures to the
                // neutral resources, and it returns null only when nothing can be loaded.
                if (resourceSet != null)
                {
                    // Keys are compared after ToLower on both sides, so the match ignores case.
                    // The key "PSVRSNfeConsulta4" matches a resource named "psvrsnfeconsulta4" or
                    // "PSVRSNFeConsulta4".
                    var list = resourceSet.Cast<System.Collections.DictionaryEntry>()
                        .Where(obj => obj.Key.ToString().ToLower() == resName.ToLower()).ToList();

                    if (list == null) return false;

                    // Every element of the filtered list already meets the same test, so the first
                    // one returns true. An empty list falls through to false.
                    foreach (System.Collections.DictionaryEntry itm in list)
                    {
                        if (itm.Key.ToString().ToLower() == resName.ToLower())
                        {
                            return true;
                        }
                    }
                }


                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Função para criar/manipular o arquivo WSDL do Servidor
        /// </summary>
        /// <param name="arquivoWSDL">Nome do Arquivo WSDL</param>
        /// <param name="Emp">Configuração da Empresa</param>
        /// <returns></returns>
        public static string criaArqWSDLOLD(string arquivoWSDL, NFe.Settings.Empresa Emp)
        {
            // Results come back as strings: the full path on success, or a message beginning
            // "Erro:" on any failure, exceptions included. Callers tell the two apart by that
            // prefix.
            try
            {
                // The checks run in order: empty name, unset folder, missing folder, then missing
                // file. The first failing check decides the message. A null arquivoWSDL throws
                // here and is caught below, giving a message in which the name appears empty.
                if (arquivoWSDL.Length == 0) return "Erro: Arquivo WSDL não especificado!";
                // Emp and its Pastas must be non-null. A null Emp or Pastas throws and is reported
                // through the catch as an "Erro:" message.
                if (string.IsNullOrEmpty(Emp.Pastas.PastaArquivosWSDL)) return "Erro: Diretório WSDL não especificado!";
                if (Directory.Exists(Emp.Pastas.PastaArquivosWSDL) == false)
                    return "Erro: Diretório WSDL não localizado!";

                var valorRetorno = arquivoWSDL;

                // Same stripping rule as GetNomeRecurso: if the lower-cased name contains ".wsdl",
                // everything from the first dot on is removed.
                if (valorRetorno.ToLower().Contains(".wsdl"))
                {
                    var Index = valorRetorno.IndexOf(".");
                    valorRetorno = valorRetorno.Replace(valorRetorno.Substring(Index), string.Empty);
                }

                // The extension is added back after stripping, so a name given with or without
                // ".wsdl" produces the same path. For folder F and "PSPNfeConsulta4.wsdl" the
                // result is F + "\" + "PSPNfeConsulta4.wsdl". The separator is a hard-coded
                // backslash.
                var arquivoCompleto = Emp.Pastas.PastaArquivosWSDL + "\\" + valorRetorno + ".wsdl";

                // The file must already exist in the configured folder. Nothing is created here,
                // and the error text shows the stripped name, not the full path.
                if (File.Exists(arquivoCompleto) == false) return "Erro: Arquivo WSDL não localizado! [" + valorRetorno + "]";

                return arquivoCompleto;
            }
            catch (Exception ex)
            {
                // The original name and the exception message are both embedded, so the message
                // starts with "Erro:" like the other failures.
                return "Erro: Erro ao gerar o recurso: " + arquivoWSDL + ": " + ex.Message;
            }
        }

        /// <summary>
        ///     Função para criar/manipular o arquivo WSDL do Servidor
        /// </summary>
        /// <param name="arquivoWSDL">Nome do Arquivo WSDL</param>
        /// <param name="Emp">Configuração da Empresa</param>
        /// <returns></returns>
        public static string criaArqWSDL(string arquivoWSDL, NFe.Settings.Empresa Emp)
        {
            // Three outcomes: the temporary file path on success, an "Erro:" message on failure,
            // or an empty string when the name is empty, no resource set can be loaded, or no key
            // matches.
            try
            {
                // An empty name returns an empty string, the same value as when no resource
                // matches. A null name throws on Length and is caught below.
                if (arquivoWSDL.Length == 0) return string.Empty;

                var resName = arquivoWSDL;

                // Same key derivation as GetNomeRecurso, with no special case for an empty result.
                if (resName.ToLower().Contains(".wsdl"))
                {
                    var Index = resName.IndexOf(".");
                    resName = resName.Replace(resName.Substring(Index), string.Empty);
                }

                var _ResourceManager = Resources.ResourceManager;

                //Recupera a coleção de strings dos Resources
                var resourceSet =
                    _ResourceManager.GetResourceSet(new CultureInfo("pt-BR"), true,
                                                    true);

                if (resourceSet != null)
                {
                    // Case-insensitive match on the derived key, as in RecursoExiste. The list
                    // holds every entry whose key matches after lower-casing.
                    var list = resourceSet.Cast<System.Collections.DictionaryEntry>()
                        .Where(obj => obj.Key.ToString().ToLower() == resName.ToLower()).ToList();

                    if (list == null) return "Erro: Servidor Não Encontrado: " + arquivoWSDL;

                    foreach (System.Collections.DictionaryEntry itm in list)
                    {
                        if (itm.Key.ToString().ToLower() == resName.ToLower())
                        {
                            // The resource value is cast straight to byte[]. A string or any other
                            // value stored under the same key throws InvalidCastException, which
                            // the catch turns into an "Erro:" message.
                            var byts = (byte[])itm.Value;

                            // Calls the byte-array overload, which writes the bytes to tmp.wsdl
                            // under Emp.Pastas.PathPrincipal and returns either that file's full
                            // path or an "Erro:" message.
                            var retorno = criaArqWSDL(byts, Emp);

                            // Any result whose lower-cased text contains "erro" counts as a
                            // failure and is wrapped with the resource name, for example "Erro:
                            // Erro ao gerar o recurso: X.wsdl: Erro: " followed by the write
                            // error.
                            if (retorno.ToLower().Contains("erro"))
                                return "Erro: Erro ao gerar o recurso: " + arquivoWSDL + ": " + retorno;

                            // Only the first matching key is used. The loop returns on it, so
                            // later matches that differ only in case are never written.
                            return retorno;
                        }
                    }
                }


                // Reached when no resource set loaded or no key matched. The empty string is not
                // an "Erro:" message, so callers must test for it separately.
                return string.Empty;
            }
            catch (Exception ex)
            {
                return "Erro: Erro ao gerar o recurso: " + arquivoWSDL + ": " + ex.Message;
            }
        }

        /// <summary>
        ///     Função para criar/manipular o arquivo WSDL do Servidor
        /// </summary>
        /// <param name="_ByteArray">Byte do arquivo</param>
        /// <param name="Emp">Configuração da Empresa</param>
        /// <returns></returns>
        public static string criaArqWSDL(byte[] _ByteArray, NFe.Settings.Empresa Emp)
        {
            // Every call uses the same file, tmp.wsdl in PathPrincipal, so each call replaces the
            // previous file. A path returned earlier then refers to the new contents. A null Emp
            // throws here, outside the try, and the exception reaches the caller.
            var file = new FileInfo(Emp.Pastas.PathPrincipal + @"\tmp.wsdl");
            // The old file is deleted before writing. A failed delete also throws outside the try.
            // FileMode.Create below would truncate an existing file anyway.
            if (file.Exists)
                file.Delete();

            try
            {
                // FileMode.Create creates the file or truncates an existing one. FileAccess.Write
                // opens it for writing only.
                var newFile = new FileStream(file.FullName, FileMode.Create, FileAccess.Write);
                // Writes the whole array in one call. A null array throws when its Length is read,
                // and the catch reports it as "Erro:" text.
                newFile.Write(_ByteArray, 0, _ByteArray.Length);
                // Close flushes the bytes and releases the file before the path is returned, so
                // the file can be opened by name right after the call.
                newFile.Close();

                // FullName is the absolute form of PathPrincipal + "\tmp.wsdl", the same path on
                // every call for a given Emp.
                return file.FullName;
            }
            catch (Exception Ex)
            {
                // The message starts with "Erro: ", which the string overload detects through its
                // case-insensitive "erro" test and wraps with the resource name.
                return "Erro: " + Ex.Message;
            }
        }
    }
}

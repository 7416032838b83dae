/*
 * Holds a hard-coded table of web service addresses and resolves one address from four inputs: an
 * environment number, a state or authority code, a service name and a layout version. The
 * constructor fills the public Servidores list through ListaServidores. RetornaUrl reads that
 * list, and rebuilds it first when it is null or empty. RetornaUrl normalizes the code and
 * redirects some states to a shared authority code. It tries that code and then the caller's own
 * code. When neither matches, it retries with the next lower version, from 4.00 down to 1.00, and
 * finally returns an empty string.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using NFeDllv2.Apoio;

namespace MileLor
{
  /// <summary>
  /// Keeps the address table as a plain list and answers lookups by linear search. List order
  /// therefore decides which row wins when two rows share environment, code, service and version.
  /// Nothing enforces unique keys. A row added after an older row with the same key is never
  /// returned, because the search stops at the earlier one.
  /// </summary>
  public class ListaWebservices
  {
    /// <summary>
    /// Public and mutable, so callers can read, replace or edit the table directly. RetornaUrl
    /// treats a null or empty list as a request to rebuild the built-in rows. A list holding even
    /// one row is searched as it is, and the built-in rows are not restored.
    /// </summary>
    public List<Wsdl> Servidores = new List<Wsdl>();

    /// <summary>
    /// Fills the table at construction, so a new instance is ready for RetornaUrl without further
    /// setup calls.
    /// </summary>
    public ListaWebservices()
    {
      ListaServidores();
    }

    /// <summary>
    /// Rebuilds the whole table from literals in a fixed order: regional production rows at
    /// versions 1.00 to 3.10, then test rows at 2.00, then per-state copies of two national
    /// addresses, then the 4.00 rows. Order matters only among rows with the same four keys,
    /// because RetornaUrl returns the first match. Placing the 4.00 block last does not demote it,
    /// since the version is matched exactly.
    /// </summary>
    public void ListaServidores()
    {
      // Assigns a new list instead of clearing the old one. Rows added or removed by outside code
      // are discarded, and a caller that kept a reference to the previous list keeps reading that
      // old object. Without the reset, a second call would append a second copy of every row.
      // Lookups would still return the first copy, but the list would double.
      Servidores = new List<Wsdl>();

      {
        // Production rows use Ambiente 1. The table has no AM row at 4.00, so an AM request for
        // 4.00 misses once and is answered at the 3.10 step. Example: RetornaUrl("1", "am",
        // "NFeAutorizacao", "4.00") normalizes the code to "AM", misses at 4.00, recurses with
        // "3.10" and returns this address.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeAutorizacao"
        });

        // Service names are compared after ToUpper on both sides, so this row matches
        // "NfeConsultaCadastro", "NFECONSULTACADASTRO" or any other casing. The version string, by
        // contrast, must be the exact text "3.10".
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/cadconsultacadastro2"
        });

        // AM has no 4.00 and no 2.00 production row for this service. Requests for 4.00 and 3.10
        // return this address. A 2.00 request walks on to 1.00, finds nothing there either, and
        // ends with an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeInutilizacao2"
        });

        // This service is stored at 2.00, with no AM row at 3.10 or 4.00. A 4.00 request therefore
        // makes two misses before landing here: 4.00 fails, 3.10 fails, and the 2.00 call matches
        // this row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeRetAutorizacao"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/NfeStatusServico2"
        });

        // This is the deepest step of the version chain. RetornaUrl("1", "AM", "RecepcaoEvento",
        // "4.00") misses at 4.00, 3.10 and 2.00, and only the fourth call, with "1.00", finds this
        // row. Because 1.00 is the last step, a request that also misses here ends with an empty
        // string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefaz.am.gov.br/services2/services/RecepcaoEvento"
        });

        // AN is not among the codes that RetornaUrl redirects. These rows are found only when the
        // caller passes "AN" itself as the state code.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AN",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        // This service has a row under AN alone, and only at 1.00. A request with code "AN" and
        // version 4.00 walks three misses down to this row. The same request with any state code
        // finds no row at any step and returns an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AN",
          Servico = "NFeDistribuicaoDFe",
          Versao = "1.00",
          Url = "https://www1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx"
        });

        // The same address is also stored further down under each state code for NfeDownloadNF
        // 3.10. A state request never reaches this AN row, because the code is compared exactly
        // and AN is never substituted for it.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AN",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AN",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://www.nfe.fazenda.gov.br/RecepcaoEvento/RecepcaoEvento.asmx"
        });

        // BA has rows at 2.00 and 3.10 here and at 4.00 near the end of the table. Every BA
        // service with a 3.10 row in this block also has a 4.00 row. These 3.10 rows are therefore
        // returned only when the caller asks for 3.10 directly.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NfeAutorizacao/NfeAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/nfenw/CadConsultaCadastro2.asmx"
        });

        // BA keeps two production rows for this service: this one at 2.00 and the next at 3.10,
        // with different paths. They never compete, because the version is part of the key. A 2.00
        // request reads this row, a 3.10 request the next one, and a 4.00 request the BA 4.00 row
        // near the end.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/nfenw/nfeconsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NfeConsulta/NfeConsulta.asmx"
        });
        
        // Same split as the protocol query. The chain only steps downward, and 3.10 and 4.00
        // requests are answered by higher-version BA rows, so this 2.00 row is read only when the
        // caller passes "2.00".
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/nfenw/nfeinutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NfeInutilizacao/NfeInutilizacao.asmx"
        });

        // BA's only production row for this service is at 2.00. Requests for 4.00 and 3.10 both
        // reach it after falling through the chain from 4.00 to 3.10 to 2.00.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NfeRetAutorizacao/NfeRetAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeRetRecepcao2.asmx"
        });

        // A 3.10 request for the BA status service stops at the next row, and a 4.00 request stops
        // at the BA 4.00 row. This 2.00 address is returned only for explicit 2.00 requests.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/nfenw/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NfeStatusServico/NfeStatusServico.asmx"
        });

        // Fallback only goes down. A BA request for RecepcaoEvento at 2.00 misses, tries 1.00 and
        // misses, and returns an empty string even though this 3.10 row exists. The chain never
        // steps up to a higher version.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "RecepcaoEvento",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/sre/recepcaoevento.asmx"
        });

        // CE production addresses end in "?wsdl". RetornaUrl returns Url exactly as stored, so
        // that suffix reaches the caller unchanged. Nothing in the lookup trims or rewrites it.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/CadConsultaCadastro2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeConsulta2?wsdl"
        });

        // Rows are searched in insertion order. For CE with NfeDownloadNF 3.10, this row is
        // returned ahead of the CE row with the same key in the national block further down.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeDownloadNF?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeInutilizacao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeRetAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/NfeStatusServico2?wsdl"
        });

        // CE has no 4.00 rows. A CE event request for 4.00 makes three misses, at 4.00, 3.10 and
        // 2.00, before the 1.00 call returns this address.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefaz.ce.gov.br/nfe2/services/RecepcaoEvento?wsdl"
        });

        // GO rows here are at 3.10, 2.00 and 1.00. GO also has seven 4.00 rows near the end of the
        // table. Those answer 4.00 requests directly, because the requested version is tried
        // before any lower one.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/CadConsultaCadastro2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeConsulta2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeInutilizacao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeRetAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/NfeStatusServico2?wsdl"
        });

        // GO also has a RecepcaoEvento row at 4.00 further down and none at 3.10 or 2.00. This
        // 1.00 row is returned for requests made at 3.10, 2.00 or 1.00, after the chain steps down
        // past the missing versions.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/v2/RecepcaoEvento?wsdl"
        });

        // MA is remapped to "SVAN" before lookup, so a call with "MA" reads this row only when the
        // SVAN rows have no match.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MA",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://sistemas.sefaz.ma.gov.br/wscadastro/CadConsultaCadastro2?wsdl"
        });

        // MG mixes versions. The authorization services are at 3.10, most others at 2.00, and five
        // 4.00 rows sit at the end. MG has no 3.10 row for NfeConsultaCadastro,
        // NfeConsultaProtocolo, NfeInutilizacao, NfeStatusServico or RecepcaoEvento, so a 3.10
        // request for any of them falls to the 2.00 rows below.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeAutorizacao"
        });

        // MG has no ConsultaCadastro row at 4.00 or 3.10. RetornaUrl("1", "MG",
        // "NfeConsultaCadastro", "4.00") misses twice and returns this 2.00 address on the third
        // lookup.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/cadconsultacadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeRetAutorizacao"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeRetRecepcao2"
        });

        // An MG 3.10 request for this service misses and lands here, while a 4.00 request is
        // answered by the MG 4.00 row. Only the Servico field takes part in matching, so the path
        // text ending in NfeStatus2 has no effect on which row is chosen.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NfeStatus2"
        });

        // MG's 4.00 rows do not include RecepcaoEvento. An MG event request for 4.00 therefore
        // falls through 3.10 to this 2.00 row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/RecepcaoEvento"
        });

        // MS has 3.10 rows for most services here and a full set of seven 4.00 rows at the end.
        // ConsultaCadastro is the exception, stored at 2.00 in this block. A 3.10 request for it
        // steps down to that row, while a 4.00 request is answered directly by the MS 4.00 row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeAutorizacao"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/CadConsultaCadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeRetAutorizacao"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/NfeStatusServico2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.fazenda.ms.gov.br/producao/services2/RecepcaoEvento"
        });

        // In MT, each service in this block that is not stored at 2.00 has a 3.10 row. Each of
        // those 3.10 services also has an MT row at 4.00, so a 4.00 request for them never reaches
        // this block.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/CadConsultaCadastro2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeConsulta2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeInutilizacao2?wsdl"
        });

        // The 4.00 block has no MT row for NfeRecepcao or NfeRetRecepcao. Services stored only at
        // 2.00, like this one, are reached from a 4.00 request after two misses.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeRetAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeStatusServico2?wsdl"
        });

        // MT stores its event service at 3.10 rather than 1.00. A 3.10 request matches here and a
        // 4.00 request matches the MT 4.00 row. An MT event request for 2.00 or 1.00 finds no row
        // and returns an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "RecepcaoEvento",
          Versao = "3.10",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/RecepcaoEvento?wsdl"
        });
        // PE has no 4.00 rows anywhere in the table. Each PE production request for 4.00 is
        // resolved, if at all, at 3.10 or lower. For example, NfeRecepcao at 4.00 is resolved at
        // the 2.00 step.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/CadConsultaCadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeRetAutorizacao?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/NfeStatusServico2"
        });

        // PE has production event rows only at 1.00. A PE event request for 4.00 reaches this row
        // after three misses.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefaz.pe.gov.br/nfe-service/services/RecepcaoEvento"
        });

        // PR stores pairs of rows for several services, 2.00 on one host and 3.10 on another, plus
        // a full 4.00 set at the end. The version in the key decides which host is returned.
        // Nothing else in the lookup distinguishes the rows.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/NFeAutorizacao3?wsdl"
        });

        // This is the first of two PR ConsultaCadastro rows, at 2.00, and the next is at 3.10. A
        // 3.10 request matches the next row and a 4.00 request the PR 4.00 row, so this address
        // serves only requests made for 2.00.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe/CadConsultaCadastro2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/CadConsultaCadastro2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe/NFeConsulta2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/NFeConsulta3?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe/NFeInutilizacao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/NFeInutilizacao3?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe/NFeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/NFeRetAutorizacao3?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe/NFeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe/NFeStatusServico2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/NFeStatusServico3?wsdl"
        });

        // The first of the PR event rows: 2.00 here, 3.10 next and 4.00 at the end. A PR event
        // request for 1.00 returns an empty string, because no PR event row has that version and
        // 1.00 is the last step.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://nfe2.fazenda.pr.gov.br/nfe-evento/NFeRecepcaoEvento?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "RecepcaoEvento",
          Versao = "3.10",
          Url = "https://nfe.fazenda.pr.gov.br/nfe/NFeRecepcaoEvento?wsdl"
        });

        // Several RS services are stored only at 2.00 in this block, including
        // NfeConsultaCadastro, NfeConsultaDest and NfeDownloadNF. The national block later adds RS
        // rows at 3.10 for NfeDownloadNF and NfeConsultaDest.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao.asmx"
        });

        // RS has a ConsultaCadastro row at 4.00 and none at 3.10. A 4.00 request stops at the 4.00
        // row, while a 3.10 request steps down to this 2.00 row on another host.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://sef.sefaz.rs.gov.br/ws/cadconsultacadastro/cadconsultacadastro2.asmx"
        });

        // Two RS rows share this service: this 2.00 row and a 3.10 row in the national block. A
        // 4.00 request misses and then finds the national row on the 3.10 step. This address is
        // returned only for an explicit 2.00 request.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeConsultaDest",
          Versao = "2.00",
          Url = "https://nfe.sefaz.rs.gov.br/ws/nfeConsultaDest/nfeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefaz.rs.gov.br/ws/NfeConsulta/NfeConsulta2.asmx"
        });

        // Same pattern as NfeConsultaDest. The RS NfeDownloadNF row at 3.10 further down answers
        // any 4.00 or 3.10 request, which leaves this 2.00 row for explicit 2.00 requests.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeDownloadNF",
          Versao = "2.00",
          Url = "https://nfe.sefaz.rs.gov.br/ws/nfeDownloadNF/nfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.rs.gov.br/ws/NfeInutilizacao/NfeInutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefaz.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefaz.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefaz.rs.gov.br/ws/NfeStatusServico/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefaz.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx"
        });

        // SP pairs 2.00 rows on the nfeweb path with 3.10 rows on the ws path for five services,
        // and a full 4.00 set follows at the end. The version passed in is what selects the path.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfeautorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/nfeweb/services/cadconsultacadastro2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaCadastro",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/cadconsultacadastro2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/nfeweb/services/nfeconsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfeconsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/nfeweb/services/nfeinutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfeinutilizacao2.asmx"
        });

        // SP stores NfeRecepcao at 2.00 only, and the 4.00 block has no SP row for it. SP
        // production requests for this service at 4.00, 3.10 or 2.00 all end at this row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/nfeweb/services/nferecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nferetautorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/nfeweb/services/nferetrecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/nfeweb/services/nfestatusservico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfestatusservico2.asmx"
        });

        // A 2.00 SP event request reads this row, a 3.10 request reads the next one, and a 4.00
        // request reads the SP 4.00 row. A 1.00 SP event request has no row and returns an empty
        // string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://nfe.fazenda.sp.gov.br/eventosWEB/services/RecepcaoEvento.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "RecepcaoEvento",
          Versao = "3.10",
          Url = "https://nfe.fazenda.sp.gov.br/ws/recepcaoevento.asmx"
        });

        // SVAN rows answer explicit SVAN requests and requests for the codes RetornaUrl redirects
        // to SVAN. Example: RetornaUrl("1", "pa", "NfeStatusServico", "3.10") normalizes the code
        // to "PA", redirects it to "SVAN" and returns the SVAN status row below on the first
        // query.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeAutorizacao/NfeAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeConsulta2/NfeConsulta2.asmx"
        });

        // This SVAN row exists at 3.10. MA and PA requests for NfeDownloadNF at 3.10, or at 4.00
        // after one miss, return this address before their own per-state rows are searched.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeInutilizacao2/NfeInutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeRecepcao2/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeRetAutorizacao/NfeRetAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeRetRecepcao2/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NfeStatusServico2/NfeStatusServico2.asmx"
        });

        // SVAN has an event row at 4.00 near the end and none at 3.10 or 2.00. For MA or PA, this
        // 1.00 row is returned for requests made at 3.10, 2.00 or 1.00 once the chain reaches
        // 1.00.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/RecepcaoEvento/RecepcaoEvento.asmx"
        });

        // SVCAN is not in RetornaUrl's switch, and no state is redirected to it. These rows are
        // used only when the caller passes "SVCAN", or a hyphenated spelling such as "SVC-AN" that
        // normalization turns into "SVCAN".
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://www.svc.fazenda.gov.br/NfeAutorizacao/NfeAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://www.svc.fazenda.gov.br/NfeConsulta2/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://www.svc.fazenda.gov.br/NfeRecepcao2/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://www.svc.fazenda.gov.br/NfeRetAutorizacao/NfeRetAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://www.svc.fazenda.gov.br/NfeRetRecepcao2/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://www.svc.fazenda.gov.br/NfeStatusServico2/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://www.svc.fazenda.gov.br/RecepcaoEvento/RecepcaoEvento.asmx"
        });

        // SVCRS rows carry the same address strings as the matching SVRS rows, but no state is
        // redirected to SVCRS. They are reached only through an explicit "SVCRS" code, or "SVC-RS"
        // after hyphens are removed.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeConsulta/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeStatusServico/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx"
        });

        // "SVRS" rows serve every state that RetornaUrl remaps to SVRS: AC, AL, AP, DF, ES, PB,
        // PI, RJ, RN, RO, RR, SC, SE and TO. A service missing here is missing for all of them,
        // except states that have their own row for it.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NFeAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao.asmx"
        });

        // SVRS has a ConsultaCadastro row at 4.00 but none at 3.10. For a redirected state such as
        // SC, a 3.10 request misses under SVRS and under SC. The 2.00 call then returns this row
        // on its first query.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://svp-ws.sefazvirtual.rs.gov.br/ws/CadConsultaCadastro/CadConsultaCadastro2.asmx"
        });

        // For a redirected state, a 3.10 protocol request matches this row on the first query, and
        // the state's own code is never searched. A 4.00 request matches the SVRS 4.00 row
        // instead.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeConsultaProtocolo",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeConsulta/NfeConsulta2.asmx"
        });

        // Example of the full path for a redirected state: RetornaUrl("1", "to",
        // "NfeInutilizacao", "3.10") normalizes "to" to "TO" and redirects it to "SVRS". The first
        // query matches this row, so no TO row is searched.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeInutilizacao",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/nfeinutilizacao/nfeinutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NFeRetAutorizacao",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeStatusServico",
          Versao = "3.10",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/NfeStatusServico/NfeStatusServico2.asmx"
        });

        // SVRS event requests at 4.00 stop at the SVRS 4.00 row. Requests at 3.10 and 2.00 fall to
        // this 1.00 row after the intermediate misses.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "RecepcaoEvento",
          Versao = "1.00",
          Url = "https://nfe.sefazvirtual.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx"
        });

        // Test rows use Ambiente 2, and every test row in the table is at 2.00. Any environment-2
        // request is therefore resolved at the 2.00 step or not at all. RetornaUrl("2", "AM",
        // "NfeStatusServico", "4.00") misses at 4.00 and 3.10 and returns the AM test status row
        // on the third lookup. A test request for version 1.00 gets an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/NfeRetRecepcao2"
        });

        // NfeCancelamento appears only among test rows. A production request for it finds no row
        // at any version and returns an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/NfeCancelamento2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/NfeInutilizacao2"
        });

        // The environment is part of the key. This AM test row therefore never answers a
        // production request, even though AM production has no 2.00 row for this service.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/NfeStatusServico2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/cadconsultacadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "AM",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homnfe.sefaz.am.gov.br/services2/services/RecepcaoEvento"
        });

        // BA test rows cover the same eight services as the AM test rows, on a separate host. A BA
        // test request for NFeAutorizacao has no row at any version and returns an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeCancelamento2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeInutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/nfenw/CadConsultaCadastro2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "BA",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://hnfe.sefaz.ba.gov.br/webservices/sre/RecepcaoEvento.asmx"
        });

        // Unlike the CE production rows, the CE test addresses have no "?wsdl" suffix. The stored
        // text is returned unchanged either way.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/NfeCancelamento2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/NfeStatusServico2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/CadConsultaCadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "CE",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://nfeh.sefaz.ce.gov.br/nfe2/services/RecepcaoEvento"
        });

        // GO keeps eight test rows, all ending in "?wsdl", and the same eight services as AM and
        // BA. A GO test request for a service outside these eight finds no row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeCancelamento2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeInutilizacao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeConsulta2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeStatusServico2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/CadConsultaCadastro2?wsdl"
        });

        // The Servico key is RecepcaoEvento even though the path names NfeRecepcaoEvento. Only the
        // key field takes part in matching.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "GO",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homolog.sefaz.go.gov.br/nfe/services/v2/NfeRecepcaoEvento?wsdl"
        });

        // MT has seven test rows and no ConsultaCadastro among them. An MT test request for that
        // service misses at every step and returns an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/NfeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/NfeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/NfeCancelamento2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/NfeInutilizacao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/NfeConsulta2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/NfeStatusServico2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MT",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homologacao.sefaz.mt.gov.br/nfews/v2/services/RecepcaoEvento?wsdl"
        });

        // MS test rows cover the same eight services as AM, BA, CE and GO, all at 2.00. Each of
        // them is reached from a 4.00 or 3.10 test request after the chain steps down.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/NfeCancelamento2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/NfeStatusServico2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/CadConsultaCadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MS",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.ms.gov.br/homologacao/services2/RecepcaoEvento"
        });

        // MG test rows repeat the eight-service set at 2.00 on a host separate from MG production.
        // The environment number alone decides which of the two MG sets is searched.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/NfeCancelamento2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/NfeStatusServico2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/cadconsultacadastro2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "MG",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://hnfe.fazenda.mg.gov.br/nfe2/services/RecepcaoEvento"
        });

        // PR has six test rows, without ConsultaCadastro or RecepcaoEvento. PR test requests for
        // those two services return an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PR",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe2.fazenda.pr.gov.br/nfe/NFeRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PR",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe2.fazenda.pr.gov.br/nfe/NFeRetRecepcao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PR",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homologacao.nfe2.fazenda.pr.gov.br/nfe/NFeCancelamento2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PR",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homologacao.nfe2.fazenda.pr.gov.br/nfe/NFeInutilizacao2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PR",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homologacao.nfe2.fazenda.pr.gov.br/nfe/NFeConsulta2?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PR",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homologacao.nfe2.fazenda.pr.gov.br/nfe/NFeStatusServico2?wsdl"
        });

        // PE has seven test rows and no ConsultaCadastro. A PE test request for that service
        // misses at every step and returns an empty string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/NfeRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/NfeRetRecepcao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/NfeCancelamento2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/NfeInutilizacao2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/NfeConsulta2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/NfeStatusServico2"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "PE",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://nfehomolog.sefaz.pe.gov.br/nfe-service/services/RecepcaoEvento"
        });

        // RN is remapped to "SVRS" before lookup, so a call with "RN" reads this row only when the
        // SVRS test rows have no match.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RN",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://webservice.set.rn.gov.br/projetonfehomolog/set_nfe/servicos/CadConsultaCadastroWS.asmx"
        });

        // RS has seven test rows, the same seven services as PE. ConsultaCadastro is absent here
        // as well.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/NfeCancelamento/NfeCancelamento2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/nfeinutilizacao/nfeinutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/NfeConsulta/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/NfeStatusServico/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "RS",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefaz.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx"
        });

        // SP carries the full eight-service test set at 2.00. A test request for SP at 4.00
        // reaches these rows after two misses.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeCancelamento2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeInutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "NfeConsultaCadastro",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/CadConsultaCadastro2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SP",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.fazenda.sp.gov.br/eventosWEB/services/RecepcaoEvento.asmx"
        });

        // SVAN test rows serve MA and PA in environment 2 through the same redirect as in
        // production. SVAN has no ConsultaCadastro test row, and neither MA nor PA has one, so
        // that request returns an empty string for both codes.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/NfeRecepcao2/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/NfeRetRecepcao2/NfeRetRecepcao2.asmx"
        });

        // A test NfeCancelamento request for MA or PA is redirected to SVAN and matches this row
        // on the first query of the 2.00 step.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/NfeCancelamento2/NfeCancelamento2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/NfeInutilizacao2/NfeInutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/NfeConsulta2/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/NfeStatusServico2/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVAN",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://hom.sefazvirtual.fazenda.gov.br/RecepcaoEvento/RecepcaoEvento.asmx"
        });

        // SVRS test rows serve the fourteen redirected states in environment 2. This set has no
        // ConsultaCadastro, so an RN test request for that service misses under SVRS and is
        // answered by the second query, which uses the original code.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/Nferecepcao/NFeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeRetRecepcao/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeCancelamento/NfeCancelamento2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/nfeinutilizacao/nfeinutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeConsulta/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/NfeStatusServico/NfeStatusServico2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SVRS",
          Servico = "RecepcaoEvento",
          Versao = "2.00",
          Url = "https://homologacao.nfe.sefazvirtual.rs.gov.br/ws/recepcaoevento/recepcaoevento.asmx"
        });

        // SCAN appears only in test rows and is not in the redirect switch. These rows are reached
        // only by passing "SCAN" with environment 2. There are six services and no event row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SCAN",
          Servico = "NfeRecepcao",
          Versao = "2.00",
          Url = "https://hom.nfe.fazenda.gov.br/SCAN/NfeRecepcao2/NfeRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SCAN",
          Servico = "NfeRetRecepcao",
          Versao = "2.00",
          Url = "https://hom.nfe.fazenda.gov.br/SCAN/NfeRetRecepcao2/NfeRetRecepcao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SCAN",
          Servico = "NfeCancelamento",
          Versao = "2.00",
          Url = "https://hom.nfe.fazenda.gov.br/SCAN/NfeCancelamento2/NfeCancelamento2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SCAN",
          Servico = "NfeInutilizacao",
          Versao = "2.00",
          Url = "https://hom.nfe.fazenda.gov.br/SCAN/NfeInutilizacao2/NfeInutilizacao2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SCAN",
          Servico = "NfeConsultaProtocolo",
          Versao = "2.00",
          Url = "https://hom.nfe.fazenda.gov.br/SCAN/NfeConsulta2/NfeConsulta2.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 2,
          Uf = "SCAN",
          Servico = "NfeStatusServico",
          Versao = "2.00",
          Url = "https://hom.nfe.fazenda.gov.br/SCAN/NfeStatusServico2/NfeStatusServico2.asmx"
        });

        // The rows from here repeat one national address per state code. The lookup needs an exact
        // state match, and there is no generic fallback to "AN". Codes remapped to SVAN or SVRS
        // reach their own rows in this block only when the virtual authority rows have no
        // match.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AC",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // Every row in this run has the same address. One row per state is needed because
        // RetornaUrl matches the code exactly. AL is redirected to SVRS, which has no
        // NfeDownloadNF row, so the second query by the original code reaches this row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AL",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AP",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // AM's regional rows have no NfeDownloadNF. This row is what an AM request for that
        // service returns: directly at 3.10, or at 4.00 after one miss.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // BA has no NfeDownloadNF row elsewhere in the table. BA requests for it at 3.10, or at
        // 4.00 after one miss, resolve to this national address.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "DF",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "ES",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MA",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PA",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PB",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PI",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RJ",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // RN is redirected to SVRS, which has no NfeDownloadNF row. For RetornaUrl("1", "RN",
        // "NfeDownloadNF", "4.00"), both queries miss at 4.00. The 3.10 call then misses under
        // SVRS, and its second query returns this RN row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RN",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // RS also has a 2.00 row for this service. This 3.10 row answers 3.10 requests directly
        // and 4.00 requests after one miss.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RO",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RR",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SC",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SE",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // SVCAN and SVCRS are matched literally like any state code, so each needs its own copy of
        // the row. Without it, an explicit SVCAN request for this service would find nothing.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "TO",
          Servico = "NfeDownloadNF",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx"
        });

        // NfeConsultaDest follows the same arrangement: one row per code, identical addresses, all
        // at 3.10. Neither SVAN nor SVRS has a row for this service, so redirected states reach
        // their row through the second query.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AC",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AL",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AP",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "AM",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "CE",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "DF",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "ES",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        // MA is redirected to SVAN, which has no NfeConsultaDest row. An MA request for it reaches
        // this row through the original code. For a 4.00 request, that happens on the 3.10 step.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MA",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PA",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PB",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PE",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PI",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RJ",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RN",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        // This row answers RS requests at 3.10, and at 4.00 after one miss. The RS 2.00 row for
        // this service is used only for explicit 2.00 requests.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RO",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RR",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SC",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SE",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "TO",
          Servico = "NfeConsultaDest",
          Versao = "3.10",
          Url = "https://www.nfe.fazenda.gov.br/NFeConsultaDest/NFeConsultaDest.asmx"
        });

        // The 4.00 rows are appended after all others, but their position does not lower their
        // priority. The version is part of the key, so a 4.00 request matches them on the first
        // lookup. Lower-version rows are searched only when no 4.00 row exists for that
        // environment, code and service.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NFeInutilizacao4/NFeInutilizacao4.asmx"
        });

        // Servico is compared ignoring case. A request spelled "NFeConsultaProtocolo" or
        // "NfeConsultaProtocolo" matches this row in the same way.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NFeConsultaProtocolo4/NFeConsultaProtocolo4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NFeStatusServico4/NFeStatusServico4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/CadConsultaCadastro4/CadConsultaCadastro4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NFeAutorizacao4/NFeAutorizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "BA",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.ba.gov.br/webservices/NFeRetAutorizacao4/NFeRetAutorizacao4.asmx"
        });

        // GO's 4.00 rows cover seven services. GO NfeRecepcao and NfeRetRecepcao have no 4.00 row,
        // so requests for them fall back to the GO 2.00 rows.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/NFeInutilizacao4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/NFeConsultaProtocolo4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/NFeStatusServico4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/CadConsultaCadastro4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/NFeRecepcaoEvento4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/NFeAutorizacao4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "GO",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.go.gov.br/nfe/services/NFeRetAutorizacao4?wsdl"
        });

        // MG's 4.00 set has five services. Requests at 4.00 for NfeConsultaCadastro and
        // RecepcaoEvento fall through to the MG 2.00 rows.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NFeInutilizacao4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NFeConsulta4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NFeStatusServico4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NFeAutorizacao4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MG",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.mg.gov.br/nfe2/services/NFeRetAutorizacao4"
        });

        // MS has a full 4.00 set of seven services. Each of them answers a 4.00 request on the
        // first lookup, and the MS rows at 3.10 and below are used only for lower requested
        // versions.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/NFeInutilizacao4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/NFeConsultaProtocolo4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/NFeStatusServico4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/CadConsultaCadastro4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/NFeRecepcaoEvento4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/NFeAutorizacao4"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MS",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.ms.gov.br/ws/NFeRetAutorizacao4"
        });

        // MT's seven 4.00 rows shadow the MT 3.10 rows for 4.00 requests. The 3.10 rows still
        // answer explicit 3.10 requests.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeInutilizacao4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeConsulta4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeStatusServico4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/CadConsultaCadastro4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/RecepcaoEvento4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeAutorizacao4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "MT",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefaz.mt.gov.br/nfews/v2/services/NfeRetAutorizacao4?wsdl"
        });

        // The PR 4.00 rows use a host different from both hosts in the PR 2.00 and 3.10 rows.
        // Which host a caller gets depends only on the version passed.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/NFeInutilizacao4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/NFeConsultaProtocolo4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/NFeStatusServico4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/CadConsultaCadastro4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/NFeRecepcaoEvento4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/NFeAutorizacao4?wsdl"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "PR",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefa.pr.gov.br/nfe/NFeRetAutorizacao4?wsdl"
        });

        // RS has seven 4.00 rows. For NfeDownloadNF and NfeConsultaDest, which are not in this
        // set, a 4.00 request falls to the RS national rows at 3.10.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.sefazrs.rs.gov.br/ws/nfeinutilizacao/nfeinutilizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.sefazrs.rs.gov.br/ws/NfeConsulta/NfeConsulta4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.sefazrs.rs.gov.br/ws/NfeStatusServico/NfeStatusServico4.asmx"
        });

        // RS ConsultaCadastro at 4.00 uses its own host. A 3.10 request passes over this row,
        // misses at 3.10 and returns the RS 2.00 row.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://cad.sefazrs.rs.gov.br/ws/cadconsultacadastro/cadconsultacadastro4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.sefazrs.rs.gov.br/ws/recepcaoevento/recepcaoevento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefazrs.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "RS",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.sefazrs.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao4.asmx"
        });

        // SP's 4.00 set covers the same seven services as RS. SP NfeRecepcao, NfeRetRecepcao and
        // the national services fall to lower versions.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfeinutilizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfeconsultaprotocolo4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfestatusservico4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/cadconsultacadastro4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nferecepcaoevento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nfeautorizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SP",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.fazenda.sp.gov.br/ws/nferetautorizacao4.asmx"
        });

        // SVAN's 4.00 set has six services and no ConsultaCadastro. For MA, a ConsultaCadastro
        // request at 4.00 misses under SVAN and MA at 4.00 and again at 3.10. At 2.00 the SVAN
        // query misses, and the second query returns the MA row stored at that version.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NFeInutilizacao4/NFeInutilizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NFeConsultaProtocolo4/NFeConsultaProtocolo4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NFeStatusServico4/NFeStatusServico4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NFeAutorizacao4/NFeAutorizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVAN",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://www.sefazvirtual.fazenda.gov.br/NFeRetAutorizacao4/NFeRetAutorizacao4.asmx"
        });

        // SVRS 4.00 rows answer 4.00 requests for the fourteen redirected states. Example:
        // RetornaUrl("1", "es", "NfeStatusServico", "4.00") normalizes the code to "ES", redirects
        // it to "SVRS" and matches the SVRS 4.00 status row on the first query.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeInutilizacao",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/nfeinutilizacao/nfeinutilizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeConsulta/NfeConsulta4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeStatusServico/NfeStatusServico4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NfeConsultaCadastro",
          Versao = "4.00",
          Url = "https://cad.svrs.rs.gov.br/ws/cadconsultacadastro/cadconsultacadastro4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/recepcaoevento/recepcaoevento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVRS",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao4.asmx"
        });

        // SVCAN's 4.00 set has five services and no NfeInutilizacao, and SVCAN has no
        // NfeInutilizacao row at any version. An explicit SVCAN request for it returns an empty
        // string.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://www.svc.fazenda.gov.br/NFeConsultaProtocolo4/NFeConsultaProtocolo4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://www.svc.fazenda.gov.br/NFeStatusServico4/NFeStatusServico4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://www.svc.fazenda.gov.br/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://www.svc.fazenda.gov.br/NFeAutorizacao4/NFeAutorizacao4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCAN",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://www.svc.fazenda.gov.br/NFeRetAutorizacao4/NFeRetAutorizacao4.asmx"
        });

        // SVCRS 4.00 rows reuse the SVRS 4.00 address strings. As with SVCAN, SVCRS has no
        // NfeInutilizacao row at any version.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeConsultaProtocolo",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeConsulta/NfeConsulta4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NfeStatusServico",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeStatusServico/NfeStatusServico4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "RecepcaoEvento",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/recepcaoevento/recepcaoevento4.asmx"
        });

        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NFeAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeAutorizacao/NFeAutorizacao4.asmx"
        });

        // This is the last row added. After it, the list holds every built-in row, and RetornaUrl
        // uses it as is until outside code replaces or empties it.
        Servidores.Add(new Wsdl()
        {
          Ambiente = 1,
          Uf = "SVCRS",
          Servico = "NFeRetAutorizacao",
          Versao = "4.00",
          Url = "https://nfe.svrs.rs.gov.br/ws/NfeRetAutorizacao/NFeRetAutorizacao4.asmx"
        });
      }
    }
    /// <summary> 
    /// Retorna a url do webservice desejado 
    /// </summary>  
    public string RetornaUrl(string Ambiente, string Uf, string Servico, string Versao)
    {
      // Guards against outside code having set the public field to null. Without this guard, the
      // Count check below would throw.
      if (Servidores == null) Servidores = new List<Wsdl>();

      // An empty list, whether created just above or emptied by outside code, triggers a rebuild
      // of the built-in rows. A list with any rows at all is searched unchanged.
      if (Servidores.Count == 0)
        ListaServidores();

      // Uf must not be null. ToUpper runs here, before the try block, so a null code throws
      // NullReferenceException to the caller instead of producing an empty string. ToUpper uses
      // the current culture.
      Uf = Uf.ToUpper();
      // Only hyphens are removed: "sv-rs" becomes "SVRS". Surrounding spaces are kept, so " SP"
      // matches no row and the method returns an empty string after walking the versions.
      Uf = Uf.Replace("-", string.Empty);
      // Captured after normalization and before the redirect. The second query and the recursive
      // calls both use the caller's own code, already upper-cased and without hyphens.
      var UfOriginal = Uf;

      // States without their own servers are redirected to the virtual authority that serves them.
      // The recursive calls below receive the original code and redirect it again. Codes not
      // listed keep their own value, so a state whose rows are missing returns an empty string
      // rather than being redirected.
      switch (Uf)
      {
        // MA and PA go to SVAN. Rows stored under "MA" or "PA" themselves are read only when
        // SVAN has no match.
        case "MA":
        case "PA":
          // Example: "ma" becomes "MA" and then "SVAN". The first query searches SVAN rows, and
          // the second query searches MA rows.
          Uf = "SVAN";
          break;
        // These fourteen codes go to SVRS. Rows stored under a state's own code are read only
        // when SVRS has no match.
        case "AC":
        // States in this group are redirected regardless of service or environment. The redirect
        // is applied again on every recursive call, because each call starts over from UfOriginal.
        case "AL":
        case "AP":
        case "DF":
        case "ES":
        case "PB":
        case "PI":
        case "RJ":
        case "RN":
        case "RO":
        case "RR":
        case "SC":
        case "SE":
        case "TO":
          // Example: "es" becomes "ES" and then "SVRS". A state dropped from this list would be
          // searched under its own code only. That finds the per-state national rows but none of
          // the SVRS service rows.
          Uf = "SVRS";
          break;
      }

      // Ambiente arrives as text and is converted with Fn.CInt for comparison with the integer
      // field. The table holds only 1 and 2, so any other result matches no row, every version
      // step misses, and the method returns an empty string.
      var iAmb = NFeDllv2.Apoio.Fn.CInt(Ambiente);
      // Url stays empty unless a row is found. After the try, an empty Url is the signal that
      // sends the request down the version chain.
      var Url = string.Empty;

      // The try covers both queries. A missed lookup surfaces as an exception from First in the
      // second query, and a null Servico throws inside the query predicates. Both cases are turned
      // into an empty Url.
      try
      {
        // The first query filters on environment, the redirected code, the service ignoring case,
        // and the version compared exactly as text, so "4.0" does not match "4.00". FirstOrDefault
        // returns the first matching row in insertion order, or null when none matches. ToUpper on
        // the row side keeps the comparison case-insensitive for rows added by outside code in
        // lower case.
        var web = Servidores.Where(c => c.Ambiente.Equals(iAmb) && c.Uf.ToUpper().Equals(Uf.ToUpper()) && c.Servico.ToUpper().Equals(Servico.ToUpper()) && c.Versao.Equals(Versao)).FirstOrDefault();
        // The second query runs only when the first finds nothing, using the same test with the
        // caller's own code. First throws InvalidOperationException when nothing matches, which is
        // the normal path for a miss. For a code that was not redirected, the two queries are
        // identical, so a miss there always throws.
        if (web == null)
          web = Servidores.Where(c => c.Ambiente.Equals(iAmb) && c.Uf.ToUpper().Equals(UfOriginal.ToUpper()) && c.Servico.ToUpper().Equals(Servico.ToUpper()) && c.Versao.Equals(Versao)).First();
        // The address is taken verbatim from the row, including any "?wsdl" suffix.
        if (web != null)
          Url = web.Url;
      }
      catch (Exception)
      {
        // Any exception from the queries, including the expected InvalidOperationException on a
        // miss, is replaced by an empty Url. The code below reads that as not found.
        Url = string.Empty;
      }


      // A non-empty Url is returned at once. Otherwise the version steps down 4.00, 3.10, 2.00,
      // 1.00, one step per recursive call, so the recursion is at most four calls deep. Version
      // 1.00, or any version outside these four, ends with an empty string after its own lookup.
      // Versao must not be null: the Equals calls here would throw NullReferenceException outside
      // the try.
      if (Url.Length > 0)
        return Url;
      else if (Versao.Equals("4.00"))
      {
        // Only the version changes on recursion. The original state code is passed along, and
        // Ambiente is passed as the original text, so it is parsed again at each step.
        return RetornaUrl(Ambiente, UfOriginal, Servico, "3.10");
      }
      else if (Versao.Equals("3.10"))
      {
        // Reached after a 3.10 miss, including a 4.00 request that already missed at 4.00.
        // Example: MG NfeConsultaCadastro at 3.10 misses, and the 2.00 call returns the MG 2.00
        // row.
        return RetornaUrl(Ambiente, UfOriginal, Servico, "2.00");
      }
      else if (Versao.Equals("2.00"))
      {
        // The 1.00 call is the last step of the chain. If it also misses, it returns an empty
        // string, because no branch handles "1.00".
        return RetornaUrl(Ambiente, UfOriginal, Servico, "1.00");
      }
      else
        return string.Empty;

    }


    /// <summary>
    /// One table row. Ambiente, Uf, Servico and Versao together form the lookup key, and Url is the
    /// value returned. RetornaUrl calls ToUpper on Uf and Servico and Equals on Versao for each row
    /// whose environment matches. A null in one of those fields can therefore make the query throw,
    /// which RetornaUrl's catch turns into a missed lookup.
    /// </summary>
    public class Wsdl
    {
      /// <summary>
      /// Ambiente 1-Producao,2-Homologacao
      /// </summary>
      public int Ambiente { get; set; }
      /// <summary>
      /// Unidade Federativa
      /// </summary>
      public string Uf { get; set; }
      /// <summary>
      /// Tipo do Serviço
      /// </summary>
      public string Servico { get; set; }
      /// <summary>
      /// Versão do Layout 
      /// </summary>
      public string Versao { get; set; }
      /// <summary>
      /// Url do Webservice
      /// </summary>
      public string Url { get; set; }
    }

  }
}

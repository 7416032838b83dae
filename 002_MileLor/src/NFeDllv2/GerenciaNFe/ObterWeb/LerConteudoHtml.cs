/*
 * Reads an NF-e page already loaded in a WinForms WebBrowser and fills one NFE_Capa (Dados) with
 * header, emitter, recipient, transport, duplicate, product and total values. ReadHtmlContent
 * starts a fresh Dados, walks every fieldset in the page and picks a section reader by the
 * fieldset's trimmed legend text. Each reader turns label/value table cells into Value pairs and
 * pulls fields out by label with GetValorLista. The converters (CInt, CDec, SetDateTime,
 * ExtrairNumeros) catch their own errors and fall back to 0, empty or null, so a malformed field
 * yields a default instead of stopping the read. All readers write into the shared Dados, so the
 * order of fieldsets in the page decides which value survives where two readers set the same
 * field.
 */
using NFeDllv2.GerenciaNFe.Interface;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace NFeDllv2.GerenciaNFe.ObterWeb
{
    /// <summary>
    /// Construct it with the browser, call ReadHtmlContent once the page has loaded, then read the
    /// result from Dados.
    /// </summary>
    class LerConteudoHtml
    {
        /// <summary>
        /// Replaced by the constructor and again by every ReadHtmlContent call, so a reference
        /// taken before a read does not see that read's values.
        /// </summary>
        public NFE_Capa Dados = new NFE_Capa();
        /// <summary>
        /// Pairs two-letter state abbreviations (Nome) with numeric code strings (Valor); filled by
        /// CriaListaUFs and searched by the emitter state lookups.
        /// </summary>
        public List<Value> UFs = new List<Value>();

        /// <summary>
        /// Builds an empty Dados with its emitter, recipient and transporter objects, keeps the
        /// browser for ReadHtmlContent and fills the state table.
        /// </summary>
        public LerConteudoHtml(WebBrowser wBrowser)
        {
            Dados = new NFE_Capa();
            Dados.Destinatario = new DadosDestinatario();
            Dados.Emitente = new DadosEmitente();
            Dados.Transportador = new DadosTransportador();
            Dados.UtilizarCodigoReferencia = true;
            webBrowser1 = wBrowser;
            CriaListaUFs();
        }

        /// <summary>
        /// Keeps only the characters that isNumeric accepts, in their original order; for example
        /// "R$ 1.234,56" gives "123456". A null input throws inside the try and returns an empty
        /// string.
        /// </summary>
        protected string ExtrairNumeros(string texto)
        {
            var retorno = new System.Text.StringBuilder();
            try
            {
                // Each character is tested on its own as a one-character string, so isNumeric sees
                // only "0" to "9" as digits.
                for (var i = 0; i <= (texto.Length - 1); i++)
                {
                    var v = texto.Substring(i, 1);
                    if (isNumeric(v))
                        retorno.Append(v);
                }
            }
            catch (Exception)
            { }
            return retorno.ToString();
        }

        /// <summary>
        /// Wraps string.Split with a string delimiter and StringSplitOptions.None, so empty pieces
        /// are kept; "a--b" split on "-" gives three pieces, the middle one empty.
        /// </summary>
        protected string[] Split(string Texto, string Delimitador)
        {
            var r1 = Texto;
            var r2 = new[] { Delimitador };
            var retorno = r1.Split(r2, StringSplitOptions.None);
            return retorno;
        }

        /// <summary>
        /// Turns loosely formatted text into an int by removing spaces and every character of
        /// simbolos, then parsing what is left. Example: "R$ 1.234" becomes "R$1.234" and then
        /// "1234", giving 1234. Because "," and "." are both removed, "1,5" becomes 15. Null, empty
        /// or still non-numeric text returns 0.
        /// </summary>
        protected int CInt(object row)
        {
            try
            {
                // The list includes "R", so letters other than R are not removed and make the
                // parse fail, which returns 0.
                var simbolos = ".,_-=;:$!@#$%¨&*()+-{}[]|<>R";
                if (row == null) row = string.Empty;
                var texto = row.ToString().ToUpper().Replace(" ", string.Empty).Trim();
                try
                {
                    for (var i = 0; i < simbolos.Length; i++)
                        texto = texto.Replace(simbolos.Substring(i, 1), string.Empty);
                }
                catch (Exception)
                { }
                // An empty string throws here and the outer catch returns 0; a value beyond the
                // int range is handled the same way.
                var retorno = Convert.ToInt32(texto);
                return retorno;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Tests whether DateTime.Parse accepts the text under the current culture; null or any
        /// parse failure gives false.
        /// </summary>
        protected bool isDate(Object Str)
        {
            try
            {
                if (Str == null)
                {
                    return false;
                }
                var VrSTRING = Convert.ToString(Str);
                var d = DateTime.Parse(VrSTRING);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a date parsed with the pt-BR culture (day first) or null when the input is null,
        /// unparseable or throws.
        /// </summary>
        protected DateTime? SetDateTime(object data)
        {
            DateTime? Retorno;
            Retorno = null;
            if (data == null)
                Retorno = null;
            try
            {
                if (data is string)
                {
                    // ISO-style text is rewritten to day/month/year: a value of the form
                    // yyyy-MM-ddThh:mm:ss has its time part dropped after "T", "-" becomes "/",
                    // and the pieces are reordered into dd/MM/yyyy. Substring(8, 2) assumes the
                    // date part has at least ten characters; a shorter one throws and the catch
                    // returns null.
                    if (((string)data).Contains("T"))
                    {
                        var split = Split((string)data, "T");
                        data = split[0].Replace("-", "/");
                        data = ((string)data).Substring(8, 2) + "/" + ((string)data).Substring(5, 2) + "/" + ((string)data).Substring(0, 4);
                    }
                }
                // isDate checks with the current culture, while the conversion below uses pt-BR,
                // so text accepted by the first can still fail or read differently in the second.
                if (isDate(data))
                {
                    var cult = new CultureInfo("pt-BR");
                    Retorno = Convert.ToDateTime(data, cult);
                }
                else
                {
                    Retorno = null;
                }
            }
            catch (Exception)
            {
                Retorno = null;
            }
            return Retorno;
        }

        /// <summary>
        /// Converts with Convert.ToDecimal, which parses strings in the current culture; any
        /// failure, including empty text, returns 0.
        /// </summary>
        protected decimal CDec(object row)
        {
            try
            {
                return Convert.ToDecimal(row);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Rounds to Casas decimal places without truncation.
        /// </summary>
        protected decimal CDec(object row, int Casas)
        {
            return CDec(row, Casas, false);
        }

        /// <summary>
        /// Casas = -1 skips rounding, truncate cuts extra digits, and the default path rounds
        /// through the "N" format string. Errors fall back to 0 for null, DBNull or empty input.
        /// </summary>
        protected decimal CDec(object row, int Casas, bool truncate)
        {
            var txt = "N" + Casas;
            try
            {
                // With -1 the value goes straight through IConvertible.ToDecimal; a
                // non-IConvertible input gives 0.
                if (Casas == -1)
                {
                    if (row is IConvertible)
                    {
                        return ((IConvertible)row).ToDecimal(null);
                    }
                    return 0;
                }
                // Truncation goes through double: for 2.3456 and Casas 2, d is 100, 234.56 is
                // truncated to 234 and divided back to 2.34. Because doubles are used, binary
                // rounding can move the last digit; a failure retries without truncation.
                if (truncate)
                {
                    try
                    {
                        double valor = 0;
                        if (row is IConvertible)
                        {
                            valor = ((IConvertible)row).ToDouble(null);
                        }
                        else
                        {
                            valor = 0;
                        }
                        double d = Math.Pow(10, Casas);
                        d = Math.Truncate(valor * d) / d;
                        return (decimal)d;
                    }
                    catch (Exception)
                    {
                        return CDec(row, Casas, false);
                    }
                }
                // Formats with "N" plus Casas in the current culture and parses the text back, so
                // the value is rounded to Casas places; "N2" also inserts group separators, which
                // the parse accepts.
                return Convert.ToDecimal(Convert.ToDecimal(row).ToString(txt));
            }
            catch (Exception)
            {
                // A null row makes row.ToString() throw, and that throw also lands in the inner
                // catch and returns 0.
                try
                {
                    if (System.DBNull.Value.Equals(row))
                    {
                        row = null;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(row.ToString()))
                        {
                            row = null;
                        }
                    }
                    if (row == null)
                    {
                        return 0;
                    }

                    if (Casas == -1)
                        return Convert.ToDecimal(row);
                    else
                        return Convert.ToDecimal(Convert.ToDecimal(row).ToString(txt));
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Same fallback pattern as CDec but returns a double; DBNull, null and empty text give 0,
        /// and a second failed parse of the text also gives 0.
        /// </summary>
        protected double SetValue(object row)
        {
            try
            {
                return Convert.ToDouble(row);
            }
            catch (Exception)
            {
                try
                {
                    if (System.DBNull.Value.Equals(row))
                    {
                        row = null;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(row.ToString()))
                        {
                            row = null;
                        }
                    }
                    if (row == null)
                    {
                        return 0;
                    }
                    return Convert.ToDouble(row.ToString());
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Uses int.Parse, so decimal points, thousands separators or values beyond the int range
        /// count as non-numeric; null gives false.
        /// </summary>
        protected bool isNumeric(Object Str)
        {
            try
            {
                if (Str == null)
                {
                    return false;
                }
                var VrSTRING = Convert.ToString(Str);
                var sab = int.Parse(VrSTRING);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the header fields of the NF-e section; labels are matched by GetValorLista, so
        /// missing ones become empty text and then 0 or null.
        /// </summary>
        protected void GetDadosNFe(HtmlElement el)
        {
            var v = CriaListaValores(el);
            Dados.nrModeloNF = CInt(GetValorLista(v, "Modelo"));
            // Any model value other than 65, including a missing one, is stored as 55.
            Dados.nrModeloNF = Dados.nrModeloNF == 65 ? 65 : 55;
            Dados.NroNfe = CInt(GetValorLista(v, "Número"));
            Dados.Serie = GetValorLista(v, "Série");
            var dataEmissao = GetValorLista(v, "Data de Emissão");
            var dataSaida = GetValorLista(v, "Data/Hora de Saída ou da Entrada");
            Dados.ValorTotal = CDec(GetValorLista(v, "Valor Total da Nota Fiscal"));
            Dados.dtSaida = SetDateTime(dataSaida);
            Dados.dtEmissao = SetDateTime(dataEmissao);
        }

        /// <summary>
        /// Stores the same protocol text in both NroProtocolo and ProtocoloNFE.
        /// </summary>
        protected void GetSituacaoAtual(HtmlElement el)
        {
            var v = CriaListaValores(el);
            Dados.NroProtocolo = GetValorLista(v, "Protocolo");
            Dados.ProtocoloNFE = Dados.NroProtocolo;
        }

        /// <summary>
        /// Only the digits of the freight modality text are kept, so text such as "1 - X" becomes
        /// 1, and text with no digits becomes 0.
        /// </summary>
        protected void GetDadosTransporte(HtmlElement el)
        {
            var t = CriaListaValores(el);
            Dados.nrModalidadeFrete = CInt(ExtrairNumeros(GetValorLista(t, "Modalidade do Frete")));
        }

        /// <summary>
        /// Fields are reset before reading so that an empty section leaves defaults rather than
        /// values from an earlier Volumes fieldset.
        /// </summary>
        protected void GetDadosVolumes(HtmlElement el)
        {
            Dados.Transp_nrQuantidadeVolume = 0;
            Dados.Transp_stEspecie = string.Empty;
            Dados.Transp_stMarca = string.Empty;
            Dados.Transp_nrPesoLiquido = 0;
            Dados.Transp_nrPesoBruto = 0;
            Dados.Transp_stNumeracaoVolume = string.Empty;
            var l = CriaListaValores(el);
            if (l.Count == 0)
                return;
            Dados.Transp_nrQuantidadeVolume = CDec(GetValorLista(l, "Quantidade"));
            Dados.Transp_stEspecie = GetValorLista(l, "Espécie");
            Dados.Transp_stMarca = GetValorLista(l, "Marca dos Volumes");
            Dados.Transp_nrPesoLiquido = CDec(GetValorLista(l, "Peso Líquido"));
            Dados.Transp_nrPesoBruto = CDec(GetValorLista(l, "Peso Bruto"));
            Dados.Transp_stNumeracaoVolume = GetValorLista(l, "Numeração");
        }

        /// <summary>
        /// Same reset-then-read pattern as the volumes reader: an empty section leaves an empty
        /// plate and UF.
        /// </summary>
        protected void GetDadosVeículo(HtmlElement el)
        {
            Dados.Transp_stPlacaVeiculo = string.Empty;
            Dados.Transp_stUf = string.Empty;
            var l = CriaListaValores(el);
            if (l.Count == 0)
                return;
            Dados.Transp_stPlacaVeiculo = GetValorLista(l, "Placa");
            Dados.Transp_stUf = GetValorLista(l, "UF");
        }

        /// <summary>
        /// Resets every transporter field first; when the section has no cells those blanks stay.
        /// The CNPJ label is tried first and the CPF label is used only when it is missing, and the
        /// state registration is always left empty.
        /// </summary>
        protected void GetTransportador(HtmlElement el)
        {
            Dados.Transportador.Codigo = 0;
            Dados.Transportador.stCnpj = string.Empty;
            Dados.Transportador.stEstado = string.Empty;
            Dados.Transportador.stEndereco = string.Empty;
            Dados.Transportador.stRazaoSocial = string.Empty;
            Dados.Transportador.stCidade = string.Empty;
            Dados.Transportador.stIe = string.Empty;
            var v = CriaListaValores(el);
            if (v.Count == 0)
                return;
            Dados.Transportador.Codigo = 0;
            Dados.Transportador.stCnpj = GetValorLista(v, "CNPJ");
            if (Dados.Transportador.stCnpj.Length == 0)
                Dados.Transportador.stCnpj = GetValorLista(v, "CPF");
            Dados.Transportador.stEstado = GetValorLista(v, "UF");
            Dados.Transportador.stEndereco = GetValorLista(v, "Endereço Completo");
            Dados.Transportador.stRazaoSocial = GetValorLista(v, "Razão Social / Nome");
            Dados.Transportador.stCidade = GetValorLista(v, "Município");
            Dados.Transportador.stIe = string.Empty;
        }

        /// <summary>
        /// Spaces are removed from the access key; "1234 5678" becomes "12345678". The number is
        /// also written to NroNfe, which GetDadosNFe sets too, so whichever fieldset comes later in
        /// the page wins.
        /// </summary>
        protected void GetDadosGerais(HtmlElement el)
        {
            var v = CriaListaValores(el);
            Dados.stChave = GetValorLista(v, "Chave de Acesso");
            if (Dados.stChave.Length > 0)
                Dados.stChave = Dados.stChave.Replace(" ", string.Empty).Trim();
            Dados.Emitente.nrNFe = GetValorLista(v, "Número");
            Dados.NroNfe = CInt(Dados.Emitente.nrNFe);
        }

        protected void GetTab_Informações_Adicionais(HtmlElement el)
        { }

        /// <summary>
        /// Stores the "Descrição" value of the complementary information section in infAdFisco.
        /// </summary>
        protected void GetInformacoesComplementares(HtmlElement el)
        {
            var v = CriaListaValores(el);
            Dados.infAdFisco = GetValorLista(v, "Descrição");
        }

        protected void GetTab_Informações_de_Compra(HtmlElement el)
        { }

        protected void GetTab_Totais(HtmlElement el)
        { }

        /// <summary>
        /// Keeps only the digits of the destination text and casts them to the enum; missing text
        /// or 0 is replaced by 1 before the cast.
        /// </summary>
        protected void GetDestinatario(HtmlElement el)
        {
            var v = CriaListaValores(el);
            var s = ExtrairNumeros(GetValorLista(v, "Destino da operação"));
            s = CInt(s) == 0 ? "1" : s;
            Dados.DestinoOperacao = (NFE_Capa.TiposDestinoOperacao)CInt(s);
        }

        /// <summary>
        /// Reads the recipient section and splits number, municipality code and country code out of
        /// the address, city and country text.
        /// </summary>
        protected void GetDadosDestinatario(HtmlElement el)
        {
            var l = CriaListaValores(el);
            Dados.Destinatario.Codigo = 0;
            Dados.Destinatario.nrEndereco = string.Empty;
            Dados.Destinatario.stComplemento = string.Empty;
            // Resets the exemption reason to 0; GetListaProdutos fills it only while it is 0, so a
            // recipient section that comes after the products section clears what the products
            // set.
            Dados.Destinatario.flDesoneracao = false;
            Dados.Destinatario.idMotivoDesoneracao = 0;
            Dados.Destinatario.stRazaoSocial = GetValorLista(l, "Nome / Razão Social");
            Dados.Destinatario.stCnpj = GetValorLista(l, "CNPJ");
            if (Dados.Destinatario.stCnpj.Length == 0)
                Dados.Destinatario.stCnpj = GetValorLista(l, "CPF");
            Dados.Destinatario.stEndereco = GetValorLista(l, "Endereço");
            Dados.Destinatario.stBairro = GetValorLista(l, "Bairro / Distrito");
            Dados.Destinatario.stCep = GetValorLista(l, "CEP");
            Dados.Destinatario.stCidade = GetValorLista(l, "Município");
            Dados.Destinatario.stTelefone = GetValorLista(l, "Telefone");
            Dados.Destinatario.stEstado = GetValorLista(l, "UF");
            Dados.Destinatario.stPais = GetValorLista(l, "País");
            Dados.Destinatario.stIe = GetValorLista(l, "Inscrição Estadual");
            Dados.Destinatario.stEmail = GetValorLista(l, "E-mail");
            try
            {
                // This lookup matches the emitter's state, not the recipient's, so it fills
                // Emitente.nrUF only if the emitter section was read first. With no match First
                // throws and the catch leaves nrUF as it was.
                var uf = UFs.Where(c => c.Nome.ToUpper() == Dados.Emitente.stEstado.ToUpper()).First();
                if (uf == null)
                    Dados.Emitente.nrUF = string.Empty;
                else
                    Dados.Emitente.nrUF = uf.Valor;
            }
            catch (Exception)
            { }
            // Splits on commas and takes the digits of the last piece that has any. "RUA A, 123"
            // gives "123", and every "123" is then removed from the street text, leaving "RUA A, "
            // with the comma kept.
            if (Dados.Destinatario.stEndereco.Contains(","))
            {
                try
                {
                    var virgs = Split(Dados.Destinatario.stEndereco, ",");
                    var end = "";
                    for (var i = 0; i < virgs.Length; i++)
                    {
                        if (ExtrairNumeros(virgs[i]).Length > 0)
                            end = ExtrairNumeros(virgs[i]);
                    }
                    if (end.Length > 0)
                    {
                        Dados.Destinatario.nrEndereco = end;
                        Dados.Destinatario.stEndereco = Dados.Destinatario.stEndereco.Replace(Dados.Destinatario.nrEndereco, string.Empty);
                    }
                }
                catch (Exception)
                { }
            }
            // Text such as "123 - CIDADE" becomes municipality code "123" and city "CIDADE";
            // because the split is on every "-", only the second piece is kept as the name.
            if (Dados.Destinatario.stCidade.Contains("-"))
            {
                try
                {
                    var sv = Split(Dados.Destinatario.stCidade, "-");
                    Dados.Destinatario.nrMunicipio = ExtrairNumeros(sv[0]);
                    Dados.Destinatario.stCidade = sv[1].Trim();
                }
                catch (Exception)
                { }
            }
            // Same split for the country; if the first piece has no digits, Convert.ToInt32 throws
            // before stPais is changed, so the full text stays.
            if (Dados.Destinatario.stPais.Contains("-"))
            {
                try
                {
                    var sv = Split(Dados.Destinatario.stPais, "-");
                    Dados.Destinatario.nrPais = Convert.ToInt32(ExtrairNumeros(sv[0]));
                    Dados.Destinatario.stPais = sv[1].Trim();
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Each table row becomes one duplicate: column 0 is the duplicate number, column 1 the due
        /// date and column 2 the amount. Rows from every nested table are visited.
        /// </summary>
        protected void GetDuplicatas(HtmlElement el)
        {
            foreach (HtmlElement table in el.GetElementsByTagName(@"table"))
            {
                foreach (HtmlElement tr in table.GetElementsByTagName(@"tr"))
                {
                    var l = new List<Value>();
                    foreach (HtmlElement td in tr.GetElementsByTagName(@"td"))
                    {
                        var v = new Value();
                        v.ParseRow(td);
                        if (v.Sucess)
                            l.Add(v);
                    }
                    // The header row is recognised by its first label being "Número" and is
                    // skipped.
                    if (l[0].Nome != "Número")
                    {
                        var d = new NFE_Duplicatas();
                        d.Codigo = 0;
                        d.dtVencimento = SetDateTime(l[1].Valor);
                        d.stDuplicata = l[0].Valor;
                        d.TipoPagamento = NFE_Duplicatas.FormasPagamento.Dinheiro;
                        d.vrDuplicata = CDec(l[2].Valor);
                        Dados.Duplicatas.Add(d);
                    }
                }
            }
        }

        /// <summary>
        /// Finalidade digits of 0 or missing become 1. Tipo da Operação and Forma de Pagamento
        /// default to 1 only when no digit is present, so an explicit "0" stays 0.
        /// </summary>
        protected void GetDadosEmissao(HtmlElement el)
        {
            var e = CriaListaValores(el);
            var s = ExtrairNumeros(GetValorLista(e, "Finalidade"));
            Dados.TipoNota = CInt(s) == 0 ? 1 : CInt(s);
            Dados.DescNatOperacao = GetValorLista(e, "Natureza da Operação");
            var s1 = ExtrairNumeros(GetValorLista(e, "Tipo da Operação"));
            s1 = s1.Length == 0 ? "1" : s1;
            Dados.flSaida = CInt(s1);
            var s2 = ExtrairNumeros(GetValorLista(e, "Forma de Pagamento"));
            s2 = s2.Length == 0 ? "1" : s2;
            Dados.TpPagamento = (NFE_Capa.TiposPagamento)CInt(s2);
        }

        /// <summary>
        /// Reads the emitter section: regime flags, identification, address split and the state
        /// code lookup.
        /// </summary>
        protected void GetDadosEmitente(HtmlElement el)
        {
            var l = CriaListaValores(el);
            Dados.Emitente.Codigo = 0;
            Dados.Emitente.nrEndereco = string.Empty;
            Dados.Emitente.stComplemento = string.Empty;
            var reg = GetValorLista(l, "Código de Regime Tributário");
            // Only the exact text "1 - Simples Nacional" sets the flag; any other text, including
            // an empty one, clears it. The excess flag is always false.
            if (reg != "1 - Simples Nacional")
            {
                Dados.Emitente.flSimplesNacional = false;
                Dados.Emitente.flSimplesNacionalExcesso = false;
            }
            else
            {
                Dados.Emitente.flSimplesNacional = true;
                Dados.Emitente.flSimplesNacionalExcesso = false;
            }
            Dados.Emitente.stRazaoSocial = GetValorLista(l, "Nome / Razão Social");
            Dados.Emitente.stNomeFantasia = GetValorLista(l, "Nome Fantasia");
            Dados.Emitente.stCnpj = GetValorLista(l, "CNPJ");
            if (Dados.Emitente.stCnpj.Length == 0)
                Dados.Emitente.stCnpj = GetValorLista(l, "CPF");
            Dados.Emitente.stEndereco = GetValorLista(l, "Endereço");
            Dados.Emitente.stBairro = GetValorLista(l, "Bairro / Distrito");
            Dados.Emitente.stCep = GetValorLista(l, "CEP");
            Dados.Emitente.stCidade = GetValorLista(l, "Município");
            Dados.Emitente.Telefone = GetValorLista(l, "Telefone");
            Dados.Emitente.stEstado = GetValorLista(l, "UF");
            Dados.Emitente.stPais = GetValorLista(l, "País");
            Dados.Emitente.stIe = GetValorLista(l, "Inscrição Estadual");
            Dados.Emitente.stIm = GetValorLista(l, "Inscrição Municipal");
            Dados.Emitente.stCnaeFiscal = GetValorLista(l, "CNAE Fiscal");
            // Set from the ICMS generator municipality label first; when the city text contains
            // "-", the city split below overwrites it with the city's code.
            Dados.Emitente.nrMunicipio = GetValorLista(l, "Município da Ocorrência do Fato Gerador do ICMS");
            if (Dados.Emitente.stEndereco.Contains(","))
            {
                try
                {
                    var virgs = Split(Dados.Emitente.stEndereco, ",");
                    var end = "";
                    for (var i = 0; i < virgs.Length; i++)
                    {
                        if (ExtrairNumeros(virgs[i]).Length > 0)
                            end = ExtrairNumeros(virgs[i]);
                    }
                    if (end.Length > 0)
                    {
                        Dados.Emitente.nrEndereco = end;
                        Dados.Emitente.stEndereco = Dados.Emitente.stEndereco.Replace(Dados.Emitente.nrEndereco, string.Empty);
                    }
                }
                catch (Exception)
                { }
            }
            try
            {
                // Maps the emitter's UF abbreviation to its numeric code from UFs, ignoring case;
                // with no match First throws and nrUF keeps its previous value.
                var uf = UFs.Where(c => c.Nome.ToUpper() == Dados.Emitente.stEstado.ToUpper()).First();
                if (uf == null)
                    Dados.Emitente.nrUF = string.Empty;
                else
                    Dados.Emitente.nrUF = uf.Valor;
            }
            catch (Exception)
            { }
            if (Dados.Emitente.stCidade.Contains("-"))
            {
                try
                {
                    var sv = Split(Dados.Emitente.stCidade, "-");
                    Dados.Emitente.nrMunicipio = ExtrairNumeros(sv[0]);
                    Dados.Emitente.stCidade = sv[1].Trim();
                }
                catch (Exception)
                { }
            }
            if (Dados.Emitente.stPais.Contains("-"))
            {
                try
                {
                    var sv = Split(Dados.Emitente.stPais, "-");
                    Dados.Emitente.nrPais = Convert.ToInt32(ExtrairNumeros(sv[0]));
                    Dados.Emitente.stPais = sv[1].Trim();
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Builds one NFE_Produtos per item and adds it to Dados.Itens. Items come in pairs of
        /// tables: a "toggle box" summary and a "toggable box" detail.
        /// </summary>
        protected void GetListaProdutos(HtmlElement el)
        {
            var listRest = new List<HtmlElement>();
            var listComp = new List<HtmlElement>();
            foreach (HtmlElement table in el.GetElementsByTagName("table"))
            {
                var s = table.GetAttribute("className");
                // Class names are compared in lower case; the two lists are later paired by index,
                // so the a-th summary table must match the a-th detail table.
                if (s.ToLower() == "toggle box")
                    listRest.Add(table);
                if (s.ToLower() == "toggable box")
                    listComp.Add(table);
            }
            // If there are more summary tables than detail tables, listComp[a] throws and
            // ReadHtmlContent's catch ends the products section, keeping the items already added.
            for (var a = 0; a < listRest.Count; a++)
            {
                var n = new NFE_Produtos();
                foreach (HtmlElement td in listRest[a].GetElementsByTagName("td"))
                {
                    var sc = td.GetAttribute("className");
                    if (sc == "fixo-prod-serv-numero")
                    {
                        n.nrCodigoProduto = CInt(removeTag(td.InnerText));
                        n.nrCodigoReferencia = n.nrCodigoProduto;
                    }
                    if (sc == "fixo-prod-serv-descricao")
                    {
                        n.stProduto = removeTag(td.InnerText);
                        n.stItemVenda = n.stProduto;
                    }
                    if (sc == "fixo-prod-serv-qtd")
                        n.nrQuantidade = CDec(removeTag(td.InnerText));
                    if (sc == "fixo-prod-serv-uc")
                        n.stMedida = removeTag(td.InnerText);
                    if (sc == "fixo-prod-serv-vb")
                        n.vrTotal = CDec(removeTag(td.InnerText));
                }
                var valoresProduto = new List<Value>();
                var valoresComercial = new List<Value>();
                var valoresIcms = new List<Value>();
                var valoresIpi = new List<Value>();
                var valoresPis = new List<Value>();
                var valoresCofins = new List<Value>();
                var valoresInfAdic = new List<Value>();
                // GetElementsByTagName searches all descendants, so table [0] holds the product
                // data and table [1] the commercial data plus the tax fieldsets. With one table or
                // none, every value list stays empty and the fields below become empty or 0.
                if (listComp[a].GetElementsByTagName("table").Count > 1)
                {
                    valoresProduto = criaListaValores(listComp[a].GetElementsByTagName("table")[0]);
                    var tbl1 = listComp[a].GetElementsByTagName("table")[1];
                    valoresComercial = criaListaValores(tbl1);
                    foreach (HtmlElement fs in tbl1.GetElementsByTagName("fieldset"))
                    {
                        var nome = (fs.GetElementsByTagName("legend").Count == 0) ? string.Empty : fs.GetElementsByTagName("legend")[0].InnerText.Trim();
                        if (nome == "ICMS Normal e ST")
                            valoresIcms = CriaListaValores(fs);
                        if (nome == "Imposto Sobre Produtos Industrializados")
                            valoresIpi = CriaListaValores(fs);
                        if (nome == "PIS")
                            valoresPis = CriaListaValores(fs);
                        if (nome == "COFINS")
                            valoresCofins = CriaListaValores(fs);
                        if (nome == "Informações adicionais do produto")
                            valoresInfAdic = CriaListaValores(fs);
                    }
                }
                n.txtInfAdProd = GetValorLista(valoresInfAdic, "Descrição");
                n.stCstCofins = ExtrairNumeros(GetValorLista(valoresCofins, "CST"));
                n.vrBaseCalculoCofins = CDec(GetValorLista(valoresCofins, "Base de Cálculo"));
                n.vrAliquotaCofins = CDec(GetValorLista(valoresCofins, "Alíquota"));
                n.vrCofins = CDec(GetValorLista(valoresCofins, "Valor"));
                n.OrigemMercadoria = CInt(ExtrairNumeros(GetValorLista(valoresIcms, "Origem da Mercadoria")));
                // The CSOSN is found by a partial label match in GetCodSitTributacao, and only its
                // digits are kept.
                n.nrCSOSN = CInt(ExtrairNumeros(GetCodSitTributacao(valoresIcms)));
                n.stCst = ExtrairNumeros(GetValorLista(valoresIcms, "Tributação do ICMS"));
                // A nonzero CSOSN clears the CST, so only one of the two tax situation codes is
                // stored.
                if (n.nrCSOSN != 0)
                    n.stCst = string.Empty;
                n.nrpCREDSN = CDec(GetValorLista(valoresIcms, "Alíquota aplicável de cálculo do crédito"));
                n.vCredICMSSN = CDec(GetValorLista(valoresIcms, "Valor de crédito do ICMS"));
                n.vrBaseCalculoIcms = CDec(GetValorLista(valoresIcms, "Base de Cálculo do ICMS Normal"));
                n.vrAliquotaIcms = CDec(GetValorLista(valoresIcms, "Alíquota do ICMS Normal"));
                n.vrIcms = CDec(GetValorLista(valoresIcms, "Valor do ICMS Normal"));
                n.vBCSTRet = CDec(GetValorLista(valoresIcms, "Valor da BC do ICMS ST retido"));
                n.vICMSSTRet = CDec(GetValorLista(valoresIcms, "Valor do ICMS ST retido"));
                n.stOrigem = ExtrairNumeros(GetValorLista(valoresIcms, "Origem da Mercadoria"));
                n.stModeloBcIcms = ExtrairNumeros(GetValorLista(valoresIcms, "Modalidade Definição da BC do ICMS"));
                n.vrReducaoBcIcms = CDec(GetValorLista(valoresIcms, "Percentual Redução de BC do ICMS Normal"));
                // Only the first item with a nonzero exemption reason sets it, since later items
                // see a nonzero value and skip the read.
                if (Dados.Destinatario.idMotivoDesoneracao == 0)
                    Dados.Destinatario.idMotivoDesoneracao = CInt(ExtrairNumeros(GetValorLista(valoresIcms, "Motivo Desoneração ICMS")));
                n.vrBaseCalculoSt = CDec(GetValorLista(valoresIcms, "Valor da BC do ICMS ST retido"));
                n.vICMSST = CDec(GetValorLista(valoresIcms, "Valor do ICMS ST retido"));
                n.nrmodBCST = CInt(ExtrairNumeros(GetValorLista(valoresIcms, "Modalidade Definição da BC do ICMS ST")));
                n.nrpRedBCST = CDec(GetValorLista(valoresIcms, "Percentual de Redução de BC do ICMS ST"));
                n.nrpMVAST = CDec(GetValorLista(valoresIcms, "Percentual do MVA do ICMS ST"));
                n.vBCST = CDec(GetValorLista(valoresIcms, "Base de Cálculo do ICMS ST"));
                // Some pages label the ST base or rate differently, so the alternate label is
                // tried only when the first gives 0.
                if (n.vBCST == 0)
                    n.vBCST = CDec(GetValorLista(valoresIcms, "Valor da BC do ICMS ST"));
                n.vICMSST = CDec(GetValorLista(valoresIcms, "Valor do ICMS ST"));
                n.vrAliquotaSt = CDec(GetValorLista(valoresIcms, "Alíquota do ICMS ST"));
                if (n.vrAliquotaSt == 0)
                    n.vrAliquotaSt = CDec(GetValorLista(valoresIcms, "Alíquota do Imposto do ICMS ST"));
                // For CSOSN 202 the ST margin, base, rate and value are read again from a separate
                // set of labels and replace the earlier ones.
                if (n.nrCSOSN == 202)
                {
                    n.nrpMVAST = CDec(GetValorLista(valoresIcms, "Percentual Margem Valor Adicionado ICMS ST"));
                    n.vBCST = CDec(GetValorLista(valoresIcms, "Valor BC do ICMS ST"));
                    n.vrAliquotaSt = CDec(GetValorLista(valoresIcms, "Alíquota Imposto ICMS ST"));
                    n.vICMSST = CDec(GetValorLista(valoresIcms, "Valor do ICMS ST"));
                }
                n.stClasseEnqIpi = ExtrairNumeros(GetValorLista(valoresIpi, "Classe de Enquadramento"));
                n.stCodigoEnqIpi = ExtrairNumeros(GetValorLista(valoresIpi, "Código de Enquadramento"));
                n.stCstIpi = ExtrairNumeros(GetValorLista(valoresIpi, "CST"));
                n.vrIpi = CDec(GetValorLista(valoresIpi, "Valor IPI"));
                n.vrBaseCalculoIpi = CDec(GetValorLista(valoresIpi, "Base de Cálculo"));
                n.vrAliquotaIpi = CDec(GetValorLista(valoresIpi, "Alíquota"));
                n.stCstPis = ExtrairNumeros(GetValorLista(valoresPis, "CST"));
                n.vrBaseCalculoPis = CDec(GetValorLista(valoresPis, "Base de Cálculo"));
                n.vrAliquotaPis = CDec(GetValorLista(valoresPis, "Alíquota"));
                n.vrPis = CDec(GetValorLista(valoresPis, "Valor"));
                // These detail values replace the code, unit and quantity taken from the summary
                // cells, even when the detail label is missing and gives 0 or empty text.
                n.nrCodigoProduto = CInt(GetValorLista(valoresProduto, "Código do Produto"));
                n.stNcm = GetValorLista(valoresProduto, "Código NCM");
                n.nrCfop = CInt(GetValorLista(valoresProduto, "CFOP"));
                n.vrOutros = CDec(GetValorLista(valoresProduto, "Outras Despesas Acessórias"));
                n.vrDesconto = CDec(GetValorLista(valoresProduto, "Valor do Desconto"));
                n.VrFrete = CDec(GetValorLista(valoresProduto, "Valor Total do Frete"));
                n.VrSeguro = CDec(GetValorLista(valoresProduto, "Valor do Seguro"));
                n.stEAN = GetValorLista(valoresComercial, "Código EAN Comercial");
                n.stMedida = GetValorLista(valoresComercial, "Unidade Comercial");
                n.nrQuantidade = CDec(GetValorLista(valoresComercial, "Quantidade Comercial"));
                n.vrUnitario = CDec(GetValorLista(valoresComercial, "Valor unitário de comercialização"));
                n.vrTotalTributos = CDec(GetValorLista(valoresComercial, "Valor Aproximado dos Tributos"));
                // Each item keeps a reference back to the header object it is added to.
                n.Capa = Dados;
                Dados.Itens.Add(n);
            }
        }

        /// <summary>
        /// Unlike CriaListaValores, this reads every td in the given table and skips cells that
        /// contain a fieldset, so wrapping cells are not parsed as one label/value pair.
        /// </summary>
        protected List<Value> criaListaValores(HtmlElement tbl)
        {
            var seg = new List<Value>();
            foreach (HtmlElement div in tbl.GetElementsByTagName("td"))
            {
                if (div.GetElementsByTagName("fieldset").Count == 0)
                {
                    var v = new Value();
                    v.ParseRow(div);
                    if (v.Sucess)
                        seg.Add(v);
                }
            }
            return seg;
        }

        /// <summary>
        /// Removes literal span tags and trims; InnerText normally has no tags, so this mostly
        /// trims.
        /// </summary>
        protected string removeTag(string texto)
        {
            return texto.Replace(@"<span>", string.Empty).Replace(@"</span>", string.Empty).Trim();
        }

        /// <summary>
        /// Reads the invoice totals; vrTotalTributos is set twice, and the "Valor Aproximado dos
        /// Tributos" read is the one kept.
        /// </summary>
        protected void GetTotalICMS(HtmlElement el)
        {
            var v = CriaListaValores(el);
            Dados.vrBaseCalculoIcms = CDec(GetValorLista(v, "Base de Cálculo ICMS"));
            Dados.vrIcms = CDec(GetValorLista(v, "Valor do ICMS"));
            Dados.vICMSDeson = CDec(GetValorLista(v, "Valor do ICMS Desonerado"));
            Dados.vrBaseCalculoSt = CDec(GetValorLista(v, "Base de Cálculo ICMS ST"));
            Dados.vrSt = CDec(GetValorLista(v, "Valor ICMS Substituição"));
            Dados.vrTotalTributos = CDec(GetValorLista(v, "Valor Total dos Produtos"));
            Dados.vrFrete = CDec(GetValorLista(v, "Valor do Frete"));
            Dados.vrSeguro = CDec(GetValorLista(v, "Valor do Seguro"));
            Dados.vrOutros = CDec(GetValorLista(v, "Outras Despesas Acessórias"));
            Dados.vrIpi = CDec(GetValorLista(v, "Valor Total do IPI"));
            Dados.vrTotal = CDec(GetValorLista(v, "Valor Total da NFe"));
            Dados.vrDesconto = CDec(GetValorLista(v, "Valor Total dos Descontos"));
            Dados.vrIi = CDec(GetValorLista(v, "Valor Total do II"));
            Dados.vrPis = CDec(GetValorLista(v, "Valor do PIS"));
            Dados.vrCofins = CDec(GetValorLista(v, "Valor da COFINS"));
            Dados.vrTotalTributos = CDec(GetValorLista(v, "Valor Aproximado dos Tributos"));
        }

        /// <summary>
        /// ReadHtmlContent reads its Document, so a page must be loaded before that call.
        /// </summary>
        public WebBrowser webBrowser1 { get; set; }

        /// <summary>
        /// Entry point for one read; it replaces Dados, so each call starts from an empty invoice.
        /// </summary>
        public void ReadHtmlContent()
        {
            Dados = new NFE_Capa();
            Dados.Destinatario = new DadosDestinatario();
            Dados.Emitente = new DadosEmitente();
            Dados.Transportador = new DadosTransportador();
            // GetElementsByTagName returns nested fieldsets as well, so product tax fieldsets are
            // visited too; they match no case here and are ignored.
            foreach (HtmlElement fs in webBrowser1.Document.GetElementsByTagName("fieldset"))
            {
                // A fieldset without a legend gets an empty name and falls to the default branch.
                var nome = (fs.GetElementsByTagName("legend").Count == 0) ? string.Empty : fs.GetElementsByTagName("legend")[0].InnerText.Trim();
                try
                {
                    switch (nome)
                    {
                        case "Dados dos Produtos e Serviços":
                            GetListaProdutos(fs);
                            break;
                        case "Destinatário":
                            GetDestinatario(fs);
                            break;
                        case "Emissão":
                            GetDadosEmissao(fs);
                            break;
                        case "Dados da NF-e":
                            GetDadosNFe(fs);
                            break;
                        case "Dados do Destinatário":
                            GetDadosDestinatario(fs);
                            break;
                        case "Dados do Emitente":
                            GetDadosEmitente(fs);
                            break;
                        case "Dados do Transporte":
                            GetDadosTransporte(fs);
                            break;
                        case "Transportador":
                            GetTransportador(fs);
                            break;
                        case "Veículo":
                            GetDadosVeículo(fs);
                            break;
                        case "Volumes":
                            GetDadosVolumes(fs);
                            break;
                        case "Dados Gerais":
                            GetDadosGerais(fs);
                            break;
                        case "Duplicatas":
                            GetDuplicatas(fs);
                            break;
                        case "ICMS":
                            GetTotalICMS(fs);
                            break;
                        case "Informações Adicionais":
                            GetTab_Informações_Adicionais(fs);
                            break;
                        case "Informações Complementares de Interesse do Contribuinte":
                            GetInformacoesComplementares(fs);
                            break;
                        case "Informações de Compra":
                            GetTab_Informações_de_Compra(fs);
                            break;
                        case "Totais":
                            GetTab_Totais(fs);
                            break;
                        default:
                            // Matched by containment rather than equality, so any legend text
                            // containing "Situação Atual" is read as the status section.
                            if (nome.Contains("Situação Atual"))
                                GetSituacaoAtual(fs);
                            break;
                    }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                }
            }
            Dados.Codigo = 0;
            Dados.Chave = Dados.stChave;
            // Totals left at 0 by the page are filled from sums: item vrTotal for ValorTotal and
            // vrProdutos, item vrIss for the ISS base, and duplicate amounts for
            // vrTotalDuplicatas.
            if (Dados.ValorTotal == 0)
                Dados.ValorTotal = Dados.Itens.Select(c => c.vrTotal).Sum();
            Dados.stStatus = 3;
            Dados.descStatus = "";
            Dados.flFinalizado = 1;
            if (Dados.vrProdutos == 0)
                Dados.vrProdutos = Dados.Itens.Select(c => c.vrTotal).Sum();
            if (Dados.vrBaseCalculoIss == 0)
                Dados.vrBaseCalculoIss = Dados.Itens.Select(c => c.vrIss).Sum();
            if (Dados.SomaValorServico == 0)
                Dados.SomaValorServico = 0;
            if (Dados.vrServicos == 0)
                Dados.vrServicos = 0;
            if (Dados.vrTotalDuplicatas == 0)
                Dados.vrTotalDuplicatas = Dados.Duplicatas.Select(c => c.vrDuplicata).Sum();
        }

        /// <summary>
        /// Returns the value of the first entry whose lower-cased, trimmed label contains "código
        /// de situação da oper", or empty text when none does.
        /// </summary>
        public string GetCodSitTributacao(List<Value> lista)
        {
            string retorno = string.Empty;
            foreach (Value v in lista)
            {
                if (v.Nome.ToLower().Trim().Contains("código de situação da oper"))
                {
                    retorno = v.Valor;
                    break;
                }
            }
            if (retorno == null)
                retorno = string.Empty;
            return retorno;
        }

        /// <summary>
        /// Finds the first entry whose label equals the given name when both are lower-cased and
        /// stripped of all spaces, so "Datade Emissão" matches "Data de Emissão". Returns empty
        /// text when nothing matches, never null.
        /// </summary>
        public string GetValorLista(List<Value> lista, string nome)
        {
            string retorno = string.Empty;
            foreach (Value v in lista)
            {
                if (v.Nome.ToLower().Trim().Replace(" ", string.Empty) == nome.ToLower().Trim().Replace(" ", string.Empty))
                {
                    retorno = v.Valor;
                    break;
                }
            }
            if (retorno == null)
                retorno = string.Empty;
            return retorno;
        }

        /// <summary>
        /// Parses only the first table found anywhere under the element, taking every td inside it,
        /// including cells of nested tables; an element without a table gives an empty list.
        /// </summary>
        public List<Value> CriaListaValores(HtmlElement el)
        {
            List<Value> segundos = new List<Value>();
            if (el.GetElementsByTagName("table").Count > 0)
            {
                var tbl = el.GetElementsByTagName("table")[0];
                foreach (HtmlElement div in tbl.GetElementsByTagName("td"))
                {
                    var v = new Value(); v.ParseRow(div);
                    if (v.Sucess)
                        segundos.Add(v);
                }
            }
            return segundos;
        }

        /// <summary>
        /// Rebuilds the state table from scratch, so calling it again does not duplicate entries.
        /// </summary>
        public void CriaListaUFs()
        {
            UFs = new List<Value>();
            UFs.Add(new Value() { Nome = "RO", Valor = "11" });
            UFs.Add(new Value() { Nome = "AC", Valor = "12" });
            UFs.Add(new Value() { Nome = "AM", Valor = "13" });
            UFs.Add(new Value() { Nome = "RR", Valor = "14" });
            UFs.Add(new Value() { Nome = "PA", Valor = "15" });
            UFs.Add(new Value() { Nome = "AP", Valor = "16" });
            UFs.Add(new Value() { Nome = "TO", Valor = "17" });
            UFs.Add(new Value() { Nome = "MA", Valor = "21" });
            UFs.Add(new Value() { Nome = "PI", Valor = "22" });
            UFs.Add(new Value() { Nome = "CE", Valor = "23" });
            UFs.Add(new Value() { Nome = "RN", Valor = "24" });
            UFs.Add(new Value() { Nome = "PB", Valor = "25" });
            UFs.Add(new Value() { Nome = "PE", Valor = "26" });
            UFs.Add(new Value() { Nome = "AL", Valor = "27" });
            UFs.Add(new Value() { Nome = "SE", Valor = "28" });
            UFs.Add(new Value() { Nome = "BA", Valor = "29" });
            UFs.Add(new Value() { Nome = "MG", Valor = "31" });
            UFs.Add(new Value() { Nome = "ES", Valor = "32" });
            UFs.Add(new Value() { Nome = "RJ", Valor = "33" });
            UFs.Add(new Value() { Nome = "SP", Valor = "35" });
            UFs.Add(new Value() { Nome = "PR", Valor = "41" });
            UFs.Add(new Value() { Nome = "SC", Valor = "42" });
            UFs.Add(new Value() { Nome = "RS", Valor = "43" });
            UFs.Add(new Value() { Nome = "MS", Valor = "50" });
            UFs.Add(new Value() { Nome = "MT", Valor = "51" });
            UFs.Add(new Value() { Nome = "GO", Valor = "52" });
            UFs.Add(new Value() { Nome = "DF", Valor = "53" });
        }

        /// <summary>
        /// One label/value pair taken from a table cell: Nome comes from the label child and Valor
        /// from any other child.
        /// </summary>
        public class Value
        {
            public string Nome { get; set; }
            public string Valor { get; set; }
            public Boolean Sucess = false;

            public Value()
            {
                Nome = string.Empty;
                Valor = string.Empty;
                Sucess = false;
            }

            /// <summary>
            /// Fills the pair from the element's name and outer text instead of parsing children.
            /// </summary>
            public void SetValue(HtmlElement el)
            {
                Nome = el.Name;
                Valor = el.OuterText;
                Sucess = true;
            }

            /// <summary>
            /// Walks the cell's direct children: a label child sets Nome, any other child sets
            /// Valor, and when several of a kind exist the last one wins. A cell with no children
            /// leaves both empty.
            /// </summary>
            public void ParseRow(HtmlElement el)
            {
                try
                {
                    foreach (HtmlElement child in el.Children)
                    {
                        if (child.TagName.ToLower() == "label")
                            Nome = SetTexto(child.InnerText);
                        else
                            Valor = SetTexto(child.InnerText);
                    }
                }
                catch (Exception)
                {
                    Sucess = false;
                }
                Sucess = true;
            }

            /// <summary>
            /// Maps null and DBNull to empty text; anything else is passed through ToString.
            /// </summary>
            private string SetTexto(object row)
            {
                if (System.DBNull.Value.Equals(row))
                {
                    row = null;
                }
                if (row == null)
                {
                    return string.Empty;
                }
                else
                {
                    return row.ToString();
                }
            }
        }
    }
}

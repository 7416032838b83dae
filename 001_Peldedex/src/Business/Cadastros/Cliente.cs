/*
 * Defines the person and company records kept in the Empresa table, with Pessoa holding the shared
 * fields and lookups and Cliente, Fornecedor, Transportador and Prestadores each fixing their own
 * tipoEmpresa in the constructor. Loading goes through the inherited Load, after which
 * DetectaTipoPessoa derives the individual-or-company kind from the length of cpfCnpj. The search
 * methods (LocalizaPessoa, LocalizaCpfPessoa, BuscaPessoa) resolve a code with a query and then
 * call Load, reporting the outcome through Success or a return value. Validation builds one
 * message string per object: each subclass appends its own checks and then the Pessoa name check,
 * so an empty result means nothing was found wrong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Peldedex.ClassesApoio;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.Common;

namespace Peldedex.Business.Cadastros
{
    /// <summary>
    /// Abstract base for every Empresa record, so it is only built through a subclass constructor,
    /// which runs the parameterless constructor below first.
    /// </summary>
    [Serializable]
    public abstract class Pessoa : Endereco
    {
        public int EmpresaInativa = 0;
        public string Fax;

        public int codCidade;
        public int codUF;

        /// <summary>
        /// Raw value behind TpEmpresa; each subclass constructor overwrites it, and CpfCadastrado
        /// and ClienteJaCadastrado read it directly.
        /// </summary>
        public int tipoEmpresa;
        public int indIEDest = 9;
        public int TipoModTributacao = 0;
        /// <summary>
        /// Backing value for PessoaFisJur; the TipoPessoa property reads this one, so it is the
        /// field that decides the kind.
        /// </summary>
        private TipoPessoa pessoaFisJur;
        private int tipoPessoa;

        public int codPais = 1058;
        public string Observacao;
        public string ObservacaoNFe;
        public string NomeFantasia;
        public string ContatoNome;
        public DateTime DataCadastro = ClassesApoio.Fn.AbsoluteStart(DateTime.Now);
        private string descCatProfissional;
        private int _TipoCatProfissional = 0;
        public decimal IndiceCongelamento;

        private string nome = string.Empty;
        private string razaoSocial = string.Empty;

        /// <summary>
        /// Stored as an int so any nonzero value reads as blocked through BloqueadoCompra.
        /// </summary>
        public int bloqCompra = 0;

        /// <summary>
        /// SetDefaultValues is virtual, so when a subclass is built this call already runs the
        /// subclass override; the subclass constructor then runs it a second time after setting its
        /// own NomeObjeto.
        /// </summary>
        public Pessoa()
        {
            TableName = "Empresa";
            NomeObjeto = "Pessoa";
            Struct = this;
            SetDefaultValues();
        }

        /// <summary>
        /// Builds and loads in one step: defaults first so fields missing from the record keep
        /// their initial values, then Load by code, then DetectaTipoPessoa so the kind follows the
        /// loaded cpfCnpj.
        /// </summary>
        public Pessoa(int codigo)
        {
            TableName = "Empresa";
            NomeObjeto = "Pessoa";
            Struct = this;
            SetDefaultValues();
            base.Load(codigo);
            DetectaTipoPessoa();
        }

        /// <summary>
        /// ObservacaoNFe is reset to an empty string after the base defaults, so it is never null
        /// on a fresh object.
        /// </summary>
        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            ObservacaoNFe = string.Empty;
        }

        /// <summary>
        /// Classifies by the length of cpfCnpj alone: an empty value or more than 11 characters
        /// gives Jurídica (2), 1 to 11 characters gives Física (1). For example "12345678901" gives
        /// Física and a 14-character value gives Jurídica; every character counts, punctuation
        /// included.
        /// </summary>
        public void DetectaTipoPessoa()
        {
            try
            {
                if (cpfCnpj.Length == 0)
                {
                    tipoPessoa = 2;
                    pessoaFisJur = Peldedex.Business.Cadastros.TipoPessoa.Jurídica;
                    return;
                }

                if (cpfCnpj.Length > 11)
                {
                    tipoPessoa = 2;
                    pessoaFisJur = Peldedex.Business.Cadastros.TipoPessoa.Jurídica;
                }
                else
                {
                    tipoPessoa = 1;
                    pessoaFisJur = Peldedex.Business.Cadastros.TipoPessoa.Física;
                }
            }
            catch (Exception)
            {
                tipoPessoa = 2;
                pessoaFisJur = Peldedex.Business.Cadastros.TipoPessoa.Jurídica;
            }
        }

        public TipoPessoa PessoaFisJur
        {
            get
            {
                return pessoaFisJur;
            }
            set
            {
                pessoaFisJur = value;
            }
        }

        /// <summary>
        /// The getter rewrites tipoPessoa from PessoaFisJur each time, so the enum is what counts;
        /// the setter casts the int straight to the enum, so values with no enum name are kept as
        /// they are.
        /// </summary>
        public int TipoPessoa
        {
            get
            {
                tipoPessoa = (int)PessoaFisJur;
                return tipoPessoa;
            }
            set
            {
                tipoPessoa = value;
                PessoaFisJur = (TipoPessoa)value;
            }
        }

        /// <summary>
        /// Enum.GetName returns null when PessoaFisJur holds a value with no name in the enum.
        /// </summary>
        public string descTipoEmpresa
        {
            get
            {
                return Enum.GetName(typeof(TipoPessoa), PessoaFisJur);
            }
        }

        public virtual int TipoCatProfissional
        {
            get
            {
                return _TipoCatProfissional;
            }
            set
            {
                _TipoCatProfissional = value;
            }
        }

        public TipoEmpresa TpEmpresa
        {
            get
            {
                return (TipoEmpresa)tipoEmpresa;
            }
            set
            {
                tipoEmpresa = (int)value;
            }
        }

        /// <summary>
        /// Nome and RazaoSocial share one value: each setter writes both fields, so setting either
        /// one replaces the other.
        /// </summary>
        public string Nome
        {
            get
            {
                return Fn.AjustaTexto(nome);
            }
            set
            {
                nome = Fn.AjustaTexto(value);
                razaoSocial = Fn.AjustaTexto(value);
            }
        }

        public virtual string DescCatProfissional
        {
            get
            {
                // The getter returns the stored descCatProfissional given to the setter.
                return descCatProfissional;
            }
            set
            {
                descCatProfissional = value;
            }
        }

        public string RazaoSocial
        {
            get
            {
                return Fn.AjustaTexto(razaoSocial);
            }

            set
            {
                razaoSocial = Fn.AjustaTexto(value);
                nome = Fn.AjustaTexto(value);
            }
        }

        /// <summary>
        /// Substring search on the name: apostrophes are removed, the value is wrapped in % and
        /// sent as a parameter. A code of 0 from Fn.CInt counts as not found and sets Success to
        /// false; otherwise Success takes the result of Load.
        /// </summary>
        public void LocalizaPessoa(string nome)
        {
            nome = nome.Replace("'", "");

            DalHelper dal = GetDal();
            string sql = "select codigo from Empresa where (nome like @nome)";

            int codigo = Fn.CInt(dal.GetData(sql, "codigo", true, dal.CriarParametro("@nome", DbType.String, "%" + nome + "%")));
            dal.Dispose();

            if (codigo == 0)
            {
                Success = false;
            }
            else
            {
                Success = Load(codigo);
            }
        }

        /// <summary>
        /// Maps the bloqCompra int to a bool; the setter stores only 1 or 0.
        /// </summary>
        public bool BloqueadoCompra
        {
            get
            {
                return bloqCompra == 0 ? false : true;
            }
            set
            {
                bloqCompra = value == true ? 1 : 0;
            }
        }

        /// <summary>
        /// Base check shared by all subclasses, which append its result after their own messages.
        /// </summary>
        public override string ErroValidacao()
        {
            StringBuilder erros = new StringBuilder();

            if (string.IsNullOrEmpty(Nome))
            {
                erros.Append(" - Obrigatório Informar o NOME " + Fn.VbCrLf);
            }

            return erros.ToString();
        }

        /// <summary>
        /// An all-numeric input is compared with cpfCnpj for equality whatever exato is. For text,
        /// exato true gives a LIKE search with % on both sides (for "ana" the parameter is "%ana%")
        /// and exato false gives an equality match on nome.
        /// </summary>
        public void LocalizaPessoa(string nome, bool exato)
        {
            nome = nome.Replace("'", "");

            string sql = string.Empty;
            string valor = nome;
            if (Fn.IsNumber(nome))
                sql = "select codigo from Empresa where (cpfCnpj = @valor)";
            else
            {
                if (exato)
                {
                    sql = "select codigo from Empresa where (nome like @valor)";
                    valor = "%" + nome + "%";
                }
                else
                    sql = "select codigo from Empresa where (nome = @valor)";

            }

            // Sorting by Nome sets which of several matches comes first in the result that GetData
            // reads.
            sql += " order by Nome";

            DalHelper dal = GetDal();
            int codigo = Fn.CInt(dal.GetData(sql, "codigo", true, dal.CriarParametro("@valor", DbType.String, valor)));
            dal.Dispose();

            if (codigo == 0)
            {
                Success = false;
            }
            else
            {
                Success = Load(codigo);
            }
        }

        /// <summary>
        /// Picks a search by which inputs are filled: both empty returns without touching Success;
        /// name only delegates to the LIKE search; cpf only matches cpfCnpj; both match cpfCnpj and
        /// the exact name together.
        /// </summary>
        public void LocalizaCpfPessoa(string nome, string cpf)
        {
            nome = nome.Replace("'", "");

            string sql = string.Empty;
            DalHelper dal = GetDal();

            if (nome.Length == 0 && cpf.Length == 0)
            {
                return;
            }
            else if (nome.Length > 0 && cpf.Length == 0)
            {
                LocalizaPessoa(nome, true);
            }
            else if (nome.Length == 0 && cpf.Length > 0)
            {
                // A cpf that Fn.IsNumber rejects skips the query, so Success keeps its earlier
                // value.
                if (Fn.IsNumber(cpf))
                {
                    sql = "select codigo from Empresa where (cpfCnpj = '" + cpf + "')";
                    sql += " order by Nome";
                    int tmp_codigo = Fn.CInt(dal.GetData(sql, "codigo", true));
                    if (tmp_codigo == 0)
                        Success = false;
                    else
                        Success = Load(tmp_codigo);
                }
            }
            else if (nome.Length > 0 && cpf.Length > 0)
            {
                if (Fn.IsNumber(cpf))
                {
                    sql = "select codigo from Empresa where (cpfCnpj = '" + cpf + "') and (nome = @nome)";
                    sql += " order by Nome";
                    int tmp_codigo = Fn.CInt(dal.GetData(sql, "codigo", true, dal.CriarParametro("@nome", DbType.String, nome)));
                    if (tmp_codigo == 0)
                        Success = false;
                    else
                        Success = Load(tmp_codigo);
                }
            }
            else
                Success = false;

        }

        /// <summary>
        /// Returns the code of another Empresa row with the same cpfCnpj, or 0 when no duplicate
        /// check applies. Records whose type is Cliente or Fornecedor are checked only when the
        /// matching configuration flag is on; other types always go on to the query.
        /// </summary>
        public int CpfCadastrado()
        {
            if (tipoEmpresa == (int)TipoEmpresa.Cliente)
            {

                if (!Fn.User.Config.Parametros.CADASTRA_UNICO_CPF_CLIENTE)
                    return 0;
            }
            else if (tipoEmpresa == (int)TipoEmpresa.Fornecedor)
            {
                if (!Fn.User.Config.Parametros.CADASTRA_UNICO_CPF_FORNECEDOR)
                    return 0;
            }

            // Records that already have a code are being edited, so the check runs only for new
            // ones.
            if (Codigo != 0)
                return 0;

            // A value that Fn.CLong turns into 0 after Fn.RemoveLetras is treated as no document
            // and skips the query.
            if (Fn.CLong(Fn.RemoveLetras(cpfCnpj, true)) == 0)
                return 0;

            DataTable dt;
            // The query compares the stored cpfCnpj exactly as entered, not the stripped digits,
            // and returns the first row's code when several match.
            dt = GetDal().ExecuteDataTable("select Codigo, Nome from empresa where cpfCnpj = @cpfCnpj ", GetDal().CriarParametro("@cpfCnpj", DbType.String, cpfCnpj));

            if (dt.Rows.Count > 0)
                return Fn.CInt(dt.Rows[0]["Codigo"]);
            else
                return 0;
        }

        /// <summary>
        /// Returns the code of an existing row with the same nome, cpfCnpj and tipoEmpresa, or 0; a
        /// new record only. The same person saved under another tipoEmpresa is not reported here.
        /// </summary>
        public int ClienteJaCadastrado()
        {
            if (Codigo != 0)
                return 0;

            DalHelper Dal = GetDal();
            string strSql = "select Codigo from empresa where nome = @nome and cpfCnpj = @cpfCnpj and tipoEmpresa = " + tipoEmpresa;
            DataTable dtbusca = Dal.ExecuteDataTable(strSql, Dal.CriarParametro("@nome", DbType.String, nome), Dal.CriarParametro("@cpfCnpj", DbType.String, cpfCnpj));
            Dal.Dispose();

            if (dtbusca.Rows.Count > 0)
            {
                return Fn.GetInt(dtbusca.Rows[0], "Codigo");
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Exact name match that returns the result of Load instead of setting Success; an empty
        /// string returns false without a query.
        /// </summary>
        public bool BuscaPessoa(string nome)
        {
            if (nome == string.Empty)
                return false;

            DalHelper dal = GetDal();
            string sql = "select codigo from empresa where nome = @nome";

            DataTable dt = dal.ExecuteDataTable(sql, dal.CriarParametro("@nome", DbType.String, nome));
            int codigo = 0;

            if (dt.Rows.Count == 0)
            {
                codigo = 0;
            }
            else
            {
                // Only the first row is used when several records share the name.
                codigo = Fn.CInt(dt.Rows[0][0]);
            }

            dt.Dispose();
            dal.Dispose();

            if (codigo == 0)
            {
                return false;
            }
            else
            {
                return Load(codigo);
            }
        }

        /// <summary>
        /// Fn.IsCnpj decides which of the two masks is applied; an empty cpfCnpj returns an empty
        /// string.
        /// </summary>
        public string MascaraCpfCnpj()
        {
            if (cpfCnpj.Length == 0)
                return string.Empty;

            if (Fn.IsCnpj(cpfCnpj))
                return Fn.SetMask(cpfCnpj, Fn.MascaraCnpj);
            else
                return Fn.SetMask(cpfCnpj, Fn.MascaraCpf);
        }

        /// <summary>
        /// Resolves and returns codCidade, filling codUF and normalizing Cidade and UF on this
        /// object as side effects; returns 0 when Cidade is empty or no match is found.
        /// </summary>
        public int BuscaCodigoCidade()
        {
            if (string.IsNullOrEmpty(Cidade))
                Cidade = string.Empty;

            if (Cidade.Length == 0)
                return 0;

            DalHelper dal = GetDal();
            // Cidade itself is rewritten: trimmed, upper-cased, passed through Fn.RemoveAcentos,
            // then underscores become spaces, so " porto_alegre " is stored as "PORTO ALEGRE" and
            // compared in that form.
            Cidade = Fn.RemoveAcentos(Cidade.Trim().ToUpper()).Replace("_", " ");

            if (string.IsNullOrEmpty(UF))
                UF = string.Empty;

            // The UF abbreviation is looked up only when codUF is still 0, so an existing codUF is
            // kept.
            if (UF.Length != 0 && codUF == 0)
                codUF = Fn.CInt(dal.GetData("SELECT nrUF FROM cad_UFs WHERE stUF = @stUF", "nrUF", true, dal.CriarParametro("@stUF", DbType.String, UF)));

            // When codUF is set, UF is rewritten from cad_UFs, so the numeric code wins over any
            // typed abbreviation.
            if (codUF != 0)
                UF = dal.GetData("SELECT stUF FROM cad_UFs WHERE nrUF = " + codUF, "stUF", false);

            // An existing codCidade is never replaced here; the city name is looked up only when
            // no code is set yet and the UF is known.
            if (codCidade == 0 && Cidade.Length > 0 && codUF > 0)
            {
                string sql = "SELECT nrMunicipio FROM cad_Municipios WHERE nrUF = " + codUF + " AND stMunicipio = @stMunicipio";
                codCidade = Fn.CInt(dal.GetData(sql, "nrMunicipio", true, dal.CriarParametro("@stMunicipio", DbType.String, Cidade)));
            }

            dal.Dispose();

            return codCidade;
        }

        /// <summary>
        /// Returns a two-column table (Text, Value) for list binding; IsServico chooses between the
        /// service list and the goods list, and every Value is stored as a string.
        /// </summary>
        public static DataTable TabelaTipoProduto(bool IsServico)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Text");
            dt.Columns.Add("Value");

            if (IsServico)
            {
                dt.Rows.Add("SERVIÇO DIV.INDUSTRIAL. - ESCRITURÁVEL", "17");
                dt.Rows.Add("SERVIÇO ENERGIA ELÉTRICA P/ O COMÉRCIO", "30");
                dt.Rows.Add("SERVIÇO ENERGIA ELÉTRICA P/ A INDÚSTRIA", "31");
                dt.Rows.Add("SERVIÇO DE COMUNICAÇÃO P/ O COMÉRCIO", "40");
                dt.Rows.Add("SERVIÇO DE COMUNICAÇÃO P/ A INDÚSTRIA", "41");
                dt.Rows.Add("SERVIÇO DE TRANSPORTE P/ O COMÉRCIO", "50");
                dt.Rows.Add("SERVIÇO DE TRANSPORTE P/ A INDÚSTRIA", "51");
                dt.Rows.Add("SERVIÇO DE TRANSP. C/SUBSTIT.TRIBUTÁRIA", "75");
                dt.Rows.Add("SERVIÇOS DIVERSOS", "89");
            }
            else
            {
                dt.Rows.Add("PRODUÇÃO DO ESTABELECIMENTO", "10");
                dt.Rows.Add("MERCADORIA ADQUIRIDA DE TERC. P/REVENDA", "11");
                dt.Rows.Add("MATERIAL P/USO NA INDUSTRIALIZAÇÃO", "12");
                dt.Rows.Add("MATERIAL P/USO OU CONSUMO", "13");
                dt.Rows.Add("MATERIAL P/USO NA PRESTAÇÃO DE SERVIÇO", "14");
                dt.Rows.Add("MATERIAIS DIVERSOS - NÃO ESCRITURÁVEL", "15");
                dt.Rows.Add("MATERIAL/SERVIÇO DIVERSO - ESCRITURÁVEL", "16");
                dt.Rows.Add("MERC. C/SUBST. TRIBUTÁRIA JÁ RETIDA", "18");
                dt.Rows.Add("ATIVO / IMOBILIZADO C/SUBST. TRIBUTÁRIA", "19");
                dt.Rows.Add("ATIVO FIXO / IMOBILIZADO", "20");
                dt.Rows.Add("RESÍDUOS OU SUCATAS", "21");
                dt.Rows.Add("FRETE FORA DO ESTADO P/ O COMÉRCIO", "52");
                dt.Rows.Add("FRETE FORA DO ESTADO P/ A INDÚSTRIA", "53");
                dt.Rows.Add("RESERVADO P/CONSIG. (NAO UTILIZAR)", "60");
                dt.Rows.Add("MERCADORIA TERC. EM CONSIG. MERCANTIL", "61");
                dt.Rows.Add("MERCADORIA TERC. EM CONSIG. INDUSTRIAL", "62");
                dt.Rows.Add("RESERVADO P/CONSIG. (NAO UTILIZAR)", "63");
                dt.Rows.Add("MERCADORIA TERC. P/CONSERTO OU REPARO", "64");
                dt.Rows.Add("MERCADORIA TERC. P/FINS DE EXPORTAÇÃO", "65");
                dt.Rows.Add("MERCADORIA TERC. EM NOSSO PODER", "66");
                dt.Rows.Add("RETORNO SIMBÓLICO", "67");
                dt.Rows.Add("MERCADORIA TERC. EM DEMONSTRAÇÃO", "68");
                dt.Rows.Add("MERCADORIA TERC. EM COMODATO", "69");
                dt.Rows.Add("PRODUTO ESTABELECIMENTO C/S.TRIBUTÁRIA", "70");
                dt.Rows.Add("MERC. ADQ. TERC.P/REVENDA C/S.TRIBUTÁRIA", "71");
                dt.Rows.Add("MATERIA-PRIMA C/S.TRIBUTÁRIA", "72");
                dt.Rows.Add("MATERIAL USO OU CONSUMO C/S.TRIBUTÁRIA", "73");
                dt.Rows.Add("MERCADORIA C/S.TRIBUTÁRIA JÁ RETIDA", "78");
                dt.Rows.Add("ATIVO FIXO / IMOBILIZADO C/S.TRIBUTÁRIA", "79");
                dt.Rows.Add("COMBUST./LUBRIF.PROD.ESTABELECIMENTO", "80");
                dt.Rows.Add("COMBUST./LUBRIF. ADQ. TERC. P/REVENDA", "81");
                dt.Rows.Add("COMBUST./LUBRIF.P/USO INDUSTRIALIZAÇÃO", "82");
                dt.Rows.Add("COMBUST./LUBRIF.P/USO OU CONSUMO", "83");
                dt.Rows.Add("BEM SOB REGIME ESPECIAL ADUANEIRO", "85");
                dt.Rows.Add("MATERIAL P/INDUSTR.S/REGIME DRAWBACK", "87");
                dt.Rows.Add("PRODUTO PROD. ESTAB. S/REGIME DRAWBACK", "88");
                dt.Rows.Add("VASILHAME E SACARIA", "90");
                dt.Rows.Add("ANIMAL OU INSUMO", "91");
                dt.Rows.Add("BONIFICAÇÃO / BRINDE / DOAÇÃO", "92");
                dt.Rows.Add("AMOSTRA GRÁTIS", "93");
                dt.Rows.Add("SALDO DEVEDOR DE ICMS", "94");
                dt.Rows.Add("CRÉDITO DE ICMS ACUMULADO", "95");
                dt.Rows.Add("ICMS RETIDO POR SUBSTITUIÇÃO TRIBUTÁRIA", "96");
                dt.Rows.Add("SALDO CREDOR DE ICMS", "97");
                dt.Rows.Add("CRÉDITO ICMS RELATIVO COMPRA IMOBILIZADO", "98");
            }
            return dt;
        }
    }

    /// <summary>
    /// Record whose constructors set tipoEmpresa to 1; it adds birth date, contact and sales fields
    /// to the Pessoa base.
    /// </summary>
    [Serializable]
    public class Cliente : Pessoa
    {
        public DateTime? DataNasc;
        public string Celular;

        /// <summary>
        /// String view of DataNasc in dd/MM/yyyy; the getter returns an empty string when there is
        /// no date.
        /// </summary>
        public string DtNascimento
        {
            get
            {
                if (DBNull.Value.Equals(DataNasc) || DataNasc.HasValue == false)
                {
                    return string.Empty;
                }
                else
                {
                    return DataNasc.Value.ToString("dd/MM/yyyy");
                }
            }
            // An empty string clears the date; any other text goes through Convert.ToDateTime with
            // the current culture, so text that culture cannot parse throws, and a null value
            // throws on Length.
            set
            {
                if (value.Length == 0)
                {
                    DataNasc = null;
                }
                else
                {
                    DataNasc = Convert.ToDateTime(value);
                }
            }
        }

        public int codVendedorResp { get; set; }
        public int codTabelaPreco { get; set; }
        public int codCondicaoPagamento { get; set; }

        public int TipoTerceiros = 0;

        public string bloqCompraMotivo = string.Empty;
        public decimal LimiteCreditoMensao = 0;

        /// <summary>
        /// Pessoa's constructor has already set TableName and run the defaults; this one renames
        /// the object and runs SetDefaultValues again before fixing tipoEmpresa.
        /// </summary>
        public Cliente()
        {
            NomeObjeto = "Cliente";
            SetDefaultValues();

            tipoEmpresa = 1;
        }

        /// <summary>
        /// Unlike the Pessoa constructor that takes a code, this one calls Load only for a nonzero
        /// code and sets tipoEmpresa before loading.
        /// </summary>
        public Cliente(int codigoCliente)
        {
            NomeObjeto = "Cliente";
            SetDefaultValues();

            tipoEmpresa = 1;

            // When the code is 0 the object stays a new, blank customer.
            if (codigoCliente != 0)
            {
                Load(codigoCliente);
                DetectaTipoPessoa();
            }
        }

        /// <summary>
        /// Recomputes the individual-or-company kind from the current cpfCnpj before saving, so a
        /// value set through TipoPessoa or PessoaFisJur is replaced at this point.
        /// </summary>
        public override bool Save()
        {
            DetectaTipoPessoa();
            return base.Save();
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, then adds the Pessoa name check
        /// at the end; an empty string means no problem was found.
        /// </summary>
        public override string ErroValidacao()
        {
            StringBuilder erros = new StringBuilder();

            DalHelper dal = GetDal();

            // Looks the municipality up by both codes; an empty result below means the pair
            // codUF/codCidade has no match in cad_Municipios.
            string stMunicipio = dal.GetData("SELECT stMunicipio FROM cad_Municipios WHERE (nrUF = " + codUF + ") AND (nrMunicipio = " + codCidade + ")", "stMunicipio", false);
            int temCpfCadastrado = CpfCadastrado();

            if (temCpfCadastrado != 0)
            {
                // Reads the duplicate record's name so the message can show both the name and the
                // code of the existing record.
                var nome = dal.GetData("select Nome from Empresa where codigo = " + temCpfCadastrado, "Nome", false);
                erros.Append(" - Este CPF já se encontra cadastrado no sistema, para a pessoa '" + nome + "' - Código " + temCpfCadastrado + Fn.VbCrLf);
            }
            // The connection is released before ClienteJaCadastrado, which opens its own.
            dal.Dispose();
            if (ClienteJaCadastrado() != 0)
            {
                erros.Append(" - Este cliente já se encontra cadastrado no sistema " + Fn.VbCrLf);
            }
            if (string.IsNullOrEmpty(Cidade))
            {
                erros.Append(" - Obrigatório Informar a CIDADE do cliente " + Fn.VbCrLf);
            }
            if (string.IsNullOrEmpty(UF))
            {
                erros.Append(" - Obrigatório Informar o ESTADO do cliente " + Fn.VbCrLf);
            }
            if (codCidade == 0)
            {
                erros.Append(" - CIDADE inexistente no Cadastro de Municípios da SEFAZ " + Fn.VbCrLf);
            }
            if (codUF == 0)
            {
                erros.Append(" - ESTADO inexistente no Cadastro de Municípios da SEFAZ " + Fn.VbCrLf);
            }
            if (string.IsNullOrEmpty(stMunicipio))
            {
                erros.Append(" - MUNICÍPIO não cadastrado para a UF selecionada! " + Fn.VbCrLf);
            }

            // The required-document rule is checked only when there is a current user, since its
            // flag comes from that user's configuration.
            if (Fn.User != null)
            {
                if (Fn.User.Config.Parametros.OBRIGAR_CADASTRO_CPF_CLIENTE)
                {
                    // The document is stripped with Fn.RemoveChar first, so both the empty check
                    // and Fn.ValidaCPF_CNPJ work on the stripped value.
                    string ch = Fn.RemoveChar(cpfCnpj, true);
                    if (ch.Length == 0)
                    {
                        erros.Append(" - Obrigatório informar o Cpf / Cnpj! " + Fn.VbCrLf);
                    }
                    else
                    {
                        bool validado = Fn.ValidaCPF_CNPJ(ch);
                        if (!validado)
                        {
                            erros.Append(" - Cpf / Cnpj Inválido! " + Fn.VbCrLf);
                        }
                    }
                }
            }

            return erros.ToString() + base.ErroValidacao();
        }

        /// <summary>
        /// A separate, stricter checklist from ErroValidacao: it requires address fields and a
        /// valid document, does not add the Pessoa name check, and does not query for duplicates.
        /// </summary>
        public string ValidarPreenchimentoCampos()
        {
            StringBuilder erros = new StringBuilder();
           
            if (string.IsNullOrEmpty(Nome))
                erros.Append("Necessário Informar o NOME do CLIENTE! " + Fn.VbCrLf);


            // The CEP is reduced to digits with Fn.RemoveLetras and converted with Fn.CLong, so a
            // value that converts to 0 counts as not filled.
            long tmpCep = Fn.CLong(Fn.RemoveLetras(CEP, true, false));

            if (tmpCep == 0)
                erros.Append("Necessário Informar o CEP do CLIENTE! " + Fn.VbCrLf);

            if (string.IsNullOrEmpty(Rua))
                erros.Append("Necessário Informar o ENDEREÇO (rua) do CLIENTE! " + Fn.VbCrLf);


            if (string.IsNullOrEmpty(Numero))
                erros.Append("Necessário Informar o NÚMERO do ENDEREÇO do CLIENTE! " + Fn.VbCrLf);

            if (string.IsNullOrEmpty(Bairro))
                erros.Append("Necessário Informar o BAIRRO do CLIENTE: " + Fn.VbCrLf);

            if (codUF == 0)
                erros.Append("Necessário Informar a UF (ESTADO) do CLIENTE! " + Fn.VbCrLf);

            if (codCidade == 0)
                erros.Append("Necessário Informar a CIDADE do CLIENTE! " + Fn.VbCrLf);

            // The city and UF pair is checked against cad_Municipios only when both codes are set,
            // because a missing code already has its own message.
            if (codCidade != 0 && codUF != 0)
            {
                DalHelper dal = GetDal();
                int StUF = Fn.CInt(dal.GetData("SELECT nrMunicipio FROM cad_Municipios WHERE nrMunicipio = " + codCidade + " AND nrUF = " + codUF, "nrMunicipio", true));

                if (StUF == 0)
                    erros.Append("MUNICÍPIO não cadastrado para a UF selecionado! " + Fn.VbCrLf);

                dal.Dispose();
            }


            // Here cpfCnpj is validated as stored, without stripping, and a null value would throw
            // on Length.
            if (cpfCnpj.Length == 0)
                erros.Append("Necessário Informar o CPF / CNPJ do CLIENTE! " + Fn.VbCrLf);
            else
            {
                if (!Fn.ValidaCPF_CNPJ(cpfCnpj))
                    erros.Append("CPF / CNPJ do CLIENTE inválido!" + Fn.VbCrLf);
            }

            return erros.ToString();

        }

    }

    /// <summary>
    /// Record whose constructors set tipoEmpresa to 2; it adds contacts, fiscal data and a supplier
    /// category kept as an int in TipoFornecedor.
    /// </summary>
    [Serializable]
    public class Fornecedor : Pessoa
    {
        /// <summary>
        /// Values are fixed explicitly and are what TipoFornecedor stores, so changing a number
        /// changes how saved records are read.
        /// </summary>
        public enum TpFornecedor
        {
            FornecedorFabricante = 43,
            FornecedorProdutor = 44,
            FornecedorDistribuidor = 45,
            PrestadorServico = 46,
            FornecedorEstrangeiro = 47,
            NaoInformado = 0
        }
        public decimal ImpSobreRetorno { get; set; }

        public string ContatoTel;
        public string ContatoNome2;
        public string ContatoTel2;

        public int TipoTerceiros;

        public int TipoFornecedor;

        /// <summary>
        /// Bool view of the financeira int: any nonzero value reads as true, and the setter stores
        /// 1 or 0.
        /// </summary>
        public bool IsFinanceira
        {
            get
            {
                return financeira == 0 ? false : true;
            }
            set
            {
                financeira = value == true ? 1 : 0;
            }
        }

        public int TipoCrt = 1;

        public string CnaeFiscal = "";
        public string InscricaoMunicipal = "";
        public int financeira = 0;
        public int CodContaContabil = 0;

        /// <summary>
        /// ImpSobreRetorno and IsFinanceira are reset after SetDefaultValues, so a new object
        /// starts with both cleared.
        /// </summary>
        public Fornecedor()
        {
            NomeObjeto = "Fornecedor";
            SetDefaultValues();
            ImpSobreRetorno = 0;
            IsFinanceira = false;
            tipoEmpresa = 2;
        }

        public Fornecedor(int codigoCliente)
        {
            NomeObjeto = "Fornecedor";
            SetDefaultValues();
            ImpSobreRetorno = 0;
            IsFinanceira = false;
            tipoEmpresa = 2;
            if (codigoCliente != 0)
            {
                Load(codigoCliente);
                DetectaTipoPessoa();
            }
        }

        /// <summary>
        /// Casts TipoFornecedor without checking it, so a stored number outside TpFornecedor comes
        /// back as an unnamed enum value.
        /// </summary>
        public TpFornecedor Tipo
        {
            get
            {
                return (TpFornecedor)TipoFornecedor;
            }
            set
            {
                TipoFornecedor = (int)value;
            }
        }

        /// <summary>
        /// Builds the list for a selection control from the enum values, with NaoInformado (0)
        /// placed last.
        /// </summary>
        public static List<DropValue> GetTiposFornecedor()
        {
            List<DropValue> lst = new List<DropValue>();

            lst.Add(new DropValue("Fornecedor Fabricante", (int)TpFornecedor.FornecedorFabricante));
            lst.Add(new DropValue("Fornecedor Produtor", (int)TpFornecedor.FornecedorProdutor));
            lst.Add(new DropValue("Fornecedor Distribuidor", (int)TpFornecedor.FornecedorDistribuidor));
            lst.Add(new DropValue("Prestador De Serviço", (int)TpFornecedor.PrestadorServico));
            lst.Add(new DropValue("Fornecedor Estrangeiro", (int)TpFornecedor.FornecedorEstrangeiro));
            lst.Add(new DropValue("Não Informado", (int)TpFornecedor.NaoInformado));

            return lst;
        }

        /// <summary>
        /// Builds the folder path from Fn.DiretorioAplicacao, the Empresas folder and the record
        /// code; with Codigo 0 it ends in "\Empresas\0".
        /// </summary>
        public string DiretorioArquivos()
        {
            string pasta = "Empresas";
            pasta = Fn.DiretorioAplicacao + "\\" + pasta;
            return pasta += @"\" + Codigo;
        }

        /// <summary>
        /// Same address and duplicate checks as Cliente plus required document and phone checks,
        /// without the configuration-driven document rule, followed by the Pessoa name check.
        /// </summary>
        public override string ErroValidacao()
        {
            StringBuilder erros = new StringBuilder();

            DalHelper dal = GetDal();
            string stMunicipio = dal.GetData("SELECT stMunicipio FROM cad_Municipios WHERE (nrUF = " + codUF + ") AND (nrMunicipio = " + codCidade + ")", "stMunicipio", false);

            int temCpfCadastrado = CpfCadastrado();

            if (temCpfCadastrado != 0)
            {
                var nome = dal.GetData("select Nome from Empresa where codigo = " + temCpfCadastrado, "Nome", false);
                erros.Append(" - Este CPF já se encontra cadastrado no sistema, para a pessoa '" + nome + "' - Código " + temCpfCadastrado + Fn.VbCrLf);
            }
            dal.Dispose();

            if (ClienteJaCadastrado() != 0)
            {
                erros.Append(" - Este cliente já se encontra cadastrado no sistema " + Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(Cidade))
            {
                erros.Append(" - Obrigatório Informar a CIDADE do cliente " + Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(UF))
            {
                erros.Append(" - Obrigatório Informar o ESTADO do cliente " + Fn.VbCrLf);
            }

            if (codCidade == 0)
            {
                erros.Append(" - CIDADE inexistente no Cadastro de Municípios da SEFAZ " + Fn.VbCrLf);
            }

            if (codUF == 0)
            {
                erros.Append(" - ESTADO inexistente no Cadastro de Municípios da SEFAZ " + Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(stMunicipio))
            {
                erros.Append(" - MUNICÍPIO não cadastrado para a UF selecionada! " + Fn.VbCrLf);
            }

            // The required-document message runs only when cpfCnpj is empty, and its CPF or CNPJ
            // label comes from Fn.IsCnpj on that empty value.
            if(string.IsNullOrEmpty(cpfCnpj))
                erros.Append(" - Obrigatório Informar o " + (Fn.IsCnpj(cpfCnpj) ? "CNPJ" : "CPF") + " da Loja " + Fn.VbCrLf);

            // Counts how many of telefone1, telefone2 and Fax are empty; only a count of 3 (all
            // empty) raises the message.
            int tmp_Tels = 0;

            if (string.IsNullOrEmpty(telefone1))
            {
                tmp_Tels++;
            }
            if (string.IsNullOrEmpty(telefone2))
            {
                tmp_Tels++;
            }
            if (string.IsNullOrEmpty(Fax))
            {
                tmp_Tels++;
            }
            if (tmp_Tels == 3)
            {
                erros.Append(" - É necessário informar pelo menos um numero de TELEFONE para contato" + Fn.VbCrLf);
            }
            return erros.ToString() + base.ErroValidacao();
        }
    }

    /// <summary>
    /// Record whose constructor only sets tipoEmpresa to 3; it has no constructor taking a code, so
    /// loading uses the inherited Load.
    /// </summary>
    [Serializable]
    public class Transportador : Pessoa
    {
        public Transportador()
        {
            NomeObjeto = "Transportador";
            SetDefaultValues();
            tipoEmpresa = 3;
        }

    }

    /// <summary>
    /// Record whose constructors set tipoEmpresa to 5; its validation checks only for a duplicate
    /// of the same name, document and type, then adds the Pessoa name check.
    /// </summary>
    [Serializable]
    public class Prestadores : Pessoa
    {
        public string Celular;

        public Prestadores()
        {
            NomeObjeto = "Prestador";
            SetDefaultValues();

            tipoEmpresa = 5;
        }

        /// <summary>
        /// Calls Load only for a nonzero code, then derives the individual-or-company kind from the
        /// loaded document.
        /// </summary>
        public Prestadores(int codigoCliente)
        {
            NomeObjeto = "Prestador";
            SetDefaultValues();
            tipoEmpresa = 5;

            if (codigoCliente != 0)
            {
                Load(codigoCliente);
                DetectaTipoPessoa();
            }
        }
        public override string ErroValidacao()
        {
            StringBuilder erros = new StringBuilder();

            if (ClienteJaCadastrado() != 0)
            {
                erros.Append(" - Este prestador já se encontra cadastrado no sistema " + Fn.VbCrLf);
            }

            return erros.ToString() + base.ErroValidacao();
        }
    }
}

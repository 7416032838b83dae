/*
 * Models a postal address with contact and tax data on top of ObjSave persistence, and holds
 * static factories that build the right Pessoa subtype for a row in the Empresa table.
 * Construction runs SetDefaultValues, so addresses start empty with UF "SP". Load and Save keep
 * CodigoLocal filled from Codigo. The factories look up the code, and in some overloads its
 * tipoEmpresa, through a DalHelper or the object's own data access. They then pass the type to
 * CriaPessoa(TipoEmpresa), which picks the concrete class, and only after that call Load.
 */
namespace Peldedex.Business.Cadastros
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Peldedex.ClassesApoio;


    [Serializable]
    abstract public class Endereco : ObjSave
    {
        /// <summary>
        /// Mirrors Codigo: Load and Save copy Codigo here whenever this is still 0, so it stays 0
        /// only while Codigo is 0 too.
        /// </summary>
        public int CodigoLocal { get; set; }
        public string cpfCnpj { get; set; }
        private string rua;
        public string Bairro { get; set; }
        public string CEP { get; set; }
        public string Cidade { get; set; }
        public string Compl { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// Both the stored and the returned street go through Fn.Truncate, so a value set here may
        /// read back differently.
        /// </summary>
        public string Rua { get { return Fn.Truncate(rua); }set { rua = Fn.Truncate(value); } }
        /// <summary>
        /// Plain fields with initial values that SetDefaultValues does not reset.
        /// </summary>
        public string Atividade = "";
        public string pais = "BRASIL";
        public int codModeloCobranca { get; set; }
        public string UF { get; set; }
        public string inscRG { get; set; }
        public string telefone1 { get; set; }
        public string telefone2 { get; set; }
        public string Email { get; set; }
        public string EnderecoCompleto
        {
            get
            {
                // Joins the non-empty parts with ", ", e.g. Rua "Rua A", Numero "10", CEP
                // "01000-000" gives "Rua A, 10, CEP: 01000-000"; an empty Rua is replaced by " não
                // informado ".
                string endereco = Rua;
                if (Rua == string.Empty)
                    endereco = " não informado ";

                if (!string.IsNullOrEmpty(Numero))
                    endereco += ", " + Numero;

                if (!string.IsNullOrEmpty(Compl))
                    endereco += ", " + Compl;

                if (!string.IsNullOrEmpty(Bairro))
                    endereco += ", " + Bairro;

                if (!string.IsNullOrEmpty(CEP))
                    endereco += ", CEP: " + CEP;

                return endereco;
            }
        }

        /// <summary>
        /// ['codTipoSistema'] Código do tipo de aplicação 
        /// </summary>
        public int CodTipoSistema { get; set; }

        /// <summary>
        /// Tipo de Aplicação
        /// </summary>
        public TipoAplicacao TipoSistema
        {
            get
            {
                // No range check, so an integer with no named TipoAplicacao member still casts
                // through unchanged.
                return (TipoAplicacao)this.CodTipoSistema;
            }
            set
            {
                this.CodTipoSistema = (int)value;
            }
        }

        /// <summary>
        /// Fills UF, and Cidade only if it is also empty, from the Empresa with code codEmpresa.
        /// Since the defaults set UF to "SP", the lookup runs only after UF has been cleared or set
        /// to null or empty.
        /// </summary>
        public virtual void DefinirLocalizacao(int codEmpresa)
        {
            // Nulls become empty so the Length checks below cannot throw.
            if (UF == null) UF = string.Empty;
            if (Cidade == null) Cidade = string.Empty;

            if (UF.Length == 0)
            {
                Empresa localEmpresa = new Empresa(codEmpresa);
                this.UF = localEmpresa.UF;
                if (this.Cidade.Length == 0)
                    this.Cidade = localEmpresa.Cidade;
            }
        }

        public Endereco()
        {
            // SetDefaultValues is virtual, so an override in a derived class runs here, before
            // that class's constructor body.
            SetDefaultValues();
        }

        public override void SetDefaultValues()
        {
            base.SetDefaultValues();
            cpfCnpj = string.Empty;
            Bairro = string.Empty;
            CEP = string.Empty;
            Cidade = string.Empty;
            Compl = string.Empty;
            Numero = string.Empty;
            Rua = string.Empty;
            // UF is the only address field with a non-empty default, which makes
            // DefinirLocalizacao skip its lookup until UF is cleared.
            UF = "SP";
            inscRG = string.Empty;
            telefone1 = string.Empty;
            telefone2 = string.Empty;
            Email = string.Empty;
        }

        public override bool Load(int codigo)
        {
            bool isLoaded = base.Load(codigo);
            // Runs only on a successful load, so a failed load leaves CodigoLocal as it was.
            if (isLoaded && CodigoLocal == 0)
                CodigoLocal = Codigo;
            return isLoaded;
        }

        public override bool Save()
        {
            // Copying before base.Save means an existing record is saved with CodigoLocal already
            // set.
            if (CodigoLocal == 0 && Codigo != 0)
                CodigoLocal = Codigo;
            bool isSaved = base.Save();
            // After a successful save that started with Codigo 0, CodigoLocal takes whatever
            // Codigo holds once the save is done.
            if (isSaved && CodigoLocal == 0)
                CodigoLocal = Codigo;
            return isSaved;
        }


        public static Cliente CriaCliente(int codigo, UserDefinition user)
        {
            Cliente nClie = new Cliente();
            nClie.SetConexaoDB(user);
            // Checks that the code exists. A missing row must convert to 0 so the if below skips
            // Load and an unloaded Cliente comes back.
            nClie.Codigo = Fn.CInt(nClie.GetDal().GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + codigo, "Codigo", true));
            if (nClie.Codigo != 0)
            {
                nClie.Load(nClie.Codigo);
                // tipoEmpresa is read in a second query after Load and written onto the Cliente.
                nClie.tipoEmpresa = Fn.CInt(nClie.GetDal().GetData("SELECT tipoEmpresa FROM Empresa WHERE Codigo = " + codigo, "tipoEmpresa", true));
            }
            return nClie;
        }

        /// <summary>
        /// Ambiente Authorize
        /// </summary>
        public static Cliente CriaCliente(int codigo, string conn)
        {
            Cliente nClie = new Cliente();
            nClie.SetConexaoDB(conn);
            nClie.Codigo = Fn.CInt(nClie.GetDal().GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + codigo, "Codigo", true));
            if (nClie.Codigo != 0)
            {
                nClie.Load(nClie.Codigo);
                nClie.tipoEmpresa = Fn.CInt(nClie.GetDal().GetData("SELECT tipoEmpresa FROM Empresa WHERE Codigo = " + codigo, "tipoEmpresa", true));
            }
            return nClie;
        }

        public static Pessoa CriaPessoa(int codigo)
        {
            Pessoa nPessoa = null;
            DalHelper dao = new DalHelper(Fn.User.ConexaoDB);
            // Uses the global Fn.User connection. The type query below uses the code returned
            // here, so an unknown code gives 0 and is then forced to Cliente.
            codigo = Fn.CInt(dao.GetData("SELECT Codigo FROM Empresa WHERE Codigo = " + codigo, "Codigo", true));
            TipoEmpresa Tem = (TipoEmpresa)Fn.CInt(dao.GetData("SELECT tipoEmpresa FROM Empresa WHERE Codigo = " + codigo, "tipoEmpresa", true));
            if (codigo == 0) Tem = TipoEmpresa.Cliente;

            nPessoa = CriaPessoa(Tem);
            // Load is called even when codigo is 0.
            nPessoa.Load(codigo);
            nPessoa.TpEmpresa = Tem;
            return nPessoa;
        }
        public static Pessoa CriaPessoa(int codigo, UserDefinition user)
        {
            Pessoa nPessoa = null;
            TipoEmpresa Tem = TipoEmpresa.Cliente;

            DalHelper dao = new DalHelper(user.ConexaoDB);
            // The "Codigo > 0" filter means zero or negative codes find no row and fall to the
            // Cliente/0 branch below.
            DataTable dados = dao.ExecuteDataTable("SELECT Codigo, tipoEmpresa FROM Empresa WHERE Codigo = " + codigo + " AND Codigo > 0");
            if (dados.Rows.Count > 0)
            {
                codigo = Fn.GetInt(dados.Rows[0], "Codigo");
                Tem = (TipoEmpresa)Fn.GetInt(dados.Rows[0], "tipoEmpresa");
            }
            else
            {
                codigo = 0;
                Tem = TipoEmpresa.Cliente;
            }

            nPessoa = CriaPessoa(Tem);
            // The DAL is attached before Load so the load runs on this connection; it is disposed
            // only after Load and the type assignment.
            nPessoa.SetDal(dao);
            nPessoa.Load(codigo);
            nPessoa.TpEmpresa = Tem;
            dao.Dispose();

            return nPessoa;
        }

        public static InfoPessoa GetInfoPessoa(int codigo, UserDefinition usr)
        {
            // Builds an InfoPessoa from the user and code.
            return new InfoPessoa(usr, codigo);
        }

        public static T CriaPessoa<T>(int codigo, UserDefinition usr) where T : Pessoa, new()
        {
            T info = new T();
            // Starts from the new instance's tipoEmpresa, then each matching "is" test overwrites
            // it. The last match wins, so a class that passes several tests gets the type of the
            // latest one.
            TipoEmpresa Tem = (TipoEmpresa)info.tipoEmpresa;
            if (info is Empresa) Tem = TipoEmpresa.Empresa;
            if (info is Cliente) Tem = TipoEmpresa.Cliente;
            if (info is Fornecedor) Tem = TipoEmpresa.Fornecedor;
            if (info is Transportador) Tem = TipoEmpresa.Transportador;
            if (info is Prestadores) Tem = TipoEmpresa.Prestador;
            if (info is Colaborador) Tem = TipoEmpresa.Colaborador;
            if (info is Funcionario) Tem = TipoEmpresa.Funcionario;

            Pessoa nPessoa = CriaPessoa(Tem);
            nPessoa.SetConexaoDB(usr.ConexaoDB);
            nPessoa.Load(codigo);
            // The cast succeeds only if CriaPessoa(Tem) built an instance that is a T.
            return (T)(object)nPessoa;
        }

        public static Pessoa CriaPessoa(TipoEmpresa TpEmpresa)
        {
            Pessoa nPessoa = null;
            // Each case creates the subtype and sets TpEmpresa to match; any unlisted value falls
            // to default and becomes a Cliente.
            switch (TpEmpresa)
            {
                case TipoEmpresa.Cliente:
                    nPessoa = new Cliente();
                    nPessoa.TpEmpresa = TipoEmpresa.Cliente;
                    break;
                case TipoEmpresa.Fornecedor:
                    nPessoa = new Fornecedor();
                    nPessoa.TpEmpresa = TipoEmpresa.Fornecedor;
                    break;
                case TipoEmpresa.Transportador:
                    nPessoa = new Transportador();
                    nPessoa.TpEmpresa = TipoEmpresa.Transportador;
                    break;
                case TipoEmpresa.Empresa:
                    nPessoa = new Empresa();
                    nPessoa.TpEmpresa = TipoEmpresa.Empresa;
                    break;
                case TipoEmpresa.Prestador:
                    nPessoa = new Prestadores();
                    nPessoa.TpEmpresa = TipoEmpresa.Prestador;
                    break;
                case TipoEmpresa.Colaborador:
                    nPessoa = new Colaborador();
                    nPessoa.TpEmpresa = TipoEmpresa.Colaborador;
                    break;
                case TipoEmpresa.Funcionario:
                    nPessoa = new Funcionario();
                    nPessoa.TpEmpresa = TipoEmpresa.Funcionario;
                    break;
                default:
                    nPessoa = new Cliente();
                    nPessoa.TpEmpresa = TipoEmpresa.Cliente;
                    break;
            }

            return nPessoa;
        }

    }
}

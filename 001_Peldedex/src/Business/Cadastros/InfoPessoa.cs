/*
 * Builds a read-only summary of one Empresa row (identity, address, phone list and status flags)
 * over the connection of the given user. Load first resets every property to empty defaults and
 * then fills them from the row only if one is found. A code of 0, a negative code or a code with
 * no row therefore leaves an empty record with Codigo 0 and Tipo Cliente. The nested Info type
 * pairs a numeric code with its name for the country, state and city.
 */
using System.Collections.Generic;
using System.Data;
using Peldedex.ClassesApoio;

namespace Peldedex.Business.Cadastros
{
    public class InfoPessoa 
    {
        /// <summary>
        /// Kept so that later Load calls reuse the same connection settings.
        /// </summary>
        private Peldedex.UserDefinition usr = null;

        public class Info
        {
            public Info()
            {
                Cod = 0;
                Name = string.Empty;
            }
            public int Cod { get; set; }
            public string Name { get; set; }
        }

        public InfoPessoa(Peldedex.UserDefinition user, int codigo)
        {
            usr = user;
            Load(codigo);
        }

        /// <summary>
        /// Can be called again on the same instance. Each call clears the previous data, including
        /// the phone list, before reading.
        /// </summary>
        public void Load( int codigo )
        {
            this.Codigo = 0;
            this.Tipo = TipoEmpresa.Cliente;
            this.Categoria = string.Empty;
            this.NomeFantasia = string.Empty;
            this.RazaoSocial = string.Empty;
            this.CpfCnpj = string.Empty;
            this.InscRG = string.Empty;
            this.Pais = new InfoPessoa.Info();
            this.UF = new InfoPessoa.Info();
            this.Cidade = new InfoPessoa.Info();
            this.CEP = string.Empty;
            this.Bairro = string.Empty;
            this.Rua = string.Empty;
            this.Numero = string.Empty;
            this.Compl = string.Empty;
            this.Telefones = new List<string>();
            this.Email = string.Empty;
            this.BloqCompra = false;
            this.Inativo = false;

            if (codigo == 0)
                return;

            Peldedex.ClassesApoio.DalHelper dal = new Peldedex.ClassesApoio.DalHelper( usr.ConexaoDB );

            // "Codigo > 0" excludes negative codes, so they return no row, just like a missing
            // code.
            string sql = @"SELECT Codigo, tipoEmpresa, DescCatProfissional, NomeFantasia, RazaoSocial, cpfCnpj, inscRG, codPais, Pais, codUF, UF, codCidade, Cidade, CEP, Bairro, Rua, Numero, Compl, Responsavel, Telefone, FAX, Email, ContatoNome, ContatoTel, ContatoNome2, ContatoTel2, telefone1, telefone2, Celular, bloqCompra, Inativo
 FROM Empresa WHERE Codigo > 0 AND Codigo = " + codigo;

            DataTable dt = dal.ExecuteDataTable(sql);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];

                this.Codigo = row.GetInt("Codigo");
                // The stored int is cast straight to TipoEmpresa without a range check.
                this.Tipo = (TipoEmpresa)row.GetInt("tipoEmpresa");
                this.Categoria = row.GetString("DescCatProfissional").Trim();
                this.NomeFantasia = row.GetString("NomeFantasia").Trim();
                this.RazaoSocial = row.GetString("RazaoSocial").Trim();
                this.CpfCnpj = row.GetString("cpfCnpj").Trim();
                this.InscRG = row.GetString("inscRG").Trim();
                this.Pais = new InfoPessoa.Info() { Cod = row.GetInt("codPais"), Name = row.GetString("Pais") };
                this.UF = new InfoPessoa.Info() { Cod = row.GetInt("codUF"), Name = row.GetString("UF") };
                this.Cidade = new InfoPessoa.Info() { Cod = row.GetInt("codCidade"), Name = row.GetString("Cidade") };
                // CEP, Email and the country, state and city names are not trimmed, unlike the
                // other text fields.
                this.CEP = row.GetString("CEP");
                this.Bairro = row.GetString("Bairro").Trim();
                this.Rua = row.GetString("Rua").Trim();
                this.Numero = row.GetString("Numero").Trim();
                this.Compl = row.GetString("Compl").Trim();
                this.Email = row.GetString("Email");

                // Non-empty numbers are added in a fixed order: ContatoTel, Telefone, FAX,
                // ContatoTel2, telefone1, telefone2, Celular. Duplicates are kept, so Telefone
                // "3333" and telefone1 "3333" give ["3333", "3333"].
                if (row.GetString("ContatoTel").Length > 0)
                    Telefones.Add(row.GetString("ContatoTel"));

                if (row.GetString("Telefone").Length > 0)
                    Telefones.Add(row.GetString("Telefone"));

                if (row.GetString("FAX").Length > 0)
                    Telefones.Add(row.GetString("FAX"));

                if (row.GetString("ContatoTel2").Length > 0)
                    Telefones.Add(row.GetString("ContatoTel2"));
                if (row.GetString("telefone1").Length > 0)
                    Telefones.Add(row.GetString("telefone1"));

                if (row.GetString("telefone2").Length > 0)
                    Telefones.Add(row.GetString("telefone2"));
                
                if (row.GetString("Celular").Length > 0)
                    Telefones.Add(row.GetString("Celular"));

                // Only a stored value of exactly 1 counts as true. Any other number, 2 included,
                // reads as false.
                this.BloqCompra = row.GetInt("bloqCompra") == 1;
                this.Inativo = row.GetInt("Inativo") == 1;

            }

            dal.Dispose();
        }

        public int Codigo { get; private set; }
        public TipoEmpresa Tipo { get; private set; }
        public string Categoria { get; private set; }
        public string NomeFantasia { get; private set; }
        public string RazaoSocial { get; private set; }
        public string CpfCnpj { get; private set; }
        public string InscRG { get; private set; }
        public Info Pais { get; private set; }
        public Info UF { get; private set; }
        public Info Cidade { get; private set; }
        public string CEP { get; private set; }
        public string Bairro { get; private set; }
        public string Rua { get; private set; }
        public string Numero { get; private set; }
        public string Compl { get; private set; }
        public string Email { get; private set; }
        public bool BloqCompra { get; private set; }
        public bool Inativo { get; private set; }
        /// <summary>
        /// The only property with a public setter, so callers can swap the whole list. Load still
        /// assigns a new list on each call.
        /// </summary>
        public List<string> Telefones { get; set; }

    }
}

/*
 * Extra address of a company, kept in Empresa_Enderecos on top of the Endereco base. An address
 * can start empty, be loaded by code, or be copied from a Pessoa over that Pessoa's own
 * connection. SetEndereco overwrites every copied field, while SetDadosEmpresa only fills fields
 * that are still blank. Validation checks the city and state codes against the cad_Municipios
 * table, so it needs a working connection.
 */
using System;

namespace Peldedex.Business.Cadastros
{
    [Serializable]
    public class Empresa_Enderecos : Endereco 
    {
        public Empresa_Enderecos()
        {
            TableName = "Empresa_Enderecos";

            this.NomeObjeto = "Empresa_Enderecos";

            Struct = this;
            SetDefaultValue();
        }

        public Empresa_Enderecos(int codigo)
        {
            TableName = "Empresa_Enderecos";

            this.NomeObjeto = "Empresa_Enderecos";

            Struct = this;
            SetDefaultValue();
            Success = Load(codigo);
        }

        /// <summary>
        /// Uses the source object's connection, so later loads or saves run against the same
        /// database. Success is set to true with no database access.
        /// </summary>
        public Empresa_Enderecos(Pessoa obj)
        {
            SetConexaoDB(obj.GetConexaoDB());

            TableName = "Empresa_Enderecos";

            this.NomeObjeto = "Empresa_Enderecos";

            Struct = this;
            SetDefaultValue();
            SetEndereco(obj);
            Success = true;
        }

        /// <summary>
        /// Text fields are set to empty strings because SetDadosEmpresa and ErroValidacao read
        /// their Length. The country is preset to 1058 / "BRASIL".
        /// </summary>
        public void SetDefaultValue()
        {
            cpfCnpj = string.Empty;
            Bairro = string.Empty;
            CEP = string.Empty;
            Cidade = string.Empty;
            codCidade = 0;
            Compl = string.Empty;
            Numero = string.Empty;
            Rua = string.Empty;
            UF = string.Empty;
            codUF = 0;
            codPais = 1058;
            pais = "BRASIL";
            inscRG = string.Empty;
            telefone1 = string.Empty;
            telefone2 = string.Empty;
            Email = string.Empty;

            Observacao = string.Empty;
            ContatoNome = string.Empty;
            telefone1 = string.Empty;
            telefone2 = string.Empty;
            Celular = string.Empty;
            
            CodigoEmpresa = 0;
        }

        /// <summary>
        /// Fills only the fields that are still empty or zero, so values already entered are kept.
        /// cpfCnpj, the country pair and CodigoEmpresa are always overwritten. It needs Cidade, UF,
        /// inscRG, the phones, Email and Celular to be non-null, as SetDefaultValue leaves them.
        /// </summary>
        public void SetDadosEmpresa(Pessoa empresa)
        {
            cpfCnpj = empresa.cpfCnpj;
            if (Cidade.Length == 0) Cidade = empresa.Cidade;
            if (Cidade.Length == 0) Cidade = string.Empty;
            if (codCidade == 0) codCidade = empresa.codCidade;
            if (codCidade == 0) codCidade = 0;
            if (UF.Length == 0) UF = empresa.UF;
            if (codUF == 0) codUF = empresa.codUF;
            codPais = 1058;
            pais = "BRASIL";
            if (inscRG.Length == 0) inscRG = empresa.inscRG;
            if (telefone1.Length == 0) telefone1 = empresa.telefone1;
            if (telefone2.Length == 0) telefone2 = empresa.telefone2;
            if (Email.Length == 0) Email = empresa.Email;
            if (Celular.Length == 0) Celular = string.Empty;

            CodigoEmpresa = empresa.Codigo;
        }
       
        /// <summary>
        /// Copies every field without checking, so blanks in the source clear values already here.
        /// Celular and Observacao are not touched.
        /// </summary>
        public void SetEndereco(Pessoa empresa)
        {
            CodigoEmpresa = empresa.Codigo;
            NomeFantasia = empresa.NomeFantasia;
            RazaoSocial = empresa.RazaoSocial;
            cpfCnpj = empresa.cpfCnpj;
            inscRG = empresa.inscRG;
            codPais = empresa.codPais;
            pais = empresa.pais;
            codUF = empresa.codUF;
            UF = empresa.UF;
            codCidade = empresa.codCidade;
            Cidade = empresa.Cidade;
            CEP = empresa.CEP;
            Bairro = empresa.Bairro;
            Rua = empresa.Rua;
            Numero = empresa.Numero;
            Compl = empresa.Compl;
            telefone1 = empresa.telefone1;
            telefone2 = empresa.telefone2;
            ContatoNome = empresa.ContatoNome;
            Email = empresa.Email;
        }

        public int codCidade { get; set; }
        public int codUF { get; set; }
        public int codPais { get; set; }
        public int CodigoEmpresa { get; set; }
        public string NomeFantasia { get; set; }
        public string RazaoSocial { get; set; }
        public string Observacao { get; set; }
        public string ContatoNome { get; set; }
        public string Celular { get; set; }

        /// <summary>
        /// The municipality lookup runs before the other checks, using codUF and codCidade. When it
        /// yields nothing, the pair is reported as not registered for the state, even if both codes
        /// are non-zero. Rua must be non-null here, because Length is read.
        /// </summary>
        public override string ErroValidacao()
        {
            Peldedex.ClassesApoio.DalHelper dal = GetDal();

            var MCidade = dal.GetData("SELECT stMunicipio FROM cad_Municipios WHERE (nrUF = " + codUF + ") AND (nrMunicipio = " + codCidade + ")", "stMunicipio", false);
            dal.Dispose();

            System.Text.StringBuilder erro = new System.Text.StringBuilder();

            if (string.IsNullOrEmpty(Cidade))
                erro.Append(" - Obrigatório Informar a CIDADE " + Peldedex.ClassesApoio.Fn.VbCrLf);

            if (string.IsNullOrEmpty(UF))
                erro.Append(" - Obrigatório Informar o ESTADO " + Peldedex.ClassesApoio.Fn.VbCrLf);

            if (codCidade == 0)
                erro.Append(" - CIDADE inexistente no Cadastro de Municípios da SEFAZ " + Peldedex.ClassesApoio.Fn.VbCrLf);

            if (codUF == 0)
                erro.Append(" - ESTADO inexistente no Cadastro de Municípios da SEFAZ " + Peldedex.ClassesApoio.Fn.VbCrLf);

            if (string.IsNullOrEmpty(MCidade))
                erro.Append(" - MUNICÍPIO não cadastrado para a UF selecionada! " + Peldedex.ClassesApoio.Fn.VbCrLf);

            if (Rua.Length == 0)
                erro.Append(" - Obrigatório Informar a RUA " + Peldedex.ClassesApoio.Fn.VbCrLf);

            if (CodigoEmpresa == 0)
                erro.Append("- Necessário Informar o CÓDIGO da EMPRESA!");

            return erro.ToString();
        }

    }
}

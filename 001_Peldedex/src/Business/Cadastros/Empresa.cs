/*
 * Empresa is the company record built on Pessoa, adding Simples Nacional flags, tax rates, invoice
 * sequence and series numbers, fixed NF-e/NFC-e fields and the stored logo. The numbered
 * constructor loads the row for a non-zero code, while the parameterless one leaves the defaults
 * in place for a new company. The logo lives in the imgLogo column. UpdateLogo writes that column
 * and then calls GravaLogoNfe, which reads it back through LogoTipo and writes a resized JPEG to
 * disk, so the file follows each database update. ErroValidacao gathers every missing or invalid
 * required field into one message string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data.Common;
using System.Windows.Forms;
using System.Data;
using Peldedex.ClassesApoio;


using System.Drawing;
using Newtonsoft.Json;

using Peldedex.Certificado;

namespace Peldedex.Business.Cadastros
{
    [Serializable]
    public class Empresa : Pessoa
    {

        /// <summary>
        /// The Simples, Optante and tax-retention flags are held as ints and reached only through
        /// the bool properties below, which turn them to and from 0/1.
        /// </summary>
        private int Optante_SF = 0;
        private int Optante_SE = 0;
        private int Optante_SN = 0;
        private int Optante_Simples = 0;
        private int Retem_Impostos = 0;
        
        public string ID_TOKEN_NFCE = string.Empty;
        public string CSC = string.Empty;
        public string URL_CONSULTA_NFCE = string.Empty;
        public string Sigla = "";
        public decimal Taxa_Juros = 0;
        public string Tipo_Juros = "";
        public string MSG_Substituicao_Tributaria = "";
        public string MSG_Base_Reduzida = "";
        public string MSG_Isento = "";
        public string MSG_Suspensao = "";
        public string MSG_Diferimento = "";
        public string MSG_Outros = "";
        public string Serie = "";
        public string Sub_Serie = "";
        public string Mensagem_Simples_Estadual = "";
        public string Mensagem_NFe = "";
        public string Mensagem_Simples_Federal = "";
        public decimal Icms_Frete_Per = 0;
        public decimal IRRF = 0;
        public decimal ISS = 0;
        public decimal Percentual_Multa_Atraso = 0;
        public string Prefixo_Codigo_Barras = "";
        public decimal CSLL = 0;
        public decimal COFINS = 0;
        public decimal PIS = 0;
        public decimal IRPJ = 0;
        public decimal IPI = 0;
        public decimal CPP = 0;
        public decimal ICMS = 0;
        public int CSOSN = 101;
        public int tipoCnae = 2;
        public string InscricaoMunicipal = "";
        public int nroSeqNfe = 1;
        public int nroSeqNFCe = 1;
        public int ModeloNfe = 55;
        public int SerieNfe = 1;

        public string CnaeFiscal = "2391503";
        public int NroUltLoteNFe = 0;
        public int TipoCrt = 1;
        public decimal FaturamentoMedio = 0;
        public string Responsavel = string.Empty;
        public string Website = string.Empty;

        public int tipoMatrizFilial = 0;

        /// <summary>
        /// A new, unsaved company: defaults come first, and tipoEmpresa is then forced to 0 over
        /// whatever SetDefaultValues left there.
        /// </summary>
        public Empresa()
        {
            NomeObjeto = "Empresa";
            UsaStructTable = true;
            SetDefaultValues();
            this.tipoEmpresa = 0;
        }

        public Empresa( int nroEmpresa )
        {
            Codigo = nroEmpresa;
            NomeObjeto = "Empresa";
            UsaStructTable = true;
            SetDefaultValues();
            // Code 0 skips the database entirely and keeps the defaults. Any other code loads that
            // row, and the person type is worked out only after the load has filled the fields it
            // needs.
            if (nroEmpresa != 0)
            {
                Load(nroEmpresa);
                DetectaTipoPessoa();
            }
        }

        public static string MensagemPadraoSimples
        {
            get
            { 
                // The three numbered lines are joined by "/". The [@valCredito] and [@AliqIcms]
                // tokens stay in the text for the caller to replace with the credit value and the
                // ICMS rate.
                StringBuilder mensagemSimples = new StringBuilder();
                mensagemSimples.Append("I - DOCUMENTO EMITIDO POR ME OU EPP OPTANTE PELO SIMPLES NACIONAL./");
                mensagemSimples.Append("II - NÃO GERA DIREITO A CRÉDITO FISCAL DE IPI./");
                mensagemSimples.Append("III - Permite o aproveitamento do crédito de ICMS no valor de [@valCredito] correspondente a alíquota de [@AliqIcms]% nos termos do art. 23 da LC 123");
            
                return mensagemSimples.ToString(); 
            }
        }

        // Propriedades para controlar se a empresa e optante do simples e como será 

        public bool OptanteSimpesFederal
        {
            // Convert.ToBoolean(int) is true for any non-zero value. For example, a stored 2 reads
            // as true, and setting it back writes 1.
            get { return Convert.ToBoolean(this.Optante_SF); }
            set { this.Optante_SF = Convert.ToInt32(value); }
        }

        public bool OptanteSimpesEstadual
        {
            get { return Convert.ToBoolean(this.Optante_SE); }
            set { this.Optante_SE = Convert.ToInt32(value); }
        }

        public bool OptanteSimpesNacional
        {
            get { return Convert.ToBoolean(this.Optante_SN); }
            set { this.Optante_SN = Convert.ToInt32(value); }
        }

        public bool OptanteSimpes
        {
            get { return Convert.ToBoolean(this.Optante_Simples); }
            set { this.Optante_Simples = Convert.ToInt32(value); }
        }

        public bool RetemImpostos
        {
            get { return Convert.ToBoolean(this.Retem_Impostos); }
            set { this.Retem_Impostos = Convert.ToInt32(value); }
        }

        public int ModeloRelatorio { get; set; }
        
        public string EnderecoCompletoSemCEP
        {
            get
            {
                // The getter changes the object itself: null parts become empty strings, and an
                // empty Rua is replaced by " Não Informado ", which stays on the instance after
                // the call. Bairro and CEP are normalized but not used in the result.
                if (this.Rua == null) this.Rua = string.Empty;
                if (this.Numero == null) this.Numero = string.Empty;
                if (this.Compl == null) this.Compl = string.Empty;
                if (this.Bairro == null) this.Bairro = string.Empty;
                if (this.CEP == null) this.CEP = string.Empty;
                
                if (this.Rua == string.Empty)
                    this.Rua = " Não Informado ";

                string retorno = this.Rua;

                // When Numero passes isNumeric, it gets the "Nro." prefix, otherwise it is
                // appended as it is. For example, Rua "Av. Brasil", Numero "120" and Compl "Sala
                // 3" give "Av. Brasil, Nro. 120 - Sala 3", while Numero "S/N" gives "Av. Brasil,
                // S/N - Sala 3".
                if (this.Numero.Length > 0)
                {
                    if (this.Numero.isNumeric())
                        retorno = retorno + ", Nro. " + this.Numero;
                    else
                        retorno = retorno + ", " + this.Numero;
                }

                if (this.Compl.Length > 0)
                {
                    retorno = retorno + " - " + this.Compl;
                }

                return retorno;
            }
        }
        
        /// <summary>
        /// Static form of LogoTipo that opens its own connection from Fn.User.ConexaoDB. Any
        /// exception, such as no row for the code or a value that cannot be cast to byte[], is
        /// caught and the placeholder image is returned instead.
        /// </summary>
        public static byte[] GetLogoTipo(int EmpresaID)
        {
            try
            {
                byte[] Imagem = null;

                DalHelper dal = new DalHelper(Fn.User.ConexaoDB );
                DataTable dt = dal.ExecuteDataTable("select imgLogo from empresa where codigo = " + EmpresaID);

                if (dt.Rows[0] == null) { Imagem = Fn.ImagemNaoCadastrada(); }

                Imagem = (byte[])dt.Rows[0].ItemArray[0];

                // An empty stored array is treated the same as having no logo.
                if (Imagem.Length == 0) { Imagem = Fn.ImagemNaoCadastrada(); }
                
                dt.Dispose();
                dal.Dispose();

                return Imagem;
            }
            catch (Exception)
            { return Fn.ImagemNaoCadastrada(); }
        }

        /// <summary>
        /// Instance form of GetLogoTipo, using this object's connection and Codigo. It is also the
        /// source GravaLogoNfe reads from.
        /// </summary>
        public byte[] LogoTipo()
        {
            try
            {
                byte[] Imagem = null;
                DalHelper dal = GetDal();
                DataTable dt = dal.ExecuteDataTable("select imgLogo from empresa where codigo = " + Codigo);

                if (dt.Rows[0] == null) { Imagem = Fn.ImagemNaoCadastrada(); }

                Imagem = (byte[])dt.Rows[0].ItemArray[0];

                if (Imagem.Length == 0) { Imagem = Fn.ImagemNaoCadastrada(); }
                
                dt.Dispose();
                dal.Dispose();

                return Imagem;
            }
            catch (Exception)
            { return Fn.ImagemNaoCadastrada(); }
        }

        public void UpdateLogo(System.Drawing.Image Imagem)
        {
            // A company with no code has no row to update, so nothing is stored.
            if (Codigo == 0) return;

            ImageResize img = new Peldedex.ClassesApoio.ImageResize();
            img.Image = Imagem;
            img.Height = 100;
            img.PreserveAspectRatio = true;
            // The image is replaced by a thumbnail that is 100 high and keeps its aspect ratio,
            // and only that thumbnail is stored.
            Imagem = img.GetThumbnail();

            byte[] bits = Fn.ImageToStream(Imagem);

            DalHelper dal = GetDal();

            // The image bytes go in through a binary parameter. The code is appended to the SQL as
            // a number.
            dal.ExecuteNonQuery("update Empresa set imgLogo = @imgLogo"
                                + " where codigo = " + Codigo,
                                    CommandType.Text,
                                    new DbParameter[] { dal.CriarParametro("@imgLogo", DbType.Binary, bits) });

            // The NF-e logo file on disk is rewritten from the column just updated.
            GravaLogoNfe();
        }

        /// <summary>
        /// Stores the bytes as given, with no resizing, and then refreshes the logo file in the
        /// same way.
        /// </summary>
        public void UpdateLogo(byte[] bits)
        {
            if (Codigo == 0) return;

            DalHelper dal = GetDal();

            dal.ExecuteNonQuery("update Empresa set imgLogo = @imgLogo"
                                + " where codigo = " + Codigo,
                                    CommandType.Text,
                                    new DbParameter[] { dal.CriarParametro("@imgLogo", DbType.Binary, bits) });
            dal.Dispose();

            GravaLogoNfe();
        }

        public string InscEstadual
        {
            get { return this.inscRG; }
            set { this.inscRG = value; }
        }


        /// <summary>
        /// An empty result means the company is valid. Each problem adds one line ending in
        /// Fn.VbCrLf, so several problems show up together.
        /// </summary>
        public override string ErroValidacao()
        {
            StringBuilder erro = new StringBuilder();

            if (string.IsNullOrEmpty(this.RazaoSocial))
            {
                erro.Append(" - Obrigatório Informar a RAZÃO SOCIAL Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(this.CEP))
            {
                erro.Append(" - Obrigatório Informar o CEP da Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(this.Rua))
            {
                erro.Append(" - Obrigatório Informar a RUA da Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(this.Cidade))
            {
                erro.Append(" - Obrigatório Informar a CIDADE da Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(this.UF))
            {
                erro.Append(" - Obrigatório Informar o ESTADO da Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            if (string.IsNullOrEmpty(this.cpfCnpj))
            {
                erro.Append(" - Obrigatório Informar o CNPJ da Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            // CNAE is required only for a company that already has a code, so a new record can be
            // saved without it.
            if (string.IsNullOrEmpty(this.CnaeFiscal) && this.Codigo != 0)
            {
                erro.Append(" - Obrigatório Informar o CNAE FISCAL da Loja " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            // This runs even when cpfCnpj is empty, so a blank CNPJ can produce both the
            // "required" and the "invalid" message.
            if (!Peldedex.ClassesApoio.Fn.ValidaCPF_CNPJ(this.cpfCnpj))
            {
                erro.Append(" - CNPJ inválido " + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            // Counts the empty contact numbers among telefone1, telefone2 and Fax. The error is
            // raised only when all three are empty.
            int nroTelefones = 0;

            if (string.IsNullOrEmpty(this.telefone1))
            {
                nroTelefones++;
            }

            if (string.IsNullOrEmpty(this.telefone2))
            {
                nroTelefones++;
            }

            if (string.IsNullOrEmpty(this.Fax))
            {
                nroTelefones++;
            }

            if (nroTelefones == 3)
            {
                erro.Append(" - É necessário informar pelo menos um numero de TELEFONE para contato" + Peldedex.ClassesApoio.Fn.VbCrLf);
            }

            return erro.ToString();
        }

        public Peldedex.Certificado.CertificadoInfo CertificadoInfo { get; set; }

        /// <summary>
        /// Writes the logo to "&lt;app dir&gt;\NFe\logo&lt;Codigo&gt;.jpg" (code 7 gives logo7.jpg)
        /// and returns that path, or an empty string if any step in the try fails. The image comes
        /// from LogoTipo, so a missing logo writes the placeholder.
        /// </summary>
        public string GravaLogoNfe()
        {
            byte[] imgLogo = LogoTipo();

            try
            {
                //grava logo em arquivo

                string Arquivo = Fn.DiretorioAplicacao + @"\NFe\logo" + Codigo.ToString() + ".jpg";

                System.IO.FileInfo File = new System.IO.FileInfo(Arquivo);

                // Creates the NFe folder on first use and deletes any old file so Save writes a
                // fresh one.
                if (!File.Directory.Exists) File.Directory.Create();

                if (File.Exists)
                    File.Delete();

                using (MemoryStream stream = new MemoryStream(imgLogo, 0, imgLogo.Length))
                {
                    stream.Write(imgLogo, 0, imgLogo.Length);
                    // Write moves the stream to its end, so the position is reset before
                    // Image.FromStream reads it.
                    stream.Position = 0;

                    ImageResize img = new ImageResize();
                    // The target box is 114 high by 171 wide. The thumbnail replaces the source
                    // image before it is saved as JPEG.
                    img.Height = 90 + 24;
                    img.Width = 114 + 57;
                    

                    img.Image = Image.FromStream(stream, true);
                    img.Image = img.GetThumbnail();
                    img.Image.Save(Arquivo, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                return Arquivo;

            }
            catch (Exception)
            {
                return string.Empty;
            }
           
        }

        #region Métodos Estáticos

        /// <summary>
        /// Values run from 0 to 19 in list order. The labels skip "Modelo 8", so from "Modelo 9"
        /// on, the number in a label is not the value plus one.
        /// </summary>
        public static System.Collections.Generic.List<Peldedex.ClassesApoio.DropValue> GetModelosOrcamento()
        {
            System.Collections.Generic.List<Peldedex.ClassesApoio.DropValue> modelos = new List<Peldedex.ClassesApoio.DropValue>();

            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 1", 0));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 2", 1));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 3", 2));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 4", 3));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 5", 4));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 6", 5));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 7", 6));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 9", 7));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 10 (Chapas)", 8));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 11", 9));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 12", 10));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 13", 11));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 14 PDE", 12));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 15", 13));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 12 M2", 14));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 17", 15));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 18 M2", 16));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 19 (Simplificado)", 17));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 20", 18));
            modelos.Add(new Peldedex.ClassesApoio.DropValue("Modelo 21 (Martec)", 19));
            return modelos;
        }

        #endregion

    }
}

/*
 * Models an employee as a Pessoa plus a separate FichaFuncionario row that holds employment,
 * payroll, document and schedule data, and keeps the two in step. Funcionario's Load, Save and
 * Delete first run the base operation and only then the matching ficha operation, returning false
 * as soon as the base step fails. The ficha finds its own row by querying the Funcionario table
 * for CodigoFuncionario equal to the employee's Codigo, and falls back to blank defaults when no
 * row exists. Dependents live in a ListaDependentes that is parsed from, and written back to, the
 * single Dependentes text field. String wrapper properties convert the nullable date and time
 * fields to and from display text, and separate methods read and write the photo and signature
 * images as binary columns.
 */
using Peldedex.ClassesApoio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;

namespace Peldedex.Business.Cadastros
{
    /// <summary>
    /// Dados is created in a field initializer with a null owner, so every Funcionario starts with
    /// a default-valued ficha that makes no database query until Load replaces it.
    /// </summary>
    [Serializable]
    public class Funcionario : Pessoa
    {
        /// <summary>
        /// Values are cast to int and stored in Status_Admissao, so 0 stands for Admitido and 1 for
        /// Desligado in the stored field.
        /// </summary>
        public enum statusAdmissao
        {
            Admitido = 0,
            Desligado = 1,
        }

        /// <summary>
        /// Field initializers run before either constructor body, so this FichaFuncionario(null)
        /// call only runs LoadDefaultValues. Load later replaces the instance, and Save assigns its
        /// funcionario link.
        /// </summary>
        public FichaFuncionario Dados = new FichaFuncionario(null);

        public string Celular { get; set; }

        /// <summary>
        /// tipoEmpresa is assigned after SetDefaultValues, so its final value is
        /// TipoEmpresa.Funcionario whatever that call sets.
        /// </summary>
        public Funcionario()
        {
            this.NomeObjeto = "Funcionario";
            this.UsaStructTable = true;
            SetDefaultValues();
            this.tipoEmpresa = (int)TipoEmpresa.Funcionario;
          
        }

        /// <summary>
        /// A code of 0 yields the same blank object as the parameterless constructor. For any other
        /// code the Load result is not checked, so DetectaTipoPessoa runs even when nothing was
        /// loaded.
        /// </summary>
        public Funcionario(int codigoCliente)
        {
            this.NomeObjeto = "Funcionario";
            this.UsaStructTable = true;
            SetDefaultValues();
            this.tipoEmpresa = (int)TipoEmpresa.Funcionario;
            if (codigoCliente != 0)
            {
                this.Load(codigoCliente);
                this.DetectaTipoPessoa();
            }
        }

        /// <summary>
        /// The ficha is rebuilt only after the base record loads, because its constructor needs
        /// this.Codigo to find the ficha row. The returned value is then the ficha's Success flag,
        /// not the base result. When the base load fails, Dados is left as it was.
        /// </summary>
        public override bool Load(int codigo)
        {
            if (base.Load(codigo))
            {
                this.Dados = new FichaFuncionario(this);
                return Dados.Success;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Order matters: base.Save runs first so the employee has its Codigo before the ficha is
        /// written. The link is reassigned because Dados may have been built with a null owner, and
        /// the dependents list is serialized into the Dependentes text just before the ficha's own
        /// Save stores it.
        /// </summary>
        public override bool Save()
        {
            if (base.Save())
            {
                this.Dados.funcionario = this;
                this.Dados.Dependentes = this.Dados.LstDependentes.ToString();
                return this.Dados.Save();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The ficha is deleted only after the base delete succeeds. When the base delete fails,
        /// the ficha stays untouched and false is returned.
        /// </summary>
        public override bool Delete()
        {
            if (base.Delete())
            {
                return this.Dados.Delete();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The employee's detailed sheet, kept in the Funcionario table with its own Codigo and
        /// linked to the owner through CodigoFuncionario. Struct points at the instance itself.
        /// </summary>
        [Serializable]
        public class FichaFuncionario : ClassesApoio.ObjSave
        {
            #region Properties


            /// <summary>
            /// The owning employee. It is null for the ficha created by Funcionario's field
            /// initializer until Funcionario.Save assigns it, and CodigoFuncionario reads through
            /// it.
            /// </summary>
            public Funcionario funcionario { get; set; }

            /// <summary>
            /// Null means no date was entered. Each of these fields has a string wrapper below, and
            /// every one except DataCadastro is rewritten by the explicit update in Save.
            /// </summary>
            public Nullable<DateTime> DataCadastro;
            public Nullable<DateTime> Abono_Ferias_Fim;
            public Nullable<DateTime> Abono_Ferias_Ini;
            public Nullable<DateTime> Atestado_Medico_Fim;
            public Nullable<DateTime> Atestado_Medico_Ini;
            public Nullable<DateTime> Aviso_Previo;
            public Nullable<DateTime> Data_Admissao;
            public Nullable<DateTime> Data_Demissao;
            public Nullable<DateTime> Data_Nascimento;
            public Nullable<DateTime> Ferias_Goz_Fim;
            public Nullable<DateTime> Ferias_Goz_Ini;
            public Nullable<DateTime> Habilitacao_Data;
            public Nullable<DateTime> Venc_Exame_Admissional;
            public Nullable<DateTime> Venc_Ferias;
            public Nullable<DateTime> Hora_Alm_Fim;
            public Nullable<DateTime> Hora_Alm_Ini;
            public Nullable<DateTime> Hora_Fim;
            public Nullable<DateTime> Hora_Ini;

            /// <summary>
            /// Read from the owner each time, so it follows the employee's Codigo once the base
            /// save assigns it. It needs funcionario to be set.
            /// </summary>
            public int CodigoFuncionario
            {
                get
                {
                    return this.funcionario.Codigo;
                }
            }

            /// <summary>
            /// The getter ignores the stored value and derives the status from Data_Demissao, then
            /// writes the result back to Status_Admissao, so any read keeps the int field in line
            /// with the dismissal date. A value set here lasts only until the next read: while
            /// Data_Demissao has a value, the getter reports Desligado (1) even right after
            /// StatusAdmissao was set to Admitido.
            /// </summary>
            public statusAdmissao StatusAdmissao
            {
                get
                {
                    statusAdmissao ok = statusAdmissao.Admitido;
                    if (Data_Demissao.HasValue)
                        ok = statusAdmissao.Desligado;

                    Status_Admissao = (int)ok;
                    return ok;
                }
                set
                {
                    Status_Admissao = (int)value;
                }
            }

            /// <summary>
            /// Text view of Data_Nascimento for form fields. No value reads as an empty string;
            /// otherwise the date is shown as day/month/four-digit year. Setting an empty string
            /// clears the date, and any other text goes through Convert.ToDateTime, which throws on
            /// text it cannot parse.
            /// </summary>
            public string DtNascimento
            {
                get
                {
                    if (DBNull.Value.Equals(Data_Nascimento) || !Data_Nascimento.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Data_Nascimento.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Data_Nascimento = null;
                    }
                    else
                    {
                        Data_Nascimento = Convert.ToDateTime(value);
                    }
                }
            }

            /// <summary>
            /// Same text conversion as DtNascimento, applied to Abono_Ferias_Fim.
            /// </summary>
            public string DtAbonoFeriasFim
            {
                get
                {
                    if (DBNull.Value.Equals(Abono_Ferias_Fim) || !Abono_Ferias_Fim.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Abono_Ferias_Fim.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Abono_Ferias_Fim = null;
                    }
                    else
                    {
                        Abono_Ferias_Fim = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtAbonoFeriasIni
            {
                get
                {
                    if (DBNull.Value.Equals(Abono_Ferias_Ini) || !Abono_Ferias_Ini.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Abono_Ferias_Ini.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Abono_Ferias_Ini = null;
                    }
                    else
                    {
                        Abono_Ferias_Ini = Convert.ToDateTime(value);
                    }
                }
            }

            /// <summary>
            /// Wraps DataCadastro, the one nullable date that the explicit update in Save leaves
            /// out, so its storage rests on base.Save alone.
            /// </summary>
            public string DtCadastro
            {
                get
                {
                    if (DBNull.Value.Equals(DataCadastro) || !DataCadastro.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.DataCadastro.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        DataCadastro = null;
                    }
                    else
                    {
                        DataCadastro = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtAtestadoMedicoFim
            {
                get
                {
                    if (DBNull.Value.Equals(Atestado_Medico_Fim) || !Atestado_Medico_Fim.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Atestado_Medico_Fim.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Atestado_Medico_Fim = null;
                    }
                    else
                    {
                        Atestado_Medico_Fim = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtAtestadoMedicoIni
            {
                get
                {
                    if (DBNull.Value.Equals(Atestado_Medico_Ini) || !Atestado_Medico_Ini.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Atestado_Medico_Ini.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Atestado_Medico_Ini = null;
                    }
                    else
                    {
                        Atestado_Medico_Ini = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtAvisoPrevio
            {
                get
                {
                    if (DBNull.Value.Equals(Aviso_Previo) || !Aviso_Previo.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Aviso_Previo.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Aviso_Previo = null;
                    }
                    else
                    {
                        Aviso_Previo = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtAdmissao
            {
                get
                {
                    if (DBNull.Value.Equals(Data_Admissao) || !Data_Admissao.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Data_Admissao.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Data_Admissao = null;
                    }
                    else
                    {
                        Data_Admissao = Convert.ToDateTime(value);
                    }
                }
            }

            /// <summary>
            /// A non-empty value here also changes what StatusAdmissao reports, since that getter
            /// depends only on whether Data_Demissao has a value. Clearing it with an empty string
            /// sends the status back to Admitido.
            /// </summary>
            public string DtDemissao
            {
                get
                {
                    if (DBNull.Value.Equals(Data_Demissao) || !Data_Demissao.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Data_Demissao.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Data_Demissao = null;
                    }
                    else
                    {
                        Data_Demissao = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtFeriasInicio
            {
                get
                {
                    if (DBNull.Value.Equals(Ferias_Goz_Ini) || !Ferias_Goz_Ini.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Ferias_Goz_Ini.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Ferias_Goz_Ini = null;
                    }
                    else
                    {
                        Ferias_Goz_Ini = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtFeriasFim
            {
                get
                {
                    if (DBNull.Value.Equals(Ferias_Goz_Fim) || !Ferias_Goz_Fim.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Ferias_Goz_Fim.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Ferias_Goz_Fim = null;
                    }
                    else
                    {
                        Ferias_Goz_Fim = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtHabilitacao
            {
                get
                {
                    if (DBNull.Value.Equals(Habilitacao_Data) || !Habilitacao_Data.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Habilitacao_Data.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Habilitacao_Data = null;
                    }
                    else
                    {
                        Habilitacao_Data = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtVencExameAdmissional
            {
                get
                {
                    if (DBNull.Value.Equals(Venc_Exame_Admissional) || !Venc_Exame_Admissional.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Venc_Exame_Admissional.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Venc_Exame_Admissional = null;
                    }
                    else
                    {
                        Venc_Exame_Admissional = Convert.ToDateTime(value);
                    }
                }
            }

            public string DtVencFerias
            {
                get
                {
                    if (DBNull.Value.Equals(Venc_Ferias) || !Venc_Ferias.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Venc_Ferias.Value.ToString("dd/MM/yyyy");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Venc_Ferias = null;
                    }
                    else
                    {
                        Venc_Ferias = Convert.ToDateTime(value);
                    }
                }
            }

            /// <summary>
            /// The hour wrappers format with 24-hour HH:mm, so the date part is not shown. When set
            /// from a time-only string, Convert.ToDateTime supplies the current date, and Save
            /// writes that full DateTime.
            /// </summary>
            public string HrAlmocoFim
            {
                get
                {
                    if (DBNull.Value.Equals(Hora_Alm_Fim) || !Hora_Alm_Fim.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Hora_Alm_Fim.Value.ToString("HH:mm");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Hora_Alm_Fim = null;
                    }
                    else
                    {
                        Hora_Alm_Fim = Convert.ToDateTime(value);
                    }
                }
            }

            public string HrHoraAlmIni
            {
                get
                {
                    if (DBNull.Value.Equals(Hora_Alm_Ini) || !Hora_Alm_Ini.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Hora_Alm_Ini.Value.ToString("HH:mm");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Hora_Alm_Ini = null;
                    }
                    else
                    {
                        Hora_Alm_Ini = Convert.ToDateTime(value);
                    }
                }
            }

            public string HrHoraFim
            {
                get
                {
                    if (DBNull.Value.Equals(Hora_Fim) || !Hora_Fim.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Hora_Fim.Value.ToString("HH:mm");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Hora_Fim = null;
                    }
                    else
                    {
                        Hora_Fim = Convert.ToDateTime(value);
                    }
                }
            }

            public string HrHoraIni
            {
                get
                {
                    if (DBNull.Value.Equals(Hora_Ini) || !Hora_Ini.HasValue)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return this.Hora_Ini.Value.ToString("HH:mm");
                    }
                }

                set
                {
                    if (value.Length == 0)
                    {
                        Hora_Ini = null;
                    }
                    else
                    {
                        Hora_Ini = Convert.ToDateTime(value);
                    }
                }
            }
            /// <summary>
            /// Payroll amounts are held as decimals, and LoadDefaultValues resets each of them to
            /// 0.
            /// </summary>
            public decimal IRRF { get; set; }

            public decimal ISS { get; set; }

            public decimal PIS { get; set; }
            /// <summary>
            /// LoadDefaultValues does not reset these three fields, so a fresh ficha holds 0, an
            /// empty string and 0 from their initializers.
            /// </summary>
            public int txtNroCalcado = 0;
            public string txtNroCamisa2 = "";
            public int txtNroCalca = 0;
            public decimal Carga_Horaria { get; set; }

            public decimal COFINS { get; set; }

            public decimal Comissao_Perc_Fixa { get; set; }

            public decimal Gr_Insalubridade { get; set; }

            public decimal Gr_Instrucao { get; set; }

            public decimal INSS { get; set; }

            public decimal Nro_Hrs_Mes { get; set; }

            public decimal Nro_Hrs_Semanais { get; set; }

            public decimal Salario { get; set; }

            public decimal Venc_Ferias_Dias { get; set; }

            public decimal vrPensao { get; set; }

            public int Empresa { get; set; }

            public int Usuario { get; set; }

            public int Adic_Noturno { get; set; }

            public int Banco { get; set; }

            /// <summary>
            /// Looked up on every read. Each access opens a DalHelper, queries ListaBancos for the
            /// row whose CodigoBanco equals Banco, and disposes the helper before returning the
            /// NomeBanco value.
            /// </summary>
            public string NomeBanco
            {
                get
                {
                    DalHelper dal = GetDal();
                    var nomebanco = dal.GetData("SELECT NomeBanco FROM ListaBancos WHERE CodigoBanco = " + this.Banco, "NomeBanco", false);
                    dal.Dispose();
                    return nomebanco;
                }
            }

            public int Cargo { get; set; }

            public int Comissao_Fixa_Sel_Box { get; set; }

            public int Nro_Nota { get; set; }

            public int DSR { get; set; }

            public int Estado_Civil { get; set; }

            public int Exame_Admissional { get; set; }

            public int TipoPrestador { get; set; }

            public int Funcao { get; set; }

            public int Login_Sistema { get; set; }

            public int Perioc { get; set; }

            public int Setor { get; set; }

            public int Sexo { get; set; }

            /// <summary>
            /// Int storage for the admission status. It is brought in line with Data_Demissao
            /// whenever StatusAdmissao is read.
            /// </summary>
            public int Status_Admissao { get; set; }

            public int ValeTransp { get; set; }

            public string Nome { get; set; }

            public string Cpf { get; set; }

            public string Rg { get; set; }

            public string UF { get; set; }

            public string Cidade { get; set; }

            public string NomeFantasia { get; set; }

            public string CEP { get; set; }

            public string RazaoSocial { get; set; }

            public string Bairro { get; set; }

            public string Rua { get; set; }

            public string Numero { get; set; }

            public string Compl { get; set; }

            public string Pais { get; set; }

            public string Responsavel { get; set; }

            public string Telefone { get; set; }

            public string Email { get; set; }

            public string ContatoNome { get; set; }

            public string ContatoTel { get; set; }

            public string ContatoNome2 { get; set; }

            public string ContatoTel2 { get; set; }

            public string telefone1 { get; set; }

            public string telefone2 { get; set; }

            public string Observacao { get; set; }

            public string Agencia { get; set; }

            public string Conta { get; set; }

            public string Carteira_Profissional { get; set; }

            public string CBO { get; set; }

            public string Codigo_Barra { get; set; }

            public string Comissao { get; set; }

            public string Ctps { get; set; }

            public string Ctps_serie { get; set; }

            public string Filiacao { get; set; }

            public string Habilitacao { get; set; }

            public string Matricula { get; set; }

            public string PERIC { get; set; }

            public string Reservista { get; set; }

            public string Rg_UF { get; set; }

            public string Senha_Ponto { get; set; }

            public string Tipo_Sanguineo { get; set; }

            public string Tit_Eleitor_Nro { get; set; }

            public string Tit_Eleitor_Secao { get; set; }

            public string Tit_Eleitor_Zona { get; set; }

            /// <summary>
            /// Serialized dependents, in the format of ListaDependentes.ToString. The constructor
            /// parses this text into LstDependentes after a successful load, and Funcionario.Save
            /// refreshes it from the list before saving.
            /// </summary>
            public string Dependentes { get; set; }

            #endregion Propertie

            #region MÉTODOS

            /// <summary>
            /// Three routes end in blank defaults: a null owner, an owner whose Codigo is 0, and an
            /// owner with no ficha row, which shows up as a lookup result of 0 through Fn.CInt.
            /// Otherwise the ficha loads by its own Codigo. Example: an employee with Codigo 12
            /// whose ficha row has Codigo 5 leads to Load(5).
            /// </summary>
            public FichaFuncionario(Funcionario objFunc)
            {
                this.NomeObjeto = "Funcionario";
                this.TableName = "Funcionario";
                this.Struct = this;
                this.funcionario = objFunc;
                this.UsaStructTable = true;

                if (this.funcionario == null)
                {
                    LoadDefaultValues();
                }
                else
                {
                    if (objFunc.Codigo != 0)
                    {
                        DalHelper dal = GetDal();
                        // The ficha's Codigo differs from the employee's, so it is looked up by
                        // CodigoFuncionario in the same table before Load can be called.
                        int codigoficha = Fn.CInt(dal.GetData("select Codigo from " + this.TableName + " where CodigoFuncionario = " + objFunc.Codigo, "Codigo", true));
                        dal.Dispose();
                        if (codigoficha == 0)
                            LoadDefaultValues();
                        else
                        {
                            // Dependents are parsed only when the load succeeds. On failure,
                            // LstDependentes keeps the empty list from its field initializer.
                            bool result = Load(codigoficha);

                            if (result)
                            {
                                //Carrega as listas
                                LstDependentes = new ListaDependentes();
                                LstDependentes.LoadLista(Fn.SetTexto(this.Dependentes));
                            }
                        }
                    }
                    else
                    {
                        LoadDefaultValues();
                    }
                }
            }

            /// <summary>
            /// Created by the field initializer before the constructor body runs, so it is never
            /// null, even for default-valued fichas.
            /// </summary>
            public ListaDependentes LstDependentes = new ListaDependentes();

            /// <summary>
            /// A dependents list whose Indice values are kept equal to list positions, 0 to
            /// Count-1. Add, Remove and RemoveAt hide the List methods with new, so renumbering
            /// happens only when they are called through a ListaDependentes reference. Calls made
            /// through a List&lt;Dependente_Info&gt; or IList reference reach the base methods and
            /// skip it.
            /// </summary>
            public class ListaDependentes : List<Dependente_Info>
            {
                /// <summary>
                /// Every Indice is renumbered after the append, so any Indice the caller placed on
                /// item, such as one from NextIndice, is replaced by its position.
                /// </summary>
                public new void Add(Dependente_Info item)
                {
                    base.Add(item);
                    LoadIndices();
                }

                /// <summary>
                /// Matches by Indice, not by reference: the first entry whose Indice equals
                /// item.Indice is removed. Example: with indices 0, 1 and 2, removing an item that
                /// carries Indice 1 deletes the middle entry, and RemoveAt renumbers the rest to 0
                /// and 1.
                /// </summary>
                public new bool Remove(Dependente_Info item)
                {
                    int i = this.FindIndex(d => d.Indice == item.Indice);
                    this.RemoveAt(i);
                    return true;
                }

                /// <summary>
                /// Renumbers after the removal so the indices stay contiguous.
                /// </summary>
                public new void RemoveAt(int index)
                {
                    base.RemoveAt(index);
                    LoadIndices();
                }

                /// <summary>
                /// Rebuilds the list from text written by ToString. Each entry ends with Fn.VbCrLf
                /// followed by @, so splitting on that separator leaves one trailing piece after
                /// the last entry, and the loop skips it by stopping at Length - 1. Example: two
                /// entries give three pieces, and only pieces 0 and 1 are parsed. Empty text leaves
                /// the list cleared.
                /// </summary>
                public void LoadLista(string txtLista)
                {
                    this.Clear();
                    if (txtLista.Length == 0)
                        return;

                    string[] itens = txtLista.Split(new string[] { Fn.VbCrLf + "@" }, System.StringSplitOptions.None);

                    for (int i = 0; i < itens.Length - 1; i++)
                    {
                        //int indice/-/nome/-/IR/-/SF/-/DtNascimento
                        string[] comp = itens[i].Split(new string[] { ";" }, System.StringSplitOptions.None);
                        // Field 0 is not read: the Indice comes from LoadIndices after the loop. A
                        // date field that Fn.isDate rejects becomes null instead of throwing.
                        var dependente = new Dependente_Info();
                        dependente.Nome = comp[1];
                        dependente.DtNascimento = Fn.isDate(comp[4]) == false ? (System.DateTime?)null : Convert.ToDateTime(comp[4]);
                        dependente.IR = comp[2];
                        dependente.SF = comp[3];
                        // base.Add is used so indices are not recomputed for every item. A single
                        // LoadIndices call follows the loop.
                        base.Add(dependente);
                    }
                    LoadIndices();
                }

                /// <summary>
                /// Writes each entry as Indice;Nome;IR;SF;date followed by Fn.VbCrLf and @, with
                /// the date as dd/MM/yyyy or empty. Semicolons and @ are stripped from the three
                /// text fields so they cannot break LoadLista's splits. Example: Indice 0, Nome
                /// "A;B", IR "C", SF "D" and no date give "0;AB;C;D;" plus the separator.
                /// </summary>
                public override string ToString()
                {
                    StringBuilder texto = new StringBuilder();
                    for (int i = 0; i <= Count - 1; i++)
                    {
                        texto.Append(this[i].Indice + ";");
                        texto.Append(this[i].Nome.Replace(";", string.Empty).Replace("@", string.Empty) + ";");
                        texto.Append(this[i].IR.Replace(";", string.Empty).Replace("@", string.Empty) + ";");
                        texto.Append(this[i].SF.Replace(";", string.Empty).Replace("@", string.Empty) + ";");
                        texto.Append(!this[i].DtNascimento.HasValue ? string.Empty : this[i].DtNascimento.Value.ToString("dd/MM/yyyy"));
                        texto.Append(Fn.VbCrLf + "@");
                    }
                    return texto.ToString();
                }

                /// <summary>
                /// Assigns positions 0 to Count-1 in list order.
                /// </summary>
                protected void LoadIndices()
                {
                    int contador = 0;
                    for (int i = 0; i < Count; i++)
                    {
                        this[i].Indice = contador;
                        contador++;
                    }
                }

                /// <summary>
                /// Returns one more than the largest Indice, counting from a floor of 0. While
                /// LoadIndices keeps indices at their positions, this equals Count for a non-empty
                /// list, and an empty list gives 1. Example: indices 0, 1 and 2 give 3.
                /// </summary>
                public int NextIndice()
                {
                    int Maior = 0;
                    for (int i = 0; i < Count; i++)
                    {
                        if (this[i].Indice > Maior)
                            Maior = this[i].Indice;
                    }

                    return Maior + 1;
                }
            }

            /// <summary>
            /// One dependent row. Indice is only a position and is not read back from the stored
            /// text, while Nome, IR and SF are kept as entered apart from the separators stripped
            /// on serialization.
            /// </summary>
            public class Dependente_Info
            {
                /// <summary>Indices Auxiliar pra Grid</summary>
                public int Indice { get; set; }

                public string Nome { get; set; }

                public string IR { get; set; }

                public string SF { get; set; }

                public Nullable<DateTime> DtNascimento { get; set; }
            }

            /// <summary>
            /// Resets every persisted field to null, zero or empty. The final StatusAdmissao
            /// assignment goes through the setter and leaves Status_Admissao at Admitido (0).
            /// LstDependentes is not cleared here.
            /// </summary>
            public void LoadDefaultValues()
            {
                DataCadastro = null;
                Abono_Ferias_Fim = null;
                Abono_Ferias_Ini = null;
                Atestado_Medico_Fim = null;
                Atestado_Medico_Ini = null;
                Aviso_Previo = null;
                Data_Admissao = null;
                Data_Demissao = null;
                Data_Nascimento = null;
                Ferias_Goz_Fim = null;
                Ferias_Goz_Ini = null;
                Habilitacao_Data = null;
                Venc_Exame_Admissional = null;
                Venc_Ferias = null;
                Hora_Alm_Fim = null;
                Hora_Alm_Ini = null;
                Hora_Fim = null;
                Hora_Ini = null;
                IRRF = 0;
                ISS = 0;
                PIS = 0;
                Carga_Horaria = 0;
                COFINS = 0;
                Comissao_Perc_Fixa = 0;
                Gr_Insalubridade = 0;
                Gr_Instrucao = 0;
                INSS = 0;
                Nro_Hrs_Mes = 0;
                Nro_Hrs_Semanais = 0;
                Salario = 0;
                Venc_Ferias_Dias = 0;
                vrPensao = 0;
                Empresa = 0;
                Usuario = 0;
                Adic_Noturno = 0;
                Banco = 0;
                Cargo = 0;
                Comissao_Fixa_Sel_Box = 0;
                Nro_Nota = 0;
                DSR = 0;
                Estado_Civil = 0;
                Exame_Admissional = 0;
                TipoPrestador = 0;
                Funcao = 0;
                Login_Sistema = 0;
                Perioc = 0;
                Setor = 0;
                Sexo = 0;
                Status_Admissao = 0;
                ValeTransp = 0;
                Nome = string.Empty;
                Cpf = string.Empty;
                Rg = string.Empty;
                UF = string.Empty;
                Cidade = string.Empty;
                NomeFantasia = string.Empty;
                CEP = string.Empty;
                RazaoSocial = string.Empty;
                Bairro = string.Empty;
                Rua = string.Empty;
                Numero = string.Empty;
                Compl = string.Empty;
                Pais = string.Empty;
                Responsavel = string.Empty;
                Telefone = string.Empty;
                Email = string.Empty;
                ContatoNome = string.Empty;
                ContatoTel = string.Empty;
                ContatoNome2 = string.Empty;
                ContatoTel2 = string.Empty;
                telefone1 = string.Empty;
                telefone2 = string.Empty;
                Observacao = string.Empty;
                Agencia = string.Empty;
                Conta = string.Empty;
                Carteira_Profissional = string.Empty;
                CBO = string.Empty;
                Codigo_Barra = string.Empty;
                Comissao = string.Empty;
                Ctps = string.Empty;
                Ctps_serie = string.Empty;
                Filiacao = string.Empty;
                Habilitacao = string.Empty;
                Matricula = string.Empty;
                PERIC = string.Empty;
                Reservista = string.Empty;
                Rg_UF = string.Empty;
                Senha_Ponto = string.Empty;
                Tipo_Sanguineo = string.Empty;
                Tit_Eleitor_Nro = string.Empty;
                Tit_Eleitor_Secao = string.Empty;
                Tit_Eleitor_Zona = string.Empty;
                StatusAdmissao = statusAdmissao.Admitido;
                Dependentes = string.Empty;
            }



            /// <summary>
            /// Reads the photo column of the funcionario row whose codigo is this ficha's Codigo.
            /// Any exception, such as no row or a null column that cannot be cast to byte[], is
            /// caught and returns Fn.ImagemNaoCadastrada(), and an empty array is replaced the same
            /// way.
            /// </summary>
            public byte[] GetFotoFuncionario()
            {
                try
                {
                    byte[] imagem = null;
                    DalHelper dal = GetDal();
                    // Uses this ficha's Codigo, the key found in the constructor, not
                    // CodigoFuncionario.
                    DataTable DT = dal.ExecuteDataTable("select Foto_Funcionario from funcionario where codigo = " + this.Codigo);
                    if (DT.Rows[0] == null)
                    {
                        imagem = Fn.ImagemNaoCadastrada();
                    }
                    imagem = (byte[])DT.Rows[0].ItemArray[0];
                    if (imagem.Length == 0)
                    {
                        imagem = Fn.ImagemNaoCadastrada();
                    }
                    DT.Dispose();
                    dal.Dispose();
                    return imagem;
                }
                catch (Exception)
                {
                    return Fn.ImagemNaoCadastrada();
                }
            }

            public void UpdateFotoFuncionario(Image Imagem)
            {
                if (this.Codigo == 0)
                {
                    return;
                }
                byte[] imagemStream = ClassesApoio.Fn.ImageToStream(Imagem);

                DalHelper dal = GetDal();
                dal.ExecuteNonQuery("update funcionario set Foto_Funcionario = @imgLogo where codigo = " + this.Codigo, CommandType.Text, dal.CriarParametro("@imgLogo", DbType.Binary, imagemStream));
                dal.Dispose();
            }


            /// <summary>
            /// Same read and fallback as GetFotoFuncionario, applied to the Imagem_Assinatura
            /// column.
            /// </summary>
            public byte[] GetImagemAssinatura()
            {
                try
                {
                    byte[] imagem = null;
                    DalHelper dal = GetDal();
                    DataTable DT = dal.ExecuteDataTable("select Imagem_Assinatura from funcionario where codigo = " + this.Codigo);
                    if (DT.Rows[0] == null)
                    {
                        imagem = Fn.ImagemNaoCadastrada();
                    }
                    imagem = (byte[])DT.Rows[0].ItemArray[0];
                    if (imagem.Length == 0)
                    {
                        imagem = Fn.ImagemNaoCadastrada();
                    }
                    DT.Dispose();
                    dal.Dispose();
                    return imagem;
                }
                catch (Exception)
                {
                    return Fn.ImagemNaoCadastrada();
                }
            }

            /// <summary>
            /// Same guard and binary update as UpdateFotoFuncionario, writing Imagem_Assinatura
            /// instead.
            /// </summary>
            public void UpdateImagemAssinatura(Image Imagem)
            {
                if (this.Codigo == 0)
                {
                    return;
                }
                byte[] imagemStream = ClassesApoio.Fn.ImageToStream(Imagem);

                DalHelper dal = GetDal();
                dal.ExecuteNonQuery("update funcionario set Imagem_Assinatura = @imgLogo where codigo = " + this.Codigo, CommandType.Text, dal.CriarParametro("@imgLogo", DbType.Binary, imagemStream));
                dal.Dispose();
            }

            /// <summary>
            /// After base.Save succeeds and the ficha has a Codigo, a second UPDATE writes 17 of
            /// the nullable date fields, every one except DataCadastro, as DbType.DateTime
            /// parameters to the row whose codigo is this Codigo. The update's outcome is not
            /// checked, so the returned value is the base save result.
            /// </summary>
            public override bool Save()
            {
                bool result = base.Save();
                // Skipped when base.Save fails or leaves Codigo at 0, so the update never targets
                // a zero code.
                if (result && this.Codigo != 0)
                {
                    //Faço por aqui por conta que o social já faz  algumas coisinhas no próprio objeto

                    //Altero somente os campos da ficha porque esse campo está inseri no save do objeto pai

                    StringBuilder str = new StringBuilder();
                    str.Append(" update Funcionario set  ");

                    str.Append(" Abono_Ferias_Fim = @Abono_Ferias_Fim, ");
                    str.Append(" Abono_Ferias_Ini = @Abono_Ferias_Ini, ");
                    str.Append(" Atestado_Medico_Fim = @Atestado_Medico_Fim, ");
                    str.Append(" Atestado_Medico_Ini = @Atestado_Medico_Ini, ");
                    str.Append(" Aviso_Previo = @Aviso_Previo, ");

                    str.Append(" Data_Admissao = @Data_Admissao, ");
                    str.Append(" Data_Demissao = @Data_Demissao, ");
                    str.Append(" Data_Nascimento = @Data_Nascimento, ");
                    str.Append(" Ferias_Goz_Fim = @Ferias_Goz_Fim, ");

                    str.Append(" Ferias_Goz_Ini = @Ferias_Goz_Ini, ");
                    str.Append(" Habilitacao_Data = @Habilitacao_Data, ");

                    str.Append(" Hora_Alm_Fim = @Hora_Alm_Fim, ");

                    str.Append(" Hora_Alm_Ini = @Hora_Alm_Ini, ");
                    str.Append(" Hora_Fim = @Hora_Fim, ");

                    str.Append(" Hora_Ini = @Hora_Ini, ");

                    str.Append(" Venc_Exame_Admissional = @Venc_Exame_Admissional, ");
                    // The last assignment has no trailing comma before the where clause, so new
                    // columns must be added above it, each with its own comma.
                    str.Append(" Venc_Ferias = @Venc_Ferias ");

                    str.Append(" where codigo = " + this.Codigo + "");

                    DalHelper dal = GetDal();
                    // Parameter names must match the placeholders in the SQL text above, and each
                    // value is passed as the nullable field itself.
                    dal.ExecuteNonQuery(str.ToString(), CommandType.Text
                        , dal.CriarParametro("@Abono_Ferias_Fim", System.Data.DbType.DateTime, Abono_Ferias_Fim)
                        , dal.CriarParametro("@Abono_Ferias_Ini", System.Data.DbType.DateTime, Abono_Ferias_Ini)
                        , dal.CriarParametro("@Atestado_Medico_Fim", System.Data.DbType.DateTime, Atestado_Medico_Fim)
                        , dal.CriarParametro("@Atestado_Medico_Ini", System.Data.DbType.DateTime, Atestado_Medico_Ini)
                        , dal.CriarParametro("@Aviso_Previo", System.Data.DbType.DateTime, Aviso_Previo)

                     , dal.CriarParametro("@Data_Admissao", System.Data.DbType.DateTime, Data_Admissao)
                        , dal.CriarParametro("@Data_Demissao", System.Data.DbType.DateTime, Data_Demissao)
                        , dal.CriarParametro("@Data_Nascimento", System.Data.DbType.DateTime, Data_Nascimento)
                        , dal.CriarParametro("@Ferias_Goz_Fim", System.Data.DbType.DateTime, Ferias_Goz_Fim)

                     , dal.CriarParametro("@Ferias_Goz_Ini", System.Data.DbType.DateTime, Ferias_Goz_Ini)
                        , dal.CriarParametro("@Habilitacao_Data", System.Data.DbType.DateTime, Habilitacao_Data)

                     , dal.CriarParametro("@Hora_Alm_Fim", System.Data.DbType.DateTime, Hora_Alm_Fim)

                     , dal.CriarParametro("@Hora_Alm_Ini", System.Data.DbType.DateTime, Hora_Alm_Ini)
                        , dal.CriarParametro("@Hora_Fim", System.Data.DbType.DateTime, Hora_Fim)

                     , dal.CriarParametro("@Hora_Ini", System.Data.DbType.DateTime, Hora_Ini)

                     , dal.CriarParametro("@Venc_Exame_Admissional", System.Data.DbType.DateTime, Venc_Exame_Admissional)
                        , dal.CriarParametro("@Venc_Ferias", System.Data.DbType.DateTime, Venc_Ferias));
                }
                return result;
            }
            #endregion
        }
    }
}

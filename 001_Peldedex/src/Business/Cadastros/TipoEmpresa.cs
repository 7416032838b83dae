/*
 * Company roles with explicit codes; Empresa is 0, the value an unset field holds.
 */
namespace Peldedex.Business.Cadastros
{
    public enum TipoEmpresa
    {
        Cliente =1,
        Fornecedor = 2,
        Transportador = 3,
        Empresa = 0,
        Prestador = 5,
        Colaborador = 4,
        Funcionario = 6
    }
}

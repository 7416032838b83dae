/*
 * Service provider kinds; Colaborador 4 and Prestador 5 match the same names' numbers in
 * TipoEmpresa.
 */
namespace Peldedex.Business.Cadastros
{
    public enum TipoPrestServico
    {
        CadastroRT = 0,
        Clientes = 1,
        Colaborador =4,
        Prestador = 5
    }
}

/*
 * Person type codes; no member is 0, so a default value matches neither.
 */
namespace Peldedex.Business.Cadastros
{
    public enum TipoPessoa
    {
        Física = 1 ,
        Jurídica = 2
    }
}

/*
 * Checks the exact URL that a new ListaWebservices returns from RetornaUrl for two sets of four
 * string arguments.
 */
using MileLor;
using Xunit;

namespace Enterprise.Tests
{
    public class WebservicesTests
    {
        [Fact]
        public void RetornaUrl_falls_back_to_an_older_version_of_the_same_state()
        {
            // Each test builds its own ListaWebservices, so neither case depends on state left by
            // the other.
            var url = new ListaWebservices().RetornaUrl("2", "sp", "NfeRecepcao", "4.00");
            Assert.Equal("https://homologacao.nfe.fazenda.sp.gov.br/nfeweb/services/NfeRecepcao2.asmx", url);
        }

        [Fact]
        public void A_state_served_by_SVRS_reads_its_own_row_for_a_service_SVRS_lacks()
        {
            var url = new ListaWebservices().RetornaUrl("1", "RJ", "NfeDownloadNF", "3.10");
            Assert.Equal("https://www.nfe.fazenda.gov.br/NfeDownloadNF/NfeDownloadNF.asmx", url);
        }
    }
}

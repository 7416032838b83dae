/*
 * Fetches an NF-e transmission list from a server and publishes it in the static Config property.
 * The user overload builds a month-to-date query for the user's first company, and the config
 * overload sends the request, fills the config with data or an error, then clears each item's
 * Checked flag.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Peldedex.Servicos;
using static Peldedex.Servicos.ListaTransmissaoNFe;

namespace Peldedex.UI.Fiscal.NFe
{
    public static class Lista
    {

		public static bool inProcess = false;

		public static ListaTransmissaoNFeConfig Config { get; set; }

		public static void AtualizaLista(UserDefinition user)
		{
			ListaTransmissaoNFeConfig config = new ListaTransmissaoNFeConfig() { userHash = user.ID };

			config.Empresa = user.Empresas[0].Codigo;
			// On 17 March this gives 1 March to 17 March, both at midnight, because the time of
			// day is dropped.
			config.DataInicio = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
			config.DataFim = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

			AtualizaLista(config);
		}
		public static void AtualizaLista(ListaTransmissaoNFeConfig config)
		{
			inProcess = true;

			try
			{
				ServerRequest request = new ServerRequest(config);

				request.Encode = Encoding.UTF8;
				request.SetTimeOut(15); //15 segundos

				string receive = request.GetJsonResponse(config);

				// An empty response means the request failed, so its error text is kept instead of
				// parsing JSON.
				if (receive.Length == 0)
				{
					config.Erro = request.Erro;
				}
				else
					config.LoadFromJson(receive);
			}
			catch(Exception ex)
			{
				config.Erro = ex.Message;
				
			}
			// This runs after the catch block, so the flag is also reset when the request throws.
			inProcess = false;

			if (config.Erro.Length > 0 && config.Dados.Count == 0)
			{
				Config = config;
				return;
			}
			foreach (NFeData nfe in config.Dados)
				nfe.Checked = false;

			Config = config;
		}

    }
}

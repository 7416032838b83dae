/*
 * Wraps one MDFe document (DocMDFe) and its AcoesMDFeConfig record (Config), and drives the
 * document through signing, transmission, authorization, closing, cancellation and DAMDFE export.
 * Config is the shared state: Situacao holds the status, Erro holds the last error, and it also
 * carries the XML, protocols and lot data. Most operations clear Config.Erro first and report
 * failure by returning false with a message left in Erro. TransmitirMDFe signs and sends a lot,
 * saves the Enviado state, waits, then calls ObterAutorizacaoMDFe, which builds the mdfeProc XML,
 * stores it and marks the document Autorizado. EncerrarMDFe and the cancel path call the NFe
 * service, append the returned event with ArmazenaEvento, then record the new status in the
 * NFE_MDFe row keyed by Codigo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using static Peldedex.Servicos.AcoesMDFe;
using NFe.Settings;
using MileLor;

namespace Peldedex.Business.NFe
{
	public class MDFe
	{
		/// <summary>
		/// The numeric values are persisted as codStatus and cSitMDFe, so member order is
		/// meaningful: Salvo is 0 and Encerrado is 5.
		/// </summary>
		public enum StatusMDFe
		{
			Salvo,
			Erro,
			Enviado,
			Autorizado,
			Cancelado,
			Encerrado
		}

		/// <summary>
		/// Cached plate of the traction vehicle; an empty string means it has not been resolved
		/// yet.
		/// </summary>
		private string txPlaca = string.Empty;

		/// <summary>
		/// Config must not be null; SetNullables runs before the instance keeps the record, and any
		/// previous error text is discarded.
		/// </summary>
		public MDFe(AcoesMDFeConfig cfg)
		{
			cfg.SetNullables();
			Config = cfg;
			Config.Erro = string.Empty;
		}

		/// <summary>
		/// Key of the NFE_MDFe row that every SELECT and UPDATE in this class targets.
		/// </summary>
		public int Codigo
		{
			get
			{
				return Config.Codigo;
			}
		}

		public string XSDFile()
		{
			FolderInfo Empresa = NFeAux.GetFolders(Config.Empresa);
			return Empresa.PastaSchemas + "\\MDFe\\mdfe_v3.00.xsd";
		}

		/// <summary>
		/// xsdPath is appended to PastaSchemas as given, so it needs a leading separator like the
		/// default "\\MDFe\\mdfe_v3.00.xsd"; null or empty falls back to that default.
		/// </summary>
		public string XSDFile(string xsdPath)
		{
			if (string.IsNullOrEmpty(xsdPath))
			{
				return XSDFile();
			}
			FolderInfo Empresa = NFeAux.GetFolders(Config.Empresa);
			return Empresa.PastaSchemas + xsdPath;
		}

		public AcoesMDFeConfig Config { get; set; }

		/// <summary>
		/// Like the other document accessors except Modal, this requires DocMDFe to be loaded.
		/// </summary>
		public DateTime dtEmissao
		{
			get
			{
				return DocMDFe.Ide.dhEmi;
			}
		}

		public string chMDFe
		{
			get
			{
				return DocMDFe.Chave;
			}
			set
			{
				DocMDFe.Chave = value;
			}
		}

		public int NroMDFe
		{
			get
			{
				return DocMDFe.Ide.nMDF;
			}
			set
			{
				DocMDFe.Ide.nMDF = value;
			}
		}

		public string Serie
		{
			get
			{
				return DocMDFe.Ide.serie.ToString();
			}
			set
			{
				DocMDFe.Ide.serie = Fn.CInt(value);
			}
		}

		/// <summary>
		/// With no document, reads report Rodoviário, and setting a value creates an empty
		/// DocumentoMDFe, so the modal can be chosen before any XML is loaded.
		/// </summary>
		public DadosMDFe.TModalMD Modal
		{
			get
			{
				if (DocMDFe != null)
				{
					return DocMDFe.Ide.modal;
				}
				return DadosMDFe.TModalMD.Rodoviário;
			}
			set
			{
				if (DocMDFe == null)
				{
					DocMDFe = new DocumentoMDFe();
				}
				DocMDFe.Ide.modal = value;
			}
		}

		public int CodModalidade
		{
			get
			{
				return (int)Modal;
			}
		}

		public string Modalidade
		{
			get
			{
				return Modal.ToString();
			}
		}

		public DocumentoMDFe DocMDFe { get; set; }

		/// <summary>
		/// Setting this only changes Config.Situacao in memory; AlteraStatus or Update are what
		/// write it to the database.
		/// </summary>
		public StatusMDFe Status
		{
			get
			{
				return Config.Situacao;
			}
			set
			{
				Config.Situacao = value;
			}
		}

		public string txtStatus
		{
			get
			{
				return Status.ToString();
			}
		}

		/// <summary>
		/// Depends only on ProtocoloAut having text after Fn.SetTexto, not on Status.
		/// </summary>
		public bool IsAutorizado
		{
			get
			{
				if (Fn.SetTexto(DocMDFe.ProtocoloAut).Length == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool IsCancelado
		{
			get
			{
				if (Fn.SetTexto(DocMDFe.ProtocoloCancelamento).Length == 0)
				{
					return false;
				}
				return true;
			}
		}

		public bool LoadFromXml(FileInfo arquivoXml)
		{
			return LoadFromXml(File.ReadAllText(arquivoXml.FullName, Encoding.UTF8));
		}

		/// <summary>
		/// DocMDFe is replaced before parsing, so after a failure the previous document is gone and
		/// a partly read one remains. Errors are reported either through DocMDFe.Erro or through a
		/// thrown exception.
		/// </summary>
		public bool LoadFromXml(string xml)
		{
			Config.Erro = string.Empty;
			DocMDFe = new DocumentoMDFe();
			try
			{
				DocMDFe.LerXml(xml);
				if (DocMDFe.Erro.Length > 0)
				{
					Config.Erro = "Não foi possível carregar o xml. Motivo:" + DocMDFe.Erro;
					return false;
				}
			}
			catch (Exception ex)
			{
				Config.Erro = "Não Foi Possível Carregar o XML. Motivo: " + ex.Message;
				return false;
			}
			return true;
		}

		public void VisualizarDanfe()
		{
		}

		/// <summary>
		/// Suggests the file name DAMDFE_&lt;NroMDFe&gt;.pdf; for example, number 57 in the chosen
		/// folder gives "&lt;folder&gt;\DAMDFE_57.pdf". If the dialog is cancelled, the method
		/// returns an empty string.
		/// </summary>
		public string ExportarDanfe()
		{
			string path = "DAMDFE_" + NroMDFe + ".pdf";
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.ShowNewFolderButton = true;
			dlg.RootFolder = Environment.SpecialFolder.Personal;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				path = dlg.SelectedPath + "\\" + path;
				return ExportarDanfe(path);
			}
			return string.Empty;
		}

		/// <summary>
		/// Copies Config.NumeroProtocolo into the document before rendering so the protocol appears
		/// on the DAMDFE; the Cancelada flag is set only when Status is Cancelado.
		/// </summary>
		public string ExportarDanfe(string path)
		{
			DocMDFe.ProtocoloAut = Config.NumeroProtocolo;
			bool Cancelada = Status == StatusMDFe.Cancelado;
			MDFeDanfe D = DocMDFe.CriaDAMDFE(path, MDFeDanfe.TipoImpressao.Pdf, Fn.DiretorioAplicacao + "\\NFe\\logo.jpg", Fn.GetUser().Config.Parametros.MODELO_FONTE_RELATORIO, Cancelada);
			return D.ExportaRelatorio(path);
		}

		/// <summary>
		/// Encerrado and Enviado are refused with a message, and only Autorizado goes on to SEFAZ.
		/// Salvo, Erro and Cancelado return false with Erro left empty.
		/// </summary>
		public bool CancelarMDFe()
		{
			Config.Erro = string.Empty;
			if (Status == StatusMDFe.Encerrado)
			{
				Config.Erro = "Não é possível excluir um documento encerrado!";
				return false;
			}
			if (Status == StatusMDFe.Enviado)
			{
				Config.Erro = "Não é possível excluir um documento com o status Enviado. É necessário re-transmitir novamente!";
				return false;
			}
			if (Status == StatusMDFe.Autorizado)
			{
				return ExcluirSEFAZ();
			}
			return false;
		}

		/// <summary>
		/// Reads the stored XmlDanfe column rather than Config.XML. It returns true only when the
		/// retEventoMDFe data gives tpEvento 110112, cStat 135 and xEvento "encerramento", compared
		/// case-insensitively; an empty or unparsable column returns false.
		/// </summary>
		public bool IsEncerrado()
		{
			string XML_Danfe = Fn.GetData("SELECT XmlDanfe FROM NFE_MDFe WHERE Codigo = " + Codigo, "XmlDanfe", false);
			if (XML_Danfe.Length == 0)
			{
				return false;
			}
			XmlDocument xml = new XmlDocument();
			try
			{
				xml.LoadXml(XML_Danfe);
			}
			catch (Exception)
			{
				return false;
			}
			string txtEvento = string.Empty;
			XmlNodeList infProt = xml.GetElementsByTagName("retEventoMDFe");
			if (infProt != null)
			{
				txtEvento = Fn.LerNodeInfoProt(infProt, "xEvento").ToLower();
				string tpEvento = Fn.LerNodeInfoProt(infProt, "tpEvento").ToLower();
				string cStat = Fn.LerNodeInfoProt(infProt, "cStat").ToLower();
				if (tpEvento.Equals("110112") && cStat.Equals("135") && txtEvento.ToLower().Equals("encerramento"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only an Autorizado document can be closed. If ProtocoloAut is empty, the protocol stored
		/// in Config is used. The service returns the path of a response file on success and
		/// message text otherwise.
		/// </summary>
		public bool EncerrarMDFe()
		{
			if (Status != StatusMDFe.Autorizado)
			{
				Config.Erro = "Não é possível Encerrar um Documento com Status " + Status.ToString();
				return false;
			}
			Config.Erro = string.Empty;
			NFeAux NFe = new NFeAux(Fn.GetUser().GetEmpresa(Config.Empresa));
			if (string.IsNullOrEmpty(DocMDFe.ProtocoloAut))
			{
				DocMDFe.ProtocoloAut = Config.NumeroProtocolo;
			}
			string txRetorno = NFe.NFe.EncerrarMDFe(DocMDFe, Config.cUFDescarga, Config.cMunDescarga);
			if (!isArquivo(txRetorno))
			{
				Config.Erro = txRetorno;
				return false;
			}
			// The event must be stored first, because IsEncerrado reads the XmlDanfe column that
			// ArmazenaEvento writes. If the event is not recognized as a closing, the status is
			// rewritten as Autorizado and false is returned with Erro empty.
			ArmazenaEvento(txRetorno);
			if (!IsEncerrado())
			{
				AlteraStatus(StatusMDFe.Autorizado);
				return false;
			}
			AlteraStatus(StatusMDFe.Encerrado);
			return true;
		}

		/// <summary>
		/// Runs two independent steps. First it saves Config.XML as &lt;Chave&gt;-procMDFe.xml in
		/// the FTP authorized folder, replacing any earlier file, and ignores failures. Then it
		/// posts Config to the server: an empty reply stores the request error and calls
		/// TransmitirDepois, while any other reply is loaded back into Config.
		/// </summary>
		protected void ArmazenarArquivoDistribuicao()
		{
			try
			{
				if (!string.IsNullOrEmpty(Config.XML))
				{
					FolderInfo pastas = NFeAux.GetFolders(Config.Empresa);
					FileInfo AutXML = new FileInfo(pastas.FTPPastaAutorizados + "\\" + Config.Chave + "-procMDFe.xml");
					Fn.ExcluiArquivo(AutXML.FullName);
					XmlDocument Xml = new XmlDocument();
					Xml.LoadXml(Config.XML);
					Xml.Save(AutXML.FullName);
				}
			}
			catch (Exception)
			{
			}
			try
			{
				Config.userHash = Fn.User.ID;
				Config.Acao = AcoesMDFeConfig.TpAcao.ArmazenarArquivoDistribuicao;
				ServerRequest request = new ServerRequest(Config);
				request.Encode = Encoding.UTF8;
				request.SetTimeOut(15);
				string txResult = request.GetJsonResponse(Config);
				if (txResult.Length == 0)
				{
					Config.Erro = request.Erro;
					Config.TransmitirDepois();
				}
				else
				{
					Config.LoadFromJson(txResult);
				}
			}
			catch (Exception ex2)
			{
				Config.Erro = ex2.Message;
			}
		}

		/// <summary>
		/// Separates service success, which is the path of an existing file, from an error message;
		/// text that cannot form a path throws and yields false.
		/// </summary>
		protected bool isArquivo(string texto)
		{
			try
			{
				FileInfo f = new FileInfo(texto);
				if (f.Exists)
				{
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Polls the lot result using the receipt and lot number held in Config. A reply that is
		/// not a file sets both Status and the stored row to Erro and keeps the reply in xJust.
		/// </summary>
		public bool ObterAutorizacaoMDFe()
		{
			NFeAux NFe = new NFeAux(Fn.GetUser().GetEmpresa(Config.Empresa));
			DocMDFe.NroProtocoloLote = Config.NroProtocoloLote;
			DocMDFe.NroLote = Config.NroLote;
			string txtRetorno = NFe.NFe.NfeRetRecepcaoMDFe(DocMDFe);
			if (!isArquivo(txtRetorno))
			{
				Config.Erro = txtRetorno;
				Status = StatusMDFe.Erro;
				Config.xJust = "Resultado Processamento Lote:" + txtRetorno;
				AlteraStatus(StatusMDFe.Erro);
				return false;
			}
			XmlDocument Ret = new XmlDocument();
			Ret.Load(txtRetorno);
			XmlNodeList infProt = Ret.GetElementsByTagName("infProt");
			XmlNodeList protMDFe = Ret.GetElementsByTagName("protMDFe");
			if (infProt != null)
			{
				Config.xJust = Fn.LerNodeInfoProt(infProt, "xMotivo");
				Config.NumeroProtocolo = Fn.LerNodeInfoProt(infProt, "nProt");
				XmlDocument doc2 = new XmlDocument();
				doc2.LoadXml(Config.XML);
				// Prefers the MDFe element already held in Config.XML, such as the signed lot
				// saved by TransmitirMDFe, and otherwise regenerates it with DocMDFe.GeraXml.
				XmlNodeList mdfe = doc2.GetElementsByTagName("MDFe");
				bool GerarRecebedor = false;
				if (mdfe != null && mdfe.Count > 0)
				{
					GerarRecebedor = true;
				}
				if (!GerarRecebedor)
				{
					doc2 = new XmlDocument();
					doc2.LoadXml(DocMDFe.GeraXml());
					mdfe = doc2.GetElementsByTagName("MDFe");
				}
				GerarRecebedor = false;
				// protMDFe is added only when the reply contains one; its inner XML is wrapped in
				// a new protMDFe element in the document namespace.
				if (protMDFe != null && protMDFe.Count > 0)
				{
					GerarRecebedor = true;
				}
				StringBuilder sb = new StringBuilder();
				sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
				sb.Append("<mdfeProc xmlns=\"" + DocMDFe.targetNamespace + "\" versao=\"1.00\">");
				sb.Append(mdfe[0].OuterXml);
				if (GerarRecebedor)
				{
					sb.Append("<protMDFe versao=\"1.00\" xmlns=\"" + DocMDFe.targetNamespace + "\">");
					sb.Append(protMDFe[0].InnerXml);
					sb.Append("</protMDFe>");
				}
				sb.Append("</mdfeProc>");
				Config.XML = sb.ToString();
				// Both XmlDanfe and XmlDocumento receive the same mdfeProc text.
				Fn.ExecuteCommand("UPDATE NFE_MDFe SET  XmlDanfe = @XmlDanfe, XmlDocumento = @XmlDocumento WHERE Codigo = " + Codigo, Fn.CriarParametro("@XmlDanfe", DbType.String, sb.ToString()), Fn.CriarParametro("@XmlDocumento", DbType.String, sb.ToString()));
			}
			// Once a reply file exists, the document is marked Autorizado; the reply's xMotivo is
			// kept only in xJust.
			ArmazenarArquivoDistribuicao();
			AlteraStatus(StatusMDFe.Autorizado);
			return true;
		}

		/// <summary>
		/// Writes the status text and numeric code together; codStatus and cSitMDFe get the same
		/// value, for example 4 for Cancelado.
		/// </summary>
		public void AlteraStatus(StatusMDFe status)
		{
			Status = status;
			string txt = "UPDATE NFE_MDFe SET txtStatus = @txtStatus, codStatus = @codStatus, \r\ncSitMDFe = @cSitMDFe, txtSitMDFe = @txtSitMDFe\r\nWHERE Codigo = " + Codigo;
			Fn.ExecuteCommand(txt, Fn.CriarParametro("@txtStatus", DbType.String, txtStatus), Fn.CriarParametro("@codStatus", DbType.Int32, (int)Status), Fn.CriarParametro("@cSitMDFe", DbType.Int32, (int)Status), Fn.CriarParametro("@txtSitMDFe", DbType.String, Config.Situacao.ToString()));
		}

		/// <summary>
		/// Autorizado, Cancelado and Encerrado documents are refused. Enviado skips resending and
		/// only polls for authorization, so a lot that was already sent is not transmitted twice.
		/// </summary>
		public bool TransmitirMDFe(int nroLote)
		{
			Config.Erro = string.Empty;
			if (Status == StatusMDFe.Autorizado || Status == StatusMDFe.Cancelado || Status == StatusMDFe.Encerrado)
			{
				Config.Erro = "Documento não pode ser transmitido. Motivo: O mesmo encontra-se " + Status.ToString().ToUpper();
				return false;
			}
			if (Status == StatusMDFe.Enviado)
			{
				return ObterAutorizacaoMDFe();
			}
			DocMDFe.NroLote = nroLote;
			Config.NroLote = DocMDFe.NroLote;
			NFeAux NFe = new NFeAux(Fn.GetUser().GetEmpresa(Config.Empresa));
			string arquivo = NFe.NFe.AssinarMDFe(DocMDFe);
			// Signing success is recognized by its marker text; what remains after removing the
			// marker is the signed file path.
			if (!arquivo.Contains("Arquivo Assinado com sucesso:"))
			{
				Config.Erro = "Erro ao assinar o arquivo xml " + arquivo;
				return false;
			}
			arquivo = arquivo.Replace("Arquivo Assinado com sucesso:", string.Empty).Trim();
			Config.Arquivo = arquivo;
			Config.LerXML(arquivo);
			ObterUrlConsulta(arquivo);
			arquivo = NFe.NFe.TransmitirMDFe(DocMDFe, arquivo);
			if (!arquivo.ToLower().Contains("lote recebido com sucesso"))
			{
				Config.Erro = "Erro ao enviar o arquivo de lote " + arquivo;
				return false;
			}
			// The reply is split on '#': field 0 goes to xJust, field 1 is the receipt, and field
			// 2 is the lot file path. For example, receipt 123 and "...\lotes\x_BAK.xml" are
			// copied to "...\lotes\transmitidos\x-nRec123.xml".
			if (!arquivo.Contains("#"))
			{
				Config.Erro = "Não Foi Possível Obter o Registro do Lote:" + arquivo;
				return false;
			}
			try
			{
				string[] dados = arquivo.Split('#');
				Config.xJust = dados[0];
				Config.NroProtocoloLote = dados[1];
				string XML_lote = string.Empty;
				try
				{
					string path_lote_origem = dados[2];
					string path_lote_copia = path_lote_origem.Replace("\\lotes\\", "\\lotes\\transmitidos\\").Replace("_BAK", "-nRec" + Config.NroProtocoloLote);
					if (File.Exists(path_lote_origem))
					{
						XmlDocument xml = new XmlDocument();
						xml.Load(path_lote_origem);
						XmlNodeList mdfe = xml.GetElementsByTagName("MDFe");
						if (mdfe != null)
						{
							// The first MDFe element's content is rewrapped as a standalone MDFe
							// document in the document namespace.
							XML_lote = mdfe[0].InnerXml;
							XML_lote = "<?xml version=\"1.0\" encoding=\"utf-8\"?><MDFe xmlns=\"" + DocMDFe.targetNamespace + "\">" + XML_lote + "</MDFe>";
						}
					}
					FileInfo dest_lote = new FileInfo(path_lote_copia);
					if (!dest_lote.Directory.Exists)
					{
						dest_lote.Directory.Create();
					}
					Fn.Copy(path_lote_origem, path_lote_copia);
					File.Delete(path_lote_origem);
				}
				catch (Exception)
				{
				}
				// Enviado and the receipt are persisted before polling, so a later call resumes
				// through the Enviado branch even if authorization fails now.
				Status = StatusMDFe.Enviado;
				Update();
				if (XML_lote.Length > 0)
				{
					Config.XML = XML_lote;
					Update(Config.XML);
				}
			}
			catch (Exception ex)
			{
				Config.Erro = "Erro ao capturar arquivo do envio do lote." + ex.Message;
				return false;
			}
			// Pauses before querying the lot result.
			Wait();
			return ObterAutorizacaoMDFe();
		}

		/// <summary>
		/// Persists every tracking field in Config for the row; a negative ExecuteNonQuery result
		/// is treated as failure and takes the helper's error text.
		/// </summary>
		public bool Update()
		{
			try
			{
				DalHelper gSQL = new DalHelper(Fn.User.ConexaoDB);
				string sql = "UPDATE NFE_MDFe SET dhRecbto = @dhRecbto, txtStatus = @txtStatus,\r\ncodStatus = @codStatus, cSitMDFe = @cSitMDFe, txtSitMDFe = @txtSitMDFe, tpEvento = @tpEvento,\r\nnSeqEvento = @nSeqEvento, NumeroProtocolo = @NumeroProtocolo, xJust = @xJust, NroProtocoloLote = @NroProtocoloLote,\r\nNroLote = @NroLote, UrlConsulta = @UrlConsulta WHERE Codigo = " + Codigo;
				int retorno = gSQL.ExecuteNonQuery(sql, CommandType.Text, gSQL.CriarParametro("@dhRecbto", DbType.DateTime, Config.dhRecbto), gSQL.CriarParametro("@txtStatus", DbType.String, Config.Situacao.ToString()), gSQL.CriarParametro("@codStatus", DbType.Int32, (int)Config.Situacao), gSQL.CriarParametro("@cSitMDFe", DbType.Int32, (int)Config.Situacao), gSQL.CriarParametro("@txtSitMDFe", DbType.String, Config.Situacao.ToString()), gSQL.CriarParametro("@tpEvento", DbType.Int32, Config.tpEvento), gSQL.CriarParametro("@nSeqEvento", DbType.Int32, Config.nSeqEvento), gSQL.CriarParametro("@NumeroProtocolo", DbType.String, Config.NumeroProtocolo), gSQL.CriarParametro("@xJust", DbType.String, Config.xJust), gSQL.CriarParametro("@NroProtocoloLote", DbType.String, Config.NroProtocoloLote), gSQL.CriarParametro("@NroLote", DbType.Int32, Config.NroLote), gSQL.CriarParametro("@UrlConsulta", DbType.String, Config.UrlConsulta));
				if (retorno < 0)
				{
					Config.Erro = gSQL.erro;
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Config.Erro = "Não Foi Possível Salvar o XML. Motivo: " + ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Updates only the XmlDocumento column.
		/// </summary>
		public bool Update(string xml)
		{
			bool ret = false;
			try
			{
				DalHelper gSQL = new DalHelper(Fn.GetUser().ConexaoDB);
				int retorno = gSQL.ExecuteNonQuery("UPDATE NFE_Mdfe SET XmlDocumento = @XmlDocumento WHERE Codigo = " + Codigo, CommandType.Text, gSQL.CriarParametro("@XmlDocumento", DbType.String, xml));
				if (retorno < 0)
				{
					Config.Erro = gSQL.erro;
					return false;
				}
				return true;
			}
			catch (Exception ex)
			{
				Config.Erro = "Não Foi Possível Salvar o XML. Motivo: " + ex.Message;
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Looks up the plate only for a road modal with a traction vehicle. The result is cached
		/// in txPlaca, so later document changes are not seen unless PlacaVeiculo is set.
		/// </summary>
		protected string ObterPlaca()
		{
			if (txPlaca.Length == 0 && DocMDFe.XmlModalidade != null && DocMDFe.XmlModalidade is ModalRodoviario)
			{
				ModalRodoviario lotes = (ModalRodoviario)DocMDFe.XmlModalidade;
				if (lotes.veicTracao != null)
				{
					txPlaca = Fn.SetTexto(lotes.veicTracao.placa);
				}
			}
			return txPlaca;
		}

		public string PlacaVeiculo
		{
			get
			{
				if (txPlaca.Length == 0)
				{
					txPlaca = ObterPlaca();
				}
				return txPlaca;
			}
			set
			{
				txPlaca = value;
			}
		}

		/// <summary>
		/// For every unloading municipality, every document and every transport unit, an empty
		/// idUnidTransp is filled with the vehicle plate; exceptions are ignored.
		/// </summary>
		protected void SetarUnidTransp()
		{
			try
			{
				if (DocMDFe.infMunDescarga.Count > 0)
				{
					foreach (MunDescarga item in DocMDFe.infMunDescarga)
					{
						for (int i = 0; i < item.Documentos.Count; i++)
						{
							List<InfUnidTransp> infUnidTransp = item.Documentos[i].infUnidTransp;
							foreach (InfUnidTransp unid in infUnidTransp)
							{
								if (unid.idUnidTransp.Length == 0)
								{
									unid.idUnidTransp = PlacaVeiculo;
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Blocks the calling thread for two seconds while showing the hourglass cursor.
		/// </summary>
		public void Wait()
		{
			Fn.Hourglass(true);
			System.Threading.Thread.Sleep(2000);
			Fn.Hourglass(false);
		}

		/// <summary>
		/// Reads qrCodMDFe from infMDFeSupl in the signed file. Config and the database are updated
		/// only when a non-empty value is found; errors are ignored.
		/// </summary>
		protected void ObterUrlConsulta(string xmlAssinado)
		{
			if (string.IsNullOrEmpty(xmlAssinado))
			{
				return;
			}
			try
			{
				XmlDocument xml = new XmlDocument();
				xml.Load(xmlAssinado);
				XmlNodeList infMDFeSupl = xml.GetElementsByTagName("infMDFeSupl");
				DocMDFe.UrlConsulta = Fn.LerNodeInfoProt(infMDFeSupl, "qrCodMDFe");
				if (DocMDFe.UrlConsulta.Length > 0)
				{
					Config.UrlConsulta = DocMDFe.UrlConsulta;
					Fn.ExecuteCommand("UPDATE NFE_MDFe SET  UrlConsulta = @UrlConsulta WHERE Codigo = " + Codigo, Fn.CriarParametro("@UrlConsulta", DbType.String, DocMDFe.UrlConsulta));
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Loads the event response file and appends its root element under the root of Config.XML.
		/// The result is saved to both XML columns, the response file is deleted, and the
		/// distribution copy is refreshed. Any failure, such as an empty Config.XML, is swallowed,
		/// so callers go on to change the status.
		/// </summary>
		protected void ArmazenaEvento(string xmlRetorno)
		{
			try
			{
				XmlDocument XMLDoc = new XmlDocument();
				XMLDoc.Load(xmlRetorno);
				try
				{
					XmlNode elemento = XMLDoc.DocumentElement;
					if (elemento == null)
					{
						return;
					}
					XmlDocument MDFe = new XmlDocument();
					MDFe.LoadXml(Config.XML);
					XmlNode newElem = MDFe.ImportNode(elemento, true);
					MDFe.DocumentElement.AppendChild(newElem);
					StringBuilder texto = new StringBuilder();
					texto.Append(MDFe.OuterXml);
					Config.XML = texto.ToString();
					Fn.ExecuteCommand("UPDATE NFE_MDFe SET  XmlDanfe = @XmlDanfe, XmlDocumento = @XmlDocumento WHERE Codigo = " + Codigo, Fn.CriarParametro("@XmlDanfe", DbType.String, Config.XML), Fn.CriarParametro("@XmlDocumento", DbType.String, Config.XML));
					Fn.ExcluiArquivo(xmlRetorno);
					ArmazenarArquivoDistribuicao();
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Sends the cancellation with the justification from Config.xJust passed through
		/// DocMDFe.ValorLinha. On a file result, the event is appended and the document is marked
		/// Cancelado.
		/// </summary>
		protected bool ExcluirSEFAZ()
		{
			Config.Erro = string.Empty;
			NFeAux NFe = new NFeAux(Fn.GetUser().GetEmpresa(Config.Empresa));
			string txRetorno = NFe.NFe.CancelarMDFe(DocMDFe, DocMDFe.ValorLinha(Config.xJust));
			if (!isArquivo(txRetorno))
			{
				Config.Erro = txRetorno;
				return false;
			}
			ArmazenaEvento(txRetorno);
			AlteraStatus(StatusMDFe.Cancelado);
			return true;
		}
	}
}

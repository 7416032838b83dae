/*
 * Opens, finds, closes and enables the windows of the main ribbon shell. Forms keeps the shell
 * window in a static property, and GetForm(string, InicialMain) stores it before it resolves a
 * menu name, so the later steps that parent or dock a new form depend on that call having run
 * first. A menu or button name is first translated to a form name. An open form with that name is
 * reused; otherwise a new form is built and then either shown as an MDI child or docked inside the
 * shell's main panel. PopulaMenuSuperior subscribes a shared click handler to the ribbon items and
 * disables or hides them according to the user's permissions.
 */
using ComponentFactory.Krypton.Ribbon;
using ComponentFactory.Krypton.Toolkit;
using Peldedex.ClassesApoio;
using Peldedex.Servicos;
using Peldedex.UI.Etiquetas;
using Peldedex.UI.Fiscal.Configuracao;
using Peldedex.UI.Fiscal.DFe;
using Peldedex.UI.Fiscal.MDFe;
using Peldedex.UI.Fiscal.NFe;
using Peldedex.UI.Importacao;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;
using static Peldedex.ClassesApoio.Fn;
using static Peldedex.UI.InicialMain;

namespace Peldedex.UI
{
	public static class Forms
	{
	
		/// <summary>
		/// Shell window shared by every static method here. It is set by GetForm(string,
		/// InicialMain) or by the setter, and it is null until then.
		/// </summary>
		private static InicialMain mdiForm;
		public static InicialMain MdiForm
		{
			get { return mdiForm; }
			set { mdiForm = value; }
		}
		private static DateTime ultimoAcessoConfiguracao;
		/// <summary>
		/// (getset) Recebe o Último Acesso do Gerenciador de Configuração
		/// </summary>
		public static DateTime UltimoAcessoConfiguracao
		{
			get { return Forms.ultimoAcessoConfiguracao; }
			set { Forms.ultimoAcessoConfiguracao = value; }
		}
		#region CONFIGURACAO DO FORM DE PRINCIPAL
		/// <summary>
		/// Meant for a child form's SizeChanged event. When the child has a ParentForm, that parent
		/// is cast to InicialMain and repainted at once with Invalidate and then Refresh. A parent
		/// of another type throws InvalidCastException, which the empty catch swallows like any
		/// other error.
		/// </summary>
		public static void Event_SizeChanged(object sender, EventArgs e)
		{
			//Esse evento faz o efeito de redesenho da Form Principal (Inicial), onde consta a Imagem e o WallPaper
			try
			{
				Form f = (Form)sender;
				if (f != null)
				{
					if (f.ParentForm != null)
					{
						InicialMain f2 = (InicialMain)f.ParentForm;
						f2.Invalidate();
						f2.Refresh();
					}
				}
			}
			catch (Exception) { }//Sofre erro na troca DPI em Casas, sem a possibilidade de quedar o programa devido a isso
		}
		/// <summary>
		/// Controla o habilitamento de Botões ou Labels do Form Principal
		/// </summary>
		/// <param name="control"></param>
		public static void EnableAll(Control control)
		{
			// Always enables; this is the same as calling EnableAll(control, true).
			EnableAll(control, true);
		}
		/// <summary>
		/// Controla o habilitamento de Botões ou Labels do Form Principal
		/// </summary>
		/// <param name="control"></param>
		/// <param name="enable"></param>
		public static void EnableAll(KryptonRibbonGroup control, bool enable)
		{
			if (control == null) return;
			if (control.Items == null) return;
			if (control.Items.Count > 0)
			{
			}
		}
		/// <summary>
		/// Controla o habilitamento de Botões ou Labels do Form Principal
		/// </summary>
		/// <param name="control"></param>
		/// <param name="enable"></param>
		public static void EnableAll(KryptonRibbonGroupButton control, bool enable)
		{
			// The button's own Enabled is set before its context menu is handled, so an exception
			// ignored in the menu step still leaves the button in the requested state.
			if (control == null) return;
			control.Enabled = enable;
			if (control.ContextMenuStrip == null) return;
			// Verifica se Possui Sub-Items, caso tenha, Applica a Habilitação do Form em todos os Items (Toolstrip 1 Level)
		
			if (control.ContextMenuStrip != null)
			{
				// ContextMenuStrip is a Control, so this call resolves to the recursive Control
				// overload below.
				try { ContextMenuStrip stripmenuItem1 = control.ContextMenuStrip; EnableAll(stripmenuItem1, enable); }
				catch (Exception) { }
			}
		}
		/// <summary>
		/// Controla o habilitamento de Botões ou Labels do Form Principal
		/// </summary>
		/// <param name="control"></param>
		/// <param name="enable"></param>
		public static void EnableAll(Control control, bool enable)
		{
			// Walks the tree depth-first: Enabled is set on the control, then on each child. The
			// child count only decides whether to recurse, because both branches set Enabled.
			// Example: a panel holding a group box with two buttons gets four assignments.
			if (control == null) return;
			//Verifica se possui Sub-Itemns, caso tenha, Applica a Habilitação do Form em todos os Items (Toolstrip 1 Level)
			int total = 0;
			if (control.Controls != null)
				if (control.Controls.Count > 0) total = control.Controls.Count;
			if (total > 0)
			{
				control.Enabled = enable;
				foreach (Control item in control.Controls)
					EnableAll(item, enable);
			}
			else
			{
				control.Enabled = enable;
			}
		}
		/// <summary>
		/// Controla o habilitamento de Botões ou Labels do Form Principal
		/// </summary>
		/// <param name="control"></param>
		public static void DisableAll(Control control)
		{
			// Disables the control and its whole subtree through the recursive overload.
			EnableAll(control, false);
		}
		/// <summary>
		/// Stores mdiMain as the shared shell before resolving the name, and never reloads a form
		/// that is already open.
		/// </summary>
		public static Form GetForm(string FormToOpen, InicialMain mdiMain)
		{
			MdiForm = mdiMain;
			return GetForm(FormToOpen, false);
		}
		/// <summary>
		/// Resolves a menu or button name to a form. With reload true, an open form of that name is
		/// closed first so that a fresh instance is built. Returns null for empty input, an unknown
		/// name or a denied permission. On an exception it returns whatever form had been built so
		/// far.
		/// </summary>
		public static Form GetForm(string FormToOpen, bool reload)
		{
			Form f = null;
			try
			{
				if (string.IsNullOrEmpty(FormToOpen)) return null;
				//############### Begin Mapeamento do Menu (Para formulário existente condicionalmente)
				if (FormToOpen.ToUpper().Contains("Parâmetros Nfe".ToUpper()))
					FormToOpen = "uiConfiguracaoNFe";
				// Translates ribbon item names and aliases to the Name the target form uses; names
				// not listed pass through unchanged. Example: "toolImportaTabela" and
				// "uiImportaTabela" both become "uiImportaTabelaPrecos".
				switch (FormToOpen)
				{
					case "uiImportarMargem": FormToOpen = "uiImportaMargem"; break;
					case "uiImportarCustos": FormToOpen = "uiImportaCustos"; break;
					case "uiImportaTabela": FormToOpen = "uiImportaTabelaPrecos"; break;
					case "Licença": FormToOpen = "uiInfoCobranca"; break;
					case "toolImportarMateriais": FormToOpen = "uiImportarMateriais"; break;
					case "toolImportaTabela": FormToOpen = "uiImportaTabelaPrecos"; break;
					case "toolImportarRevenda": FormToOpen = "uiImportarRevenda"; break;
					case "toolImportarAlmoxarifado": FormToOpen = "uiImportarAlmoxarifado"; break;
					case "toolImportarClientes": FormToOpen = "uiImportarClientes"; break;
					case "toolImportarFornecedores": FormToOpen = "uiImportarFornecedores"; break;
					case "toolImportarColaboradores": FormToOpen = "uiImportarColaboradores"; break;
					case "toolImportaBeneficiamento": FormToOpen = "uiImportarBeneficiamento"; break;
					case "toolImportaServicoExterno": FormToOpen = "uiImportarServicoExterno"; break;
				}
				//############### EnD Mapeamento do Menu (Para formulário existente condicionalmente)
				if (reload) FechaFormulario(FormToOpen);
				// An open form found here is returned as it is, already brought to front, and
				// skips the positioning steps below.
				f = GetForm(FormToOpen);
				if (f != null) return f;
				//############### Begin aplica novo formulário nesta instância
				switch (FormToOpen)
				{
					// Several entries build the same form class in different modes, so the lookup
					// by menu name above cannot find them. Closing by the new instance's Name
					// shuts any open form with that Name before the new one is shown.
					case "uiImportarClientes": f = new uiImportaPessoas(ImportaPessoasConfig.TpPessoa.Cliente); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarFornecedores": f = new uiImportaPessoas(ImportaPessoasConfig.TpPessoa.Fornecedor); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarColaboradores": f = new uiImportaPessoas(ImportaPessoasConfig.TpPessoa.Colaborador); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarMateriais": f = new uiImportaProdutos(ImportaProdutosConfig.TpProduto.Pedra); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportaCustos": f = new uiImportaCustos(); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportaTabelaPrecos": f = new uiImportaTabelaPrecos(); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportaMargem": f = new uiImportaMargem(); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarRevenda": f = new uiImportaProdutos(ImportaProdutosConfig.TpProduto.ProdParaRevenda); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarAlmoxarifado": f = new uiImportaProdutos(ImportaProdutosConfig.TpProduto.ProdutoAlmoxarifado); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarBeneficiamento": f = new uiImportaServicos(ImportaProdutosConfig.TpProduto.Beneficiamento); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiImportarServicoExterno": f = new uiImportaServicos(ImportaProdutosConfig.TpProduto.ServicoExterno); FechaFormulario(f.Name); f.DialogResult = DialogResult.None; break;
					case "uiListaEtiquetas": f = new uiListaEtiquetas();
						f.DialogResult = DialogResult.None; break;
					case "uiListaDFeTransmissao": f = new uiListaDFeTransmissao();
						f.DialogResult = DialogResult.None; break;
					// DialogResult is used as a marker here. None means the form is shown and
					// placed below; Cancel means it is returned unshown for the caller to display.
					case "uiFuncoes": f = new uiFuncoes();
						f.DialogResult = DialogResult.Cancel; break;
					case "uiSobre": f = new uiSobre();
						f.DialogResult = DialogResult.Cancel; break;
					case "uiConfiguracaoNFe": f = new uiConfiguracaoNFe();
						f.DialogResult = DialogResult.Cancel; break;
					case "uiCertificadoDigital": f = new uiCertificadoDigital();
						f.DialogResult = DialogResult.Cancel; break;
					case "uiListaNFeTransmissao":
						// Permission is checked before construction, so a denied user gets a
						// message and null, and no form is created.
						if (!User.getPermissaoApp(Permissao.NOTAS_FISCAIS)) { Fn.msgBox("Você Não Possui Permissão Para Acessar esse Módulo (NOTAS_FISCAIS)"); return null; }
						f = new uiListaNFeTransmissao();
						f.DialogResult = DialogResult.None;
						break;
					case "uiListaMDFeTransmissao":
						if (!User.getPermissaoApp(Permissao.NOTAS_FISCAIS)) { Fn.msgBox("Você Não Possui Permissão Para Acessar esse Módulo (NOTAS_FISCAIS)"); return null; }
						f = new uiListaMDFeTransmissao(); f.DialogResult = DialogResult.None; break;
				}//############### EnD aplica novo formulário nesta instância
				// An unknown name leaves f null, and the method ends here.
				if (f == null) return f;
				if (f.DialogResult == DialogResult.None)
				{
					f.StartPosition = FormStartPosition.CenterScreen;
					f.ShowInTaskbar = false;
					bool isMdi = false;
					// The form becomes a maximized MDI child only when the shell is an MDI
					// container. Otherwise it is turned into a borderless control that fills the
					// shell's main panel.
					if (MdiForm != null) isMdi = MdiForm.IsMdiContainer;
					if (isMdi)
					{
						f.MdiParent = MdiForm; f.WindowState = FormWindowState.Maximized; f.Visible = true; f.BringToFront();
					}
					else
					{
						// TopLevel must be false before a form can be placed inside another
						// control.
						f.TopLevel = false; f.TopMost = true;
						f.Visible = true; f.AutoScroll = true;
						f.Dock = DockStyle.Fill;
						f.FormBorderStyle = FormBorderStyle.None;
						try { if (MdiForm != null) MdiForm.SetMainPanel(f); } catch (Exception) { }
						MdiForm.Refresh();
					}
					f.Refresh();
					f.Select();
				}
				return f;
			}
			catch (Exception e)
			{
				return f;
			}
		}
		public static Form GetForm(string nome)
		{
			try
			{
				// Compares Name without regard to case and returns the first match after bringing
				// it to front. A null nome throws inside the try and yields null.
				foreach (Form frm in Application.OpenForms)
				{
					if (frm.Name.ToUpper() == nome.ToUpper())
					{
						frm.BringToFront(); return frm;
					}
				}
				return null;
			}
			catch (Exception)
			{
				return null;
			}
		}
		public static void AbreOutrosForms(string FormToOpen, Form mdi_frm)
		{
		
		}
		/// <summary>
		/// Pra fechar a janela.
		/// </summary>
		/// <param name="nomeFormulario"></param>
		public static bool FechaFormulario(string nomeFormulario)
		{
			return FechaFormulario(nomeFormulario, false);
		}
		/// <summary>
		/// Para fechar a janela.
		/// </summary>
		/// <param name="nomeFormulario"></param>
		/// <param name="BringToFront"></param>
		/// <returns></returns>
		public static bool FechaFormulario(string nomeFormulario, bool BringToFront)
		{
			try
			{
				foreach (Form frm in Application.OpenForms)
				{
					if (frm.Name == nomeFormulario)
					{
						if (BringToFront)
						{
							frm.BringToFront();
							frm.WindowState = FormWindowState.Normal;
							frm.Refresh();
							return false;
						}
						frm.Close();
						frm.Dispose();
						return true;
					}
				}
				return true;
			}
			catch (Exception)
			{
				return true;
			}
		}
		/// <summary>
		/// Sets every open form except the one named "Inicial" to normal window state; errors are
		/// ignored.
		/// </summary>
		public static void ResizeAll()
		{
			try
			{
				foreach (Form frm in Application.OpenForms)
				{
					if (frm.Name != "Inicial")
					{
						frm.WindowState = FormWindowState.Normal;
					}
				}
			}
			catch (Exception) { }
		}
		/// <summary>
		/// Creates a form from its type name by reflection. When Type.GetType cannot resolve the
		/// name it returns null and nothing is shown. System_Modal chooses ShowDialog, which blocks
		/// until the form closes, over Show. Any exception, including one from the form's
		/// constructor, is rethrown wrapped in Erro.
		/// </summary>
		public static void OpenForm(string Namespace_FormName, bool System_Modal)
		{
			try
			{
				Type type1 = Type.GetType(Namespace_FormName);
		
				if (type1 != null)
				{
					Form f =
						(Form)Activator.CreateInstance(type1);
					if (System_Modal) f.ShowDialog();
					else f.Show();
				}
			}
			catch (Exception err)
			{
				throw new Erro(err, true, false);
			}
		}
		#endregion
	}
	/// <summary>
	/// Each Monta method subscribes the caller's handler to a set of ribbon items and then applies
	/// the user's permissions. A few items get handlers defined in this class instead.
	/// </summary>
	class PopulaMenuSuperior : EventArgs
	{
		public PopulaMenuSuperior()
		{
		}
		protected Image LoadImagesMenu(string T)
		{
			return null;
		}

		public void MontaMenuNotaFiscalEletronica(InicialMain rbn, EventHandler evh)
		{
			rbn.btnConfiguracaoNFe.Click += evh;
			rbn.btnCertificadoDigital.Click += evh;
			rbn.btnFuncoesSefaz.Click += evh;
			rbn.btnListaNFe.Click += evh;
			rbn.btnListaMDFe.Click += evh;
			rbn.btnListaDFeTransmissao.Click += evh;
			// Permissions are checked after subscribing, so disabled or hidden items keep their
			// handler and need no re-wiring if they are enabled later.
			if (!User.getPermissaoApp(Permissao.PERMITE_PARAMETROS_NFE))
			{
				Forms.EnableAll(rbn.groupConfiguracaoNFe, false);
			}
			if (!User.getPermissaoApp(Permissao.NOTAS_FISCAIS))
			{
				rbn.btnListaNFe.Enabled = false;
				rbn.btnListaMDFe.Enabled = false;
			}
		}

		public void MontaMenuEtiquetas(InicialMain rbn, EventHandler evh)
		{
			rbn.btnImpressaoEtiquetas.Click += evh;
		}
		public void MontaMenuSuporte(InicialMain rbn, EventHandler evh)
		{
			// The chat button uses its own handler instead of evh.
			rbn.btnChatAtendimento.Click += OnAtendimentoChat;
			rbn.btnSobreSistema.Click += evh;
		}
		public void MontaMenuPendencia(InicialMain rbn, EventHandler evh)
		{
			rbn.btnPendenciaTransmissao.Click += OnVerificaPendencias;
			// A system administrator gets the import groups even without IMPORTA_DADOS.
			bool permIp = User.getPermissaoApp(Permissao.IMPORTA_DADOS);
			if (User.IsSystemAdm) permIp = true;
			if (!permIp)
			{
				Forms.EnableAll(rbn.rbImportarProduto, false);
				Forms.EnableAll(rbn.rbImportarPessoas, false);

				Forms.EnableAll(rbn.rbImportarServicos, false);
			}
			rbn.toolImportarMateriais.Click += evh;
			rbn.toolImportarRevenda.Click += evh;
			rbn.toolImportarAlmoxarifado.Click += evh;
			rbn.toolImportarClientes.Click += evh;
			rbn.toolImportarFornecedores.Click += evh;
			rbn.toolImportarColaboradores.Click += evh;
			rbn.toolImportaBeneficiamento.Click += evh;
			rbn.toolImportaServicoExterno.Click += evh;
			rbn.toolImportaTabela.Click += evh;
			rbn.toolImportaCustos.Click += evh;
			rbn.toolImportaMargem.Click += evh;
			bool permTAb = User.getPermissaoApp(Permissao.EXIBE_TBL_PRECOS);
			bool permCusto = User.getPermissaoApp(Permissao.LANC_ATUALIZAR_CUSTO_PRODUTO);
			// Table and margin imports are hidden without EXIBE_TBL_PRECOS, and cost import is
			// hidden without the cost permission. The whole price group is disabled only when both
			// permissions are missing.
			if (!permTAb)
			{ 
				rbn.toolImportaTabela.Visible = false;
				rbn.toolImportaMargem.Visible = false;
			}
			if (!permCusto) rbn.toolImportaCustos.Visible = false;
			if (!permCusto && !permTAb) Forms.EnableAll(rbn.rbImportaPrecos, false);
		}
		void OnAtendimentoChat(object sender, EventArgs e)
		{
			StringBuilder Retorno = new StringBuilder();
			Retorno.Append("https://chat.chatra.io/?isModern=true#hostId=YOUR_CHATRA_HOST_ID&mode=widget&buttonType=round&lang=pt&currentPage=PeldedexWeb&isModern=true&groupId=YOUR_CHATRA_GROUP_ID");
			try
			{
				// The address opens in the default browser. Any failure is ignored silently.
				Fn.AbrirArquivo(Retorno.ToString());
			}
			catch (Exception)
			{
		
			}
		}
		#region Views
		/// <summary>
		/// An empty pending list gives an information box owned by the shell; otherwise a modal
		/// viewer opens over the list.
		/// </summary>
		void OnVerificaPendencias(object sender, EventArgs e)
		{
			var list = uiVisualizaArquivos.PendenciaTransmissao();
			if (list.Count == 0) KryptonMessageBox.Show(Forms.MdiForm, "Não Existem Arquivos Pendentes para Transmissão", "Transmissão de Arquivos", MessageBoxButtons.OK, MessageBoxIcon.Information);
			else
			{
				uiVisualizaArquivos ui = new uiVisualizaArquivos(list);
				ui.ShowDialog();
			}
		}
		#endregion
	
		/// <summary>
		/// Returns the ServiceName of the first installed service whose display name or service
		/// name contains the text, ignoring case, or an empty string if none does. Matching is by
		/// substring in the order GetServices returns the services, so a short text can match an
		/// unrelated service first.
		/// </summary>
		public string GetInstalledService(string serviceName)
		{
			ServiceController[] serviceControllers = ServiceController.GetServices();
			foreach (ServiceController sc in serviceControllers)
			{
				if (sc.DisplayName.ToUpper().Contains(serviceName.ToUpper())) return sc.ServiceName;
				else
					if (sc.ServiceName.ToUpper().Contains(serviceName.ToUpper())) return sc.ServiceName;
			}
			return string.Empty;
		}
		/// <summary>
		/// Uses the same substring matching as GetInstalledService but returns the controller
		/// itself, or null when nothing matches.
		/// </summary>
		public ServiceController GetService(string serviceName)
		{
			ServiceController[] serviceControllers = ServiceController.GetServices();
			foreach (ServiceController sc in serviceControllers)
			{
				if (sc.DisplayName.ToUpper().Contains(serviceName.ToUpper())) return sc;
				else
					if (sc.ServiceName.ToUpper().Contains(serviceName.ToUpper())) return sc;
			}
			return null;
		}
	}
}

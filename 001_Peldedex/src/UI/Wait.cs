/*
 * Shows a spinner form on its own STA thread with its own message loop, so it keeps animating
 * while the calling thread works. Show starts that thread, Update and Close marshal onto it
 * through Invoke, and the ManualResetEvent lets Close wait until the form has actually been shown.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
namespace Peldedex.UI
{
	public static class Wait
	{
		static FormSpinner wait = null;
		static Thread t = null;
		static ManualResetEvent ready = new ManualResetEvent(false);
		public static void Show(string mensagem)
		{
			// A second Show while the spinner is visible is ignored, so only one spinner runs at a
			// time.
			if (wait != null && wait.Visible) return;
			if (string.IsNullOrEmpty(mensagem)) mensagem = string.Empty;
			t = new Thread(new ThreadStart(() =>
			{
				wait = new FormSpinner(mensagem);
				wait.Shown += (s, e) => ready.Set();
				Application.Run(wait);
			}));
			ready.Reset();
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			Thread.Sleep(100);
		}

		public static void Update(string mensagem)
		{
			if (wait == null || wait.IsDisposed) return;
			if (wait != null && wait.Visible)
			{
				wait.Invoke(new MethodInvoker(() =>
				{
					wait.Update(mensagem);
					Application.DoEvents();
				}));
			}
		}

		static void MessageBox_OnBeforeShowMessageBox(ref bool cancel)
		{
			Close();
		}

		public static void Close()
		{
			// Polls in 100 ms steps until the form's Shown event fires or the thread ends, because
			// Invoke needs the form's window handle to exist.
			while (t != null && t.IsAlive && !ready.WaitOne(100)) { }
			if (wait == null || wait.IsDisposed) return;
			wait.Invoke(new MethodInvoker(() =>
			{
				wait.Close();
				wait.Dispose();
				Application.DoEvents();
			}));
			t.Abort();
			wait = null;
			Application.DoEvents();
			GC.Collect();
		}
	}
}

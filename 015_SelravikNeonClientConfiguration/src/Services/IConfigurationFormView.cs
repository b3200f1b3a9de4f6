/*
 * The form the controller drives. It raises save, close and connection-check events, shows and
 * returns the model, and displays dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services
{
	public interface IConfigurationFormView
	{
		event EventHandler OnSave;
		event EventHandler OnClose;
		event EventHandler OnCheckConnection;
		void UpdateView(Models.Configuration configuration);
		Models.Configuration GetModel();
		/// <summary>
		/// Set-only; it tells the view to show or leave its busy state.
		/// </summary>
		bool IsBusy { set; }
		bool StartNeon { get; }
		void Close();
		DialogResult ShowConfirmDialog(string text);
		void ShowMessageBox(string text, bool isWarning);
		void SetBounds(Rectangle windowBounds);
	}
}

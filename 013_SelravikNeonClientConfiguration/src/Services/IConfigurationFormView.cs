/*
 * The form surface the controller drives. It raises the three button events, is filled from and
 * read back into a Configuration (GetModel returns null after failed validation), and shows
 * dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selravik.Neon.Client.Configuration.Models;

namespace Selravik.Neon.Client.Configuration.Services
{
    public interface IConfigurationFormView
    {
        event EventHandler? OnSave;

        event EventHandler? OnClose;

        event EventHandler? OnCheckConnection;

        bool IsBusy { set; }

        void Close();

        bool StartArgonDevice { get; }

        void UpdateView(Models.Configuration configuration, bool skipStartArgonDevice);

        Models.Configuration? GetModel();

        void SetBounds(Rectangle windowBounds);

        DialogResult ShowConfirmDialog(string text);

        void ShowMessageBox(string text, bool isWarning);
    }
}

/*
 * View parameter for an application window. Window options are plain properties, and three request
 * methods raise events that the hosting window must subscribe to. Each method throws
 * InvalidOperationException when its event has no handler, so subscriptions must be in place
 * before any of them is called.
 */
using System;
using Selravik.Neon.Client.Core.Messaging;

namespace Selravik.Neon.Client.Core.Messaging.Model;

public class ApplicationWindowViewParameter : ViewParameterBase
{
    /// <summary>
    /// The parameterless form creates its own Semaphore for the processing-finished handshake
    /// inherited from ViewParameterBase.
    /// </summary>
    public ApplicationWindowViewParameter() : this(new Semaphore())
    {
    }

    public ApplicationWindowViewParameter(ISemaphore onProcessingFinished) : base(onProcessingFinished)
    {
    }

    public bool HasMinimizeButton { get; set; }
    public bool HasCloseButton { get; set; }
    public bool IsAlwaysOnTop { get; set; }
    public System.Windows.Visibility Visibility { get; set; } = System.Windows.Visibility.Visible;
    public event EventHandler<bool> UpdateVisibilityRequested;
    public event EventHandler CloseDialogRequested;
    public event EventHandler BringDialogToTheFrontRequested;
    /// <summary>
    /// The payload pairs a view key with that view's own parameter object.
    /// </summary>
    public event EventHandler<(string ViewKey, ViewParameterBase PopupViewParameter)> ShowUserControlRequested;

    public void CloseDialog()
    {
        if (CloseDialogRequested is null)
        {
            throw new InvalidOperationException();
        }

        CloseDialogRequested(this, EventArgs.Empty);
    }

    public void ShowUserControl(string viewKey, ViewParameterBase parameter)
    {
        if (ShowUserControlRequested is null)
        {
            throw new InvalidOperationException();
        }

        ShowUserControlRequested(this, (viewKey, parameter));
    }

    public void BringDialogToTheFront()
    {
        if (BringDialogToTheFrontRequested is null)
        {
            throw new InvalidOperationException();
        }

        BringDialogToTheFrontRequested(this, EventArgs.Empty);
    }
}

/*
 * Shared text for protocol entries; each Has* flag is false only when its text is null.
 */
namespace Selravik.Neon.Client.ViewModel;

public abstract class ProtocolViewModelItemBase
{
    protected ProtocolViewModelItemBase(string title)
    {
        Title = title;
    }

    public string Title { get; set; }
    public bool HasTitle => Title != null;

    public string ErrorText { get; set; }
    public bool HasError => ErrorText != null;

    public string WarningText { get; set; }
    public bool HasWarning => WarningText != null;
}

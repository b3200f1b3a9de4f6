/*
 * A protocol sub-item that can be hidden; the two-argument constructor also sets an error text.
 */
namespace Selravik.Neon.Client.ViewModel;

public class ProtocolViewModelSubItem(string title) : ProtocolViewModelItemBase(title)
{
    public ProtocolViewModelSubItem(string title, string errorText)
        : this(title)
    {
        ErrorText = errorText;
    }

    public bool IsHidden { get; set; }
}

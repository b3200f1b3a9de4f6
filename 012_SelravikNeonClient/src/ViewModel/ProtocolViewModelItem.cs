/*
 * A titled protocol entry holding sub-items in two collections: every added sub-item, and the ones
 * not hidden. Both are exposed only through read-only wrappers, so AddItem and AddItems are the
 * only way to add.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selravik.Neon.Client.ViewModel;

public class ProtocolViewModelItem : ProtocolViewModelItemBase
{
    private readonly ObservableCollection<ProtocolViewModelSubItem> _items = [];
    private readonly ObservableCollection<ProtocolViewModelSubItem> _visibleItems = [];

    public ProtocolViewModelItem(string title) : base(title)
    {
        Items = new(_items);
        VisibleItems = new(_visibleItems);
    }

    public ReadOnlyObservableCollection<ProtocolViewModelSubItem> Items { get; private set; }
    public ReadOnlyObservableCollection<ProtocolViewModelSubItem> VisibleItems { get; private set; }

    public void AddItem(ProtocolViewModelSubItem item)
    {
        _items.Add(item);

        // Visibility is decided once, at add time; setting IsHidden later doesn't move the item
        // between collections.
        if (!item.IsHidden)
        {
            _visibleItems.Add(item);
        }
    }

    public void AddItems(IEnumerable<ProtocolViewModelSubItem> items)
    {
        items.ToList().ForEach(AddItem);
    }
}

/*
 * Maintains a read-only attached CanExpand flag that is true only on the TreeViewItem under the
 * mouse, and only when that item has child items. Mouse enter and leave on any TreeViewItem first
 * clear the previous item. They then raise a private bubbling event from the element directly
 * under the mouse. The nearest TreeViewItem ancestor handles that event and becomes the shared
 * static _currentItem. Each invalidation makes WPF rerun CoerceCanExpand, which computes the flag
 * from _currentItem.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selravik.Neon.Client.UserControl.Helpers
{
    public static class TreeViewHelper
    {
        private static TreeViewItem _currentItem;

        /// <summary>
        /// Kept private so only this class can set the value; outside code can only read it through
        /// CanExpandProperty.
        /// </summary>
        private static readonly DependencyPropertyKey _canExpandKey;

        public static readonly DependencyProperty CanExpandProperty;

        private static readonly RoutedEvent _updateOverItemEvent;

        static TreeViewHelper()
        {
            _canExpandKey = DependencyProperty.RegisterAttachedReadOnly("CanExpand", typeof(bool), typeof(TreeViewHelper),
                new FrameworkPropertyMetadata(null, CoerceCanExpand));

            CanExpandProperty = _canExpandKey.DependencyProperty;

            _updateOverItemEvent = EventManager.RegisterRoutedEvent("_updateOverItem", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(TreeViewHelper));
            
            // Passing true also receives enter and leave events that are already marked handled.
            EventManager.RegisterClassHandler(typeof(TreeViewItem), FrameworkElement.MouseEnterEvent,
                new MouseEventHandler(OnMouseTransition), true);
            
            EventManager.RegisterClassHandler(typeof(TreeViewItem), FrameworkElement.MouseLeaveEvent,
                new MouseEventHandler(OnMouseTransition), true);
            
            EventManager.RegisterClassHandler(typeof(TreeViewItem), _updateOverItemEvent, new RoutedEventHandler(OnUpdateOverItem));
        }

        public static bool GetCanExpand(DependencyObject obj)
        {
            return (bool)obj.GetValue(CanExpandProperty);
        }

        private static object CoerceCanExpand(DependencyObject item, object value)
        {
            // The incoming value is ignored. The result depends only on whether item is the
            // current one and has at least one child.
            return item == _currentItem && _currentItem.Items.Count > 0;
        }

        private static void OnUpdateOverItem(object sender, RoutedEventArgs args)
        {
            _currentItem = (TreeViewItem)sender;

            _currentItem.InvalidateProperty(CanExpandProperty);
            // Marking the event handled stops the bubble, so outer TreeViewItems don't replace the
            // innermost one as current.
            args.Handled = true;
        }

        private static void OnMouseTransition(object sender, MouseEventArgs args)
        {
            lock (CanExpandProperty)
            {
                if (_currentItem != null)
                {
                    var previousItem = _currentItem;
                    // Cleared before invalidating, so the coercion on the previous item returns
                    // false.
                    _currentItem = null;

                    previousItem.InvalidateProperty(CanExpandProperty);
                }

                if (Mouse.DirectlyOver is IInputElement mouseOverElement)
                {
                    var newArgs = new RoutedEventArgs(_updateOverItemEvent);
                    mouseOverElement.RaiseEvent(newArgs);
                }
            }
        }
    }
}

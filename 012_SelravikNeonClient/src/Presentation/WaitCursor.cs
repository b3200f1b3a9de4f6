/*
 * Shows the wait cursor for the lifetime of a using block, then restores whatever override cursor
 * was set before. Every cursor access runs synchronously on the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Selravik.Neon.Client.Presentation;

public sealed class WaitCursor : IDisposable
{
	private Cursor _previousCursor;

	public WaitCursor()
	{
		Application.Current.Dispatcher.Invoke(() => _previousCursor = Mouse.OverrideCursor);
		Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait);
	}

	public void Dispose()
	{
		Application.Current.Dispatcher.Invoke(() => Mouse.OverrideCursor = _previousCursor);
	}
}

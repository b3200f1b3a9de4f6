/*
 * Exposes only Close of the main window to code using it.
 */
namespace Selravik.Neon.Client.View;

public interface IMainWindow
{
	void Close();
}

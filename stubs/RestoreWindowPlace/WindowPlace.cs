// Stand-in for RestoreWindowPlace's WindowPlace: registered windows get their last saved position (and size, when not sized to content) back; Save writes them to the file.
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace RestoreWindowPlace;

public class WindowPlace
{
	private readonly string _file;
	private readonly Dictionary<string, Rect> _places = new();

	public WindowPlace(string file)
	{
		_file = file;
		if (!File.Exists(file))
		{
			return;
		}
		try
		{
			foreach (var element in XDocument.Load(file).Root!.Elements("Window"))
			{
				_places[(string)element.Attribute("Name")!] = Rect.Parse((string)element.Attribute("Bounds")!);
			}
		}
		catch (Exception)
		{
			// an unreadable file only loses the saved places
			_places.Clear();
		}
	}

	public void Register(Window window)
	{
		var name = window.GetType().FullName!;
		lock (_places)
		{
			if (_places.TryGetValue(name, out var bounds))
			{
				window.WindowStartupLocation = WindowStartupLocation.Manual;
				window.Left = bounds.Left;
				window.Top = bounds.Top;
				if (window.SizeToContent == SizeToContent.Manual)
				{
					window.Width = bounds.Width;
					window.Height = bounds.Height;
				}
			}
		}
		window.Closing += (_, _) =>
		{
			lock (_places)
			{
				_places[name] = window.RestoreBounds;
			}
		};
	}

	public void Save()
	{
		lock (_places)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file))!);
			new XDocument(new XElement("WindowPlaces", _places.Select(p =>
				new XElement("Window", new XAttribute("Name", p.Key), new XAttribute("Bounds", p.Value.ToString(CultureInfo.InvariantCulture)))))).Save(_file);
		}
	}
}

/*
 * Once loaded, scales the content by the inverse of the device transform. At 150% scaling M11 is
 * 1.5, so the content is scaled by about 0.667.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selravik.Neon.Client.Presentation.Decorators;

public class DpiDecorator : Decorator
{
	public DpiDecorator()
	{
		base.Loaded += delegate
		{
			Matrix transformToDevice = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
			ScaleTransform layoutTransform = new ScaleTransform(1.0 / transformToDevice.M11, 1.0 / transformToDevice.M22);
			if (layoutTransform.CanFreeze)
			{
				// Frozen because the transform is never changed after assignment.
				layoutTransform.Freeze();
			}
			base.LayoutTransform = layoutTransform;
		};
	}
}

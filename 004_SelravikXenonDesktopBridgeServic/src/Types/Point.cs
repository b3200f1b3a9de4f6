/*
 * A two-coordinate point kept as decimal X and Y values.
 */
namespace Selravik.XenonDesktop.Bridge.Services.MacOS.Types;

public record Point(decimal X, decimal Y);

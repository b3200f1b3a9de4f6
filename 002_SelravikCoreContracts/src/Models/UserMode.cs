namespace Selravik.Core.Contracts.Models;

public enum UserMode
{
    /// <summary>
    /// Members are single bits, 1 and 2, but there is no [Flags] attribute and zero has no name.
    /// </summary>
    Local = (1 << 0), // Dies ist ein vollwertiger Selravik-User, der sich für den DesktopClient legitimieren muss.
    LocalAndActiveDirectory = (1 << 1) // Dies ist ein Aktive-Directory-User, welcher versucht, sich via Aktive-Directory-Passwort am DesktopClient anzumelden.
}

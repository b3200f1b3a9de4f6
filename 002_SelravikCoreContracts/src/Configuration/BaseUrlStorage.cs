namespace Selravik.Core.Contracts.Configuration;

/// <summary>
/// Holds the base URLs of the running host, set once at startup.
/// </summary>
public static class BaseUrlStorage
{
    public static string? PrivateUrl { get; private set; }

    public static string? PublicUrl { get; private set; }

    public static void Initialize(string? privateUrl, string? publicUrl)
    {
        PrivateUrl = privateUrl;
        PublicUrl = publicUrl;
    }
}

namespace Selravik.Core.Helpers;

public interface IVersionHelper
{
    public string GetFullProductInformation();
    public string GetProductVersion();
    string GetDisplayVersion();
    public string GetBuildVersion();
    public string GetCopyrightYear();
    string GetProductNameAndLegalCopyright();
}

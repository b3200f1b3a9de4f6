/*
 * Holds customer name, number and support contacts. The parameterless constructor sets an empty
 * name and number and placeholder support details.
 */
namespace Selravik.Neon.Web.Contracts.Models;

public record CustomerSettingsModel(
    string CustomerName,
    string CustomerNumber,
    string SupportEMail,
    string SupportTel)
{
    public CustomerSettingsModel()
        : this(string.Empty, string.Empty, "support@vendor.example", "+00 00 000 00 00")
    {
    }
}

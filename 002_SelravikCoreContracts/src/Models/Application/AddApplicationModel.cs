/*
 * Input for registering an application by client id and display name.
 */
namespace Selravik.Core.Contracts.Models.Application;

public class AddApplicationModel
{
    public string ClientId { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;
}

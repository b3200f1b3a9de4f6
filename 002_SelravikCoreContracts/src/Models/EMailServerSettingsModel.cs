/*
 * Mail server connection settings. The client secret is marked with SensitiveWebApiData and has a
 * public setter, so it can be replaced after construction, unlike the init-only fields. A separate
 * flag records whether a secret is stored on the server.
 */
using Selravik.Core.Contracts.Attributes;

namespace Selravik.Core.Contracts.Models;

public class EMailServerSettingsModel
{
    public required string TenantId { get; init; }

    public required string ApplicationClientId { get; init; }

    [SensitiveWebApiData]
    public required string ApplicationClientSecret { get; set; }

    public required string SenderEMail { get; init; }
    public required bool IsApplicationClientSecretSetOnServer { get; init; }
    public required int EMailSendRateLimitPerHour {get; init; }
    public required string AlternativePhoneNumber { get; init; }
    public required string AlternativeEMail { get; init; }
}

/*
 * Wraps an integer organization id; as a record, instances with the same Id are equal, so a
 * default-constructed one equals SystemOrganization.
 */
using System.Text.Json.Serialization;

namespace Selravik.Core.Contracts.Models.Organization;

[JsonConverter(typeof(OrganizationIdJsonConverter))]
public record OrganizationId
{
    /// <summary>
    /// Organization 0 is the system organization (see OrganizationSeeder).
    /// </summary>
    public static readonly OrganizationId SystemOrganization = new(0);

    public OrganizationId() { }

    public OrganizationId(int id) => Id = id;

    public int Id { get; init; }

    public override string ToString() => Id.ToString();
}

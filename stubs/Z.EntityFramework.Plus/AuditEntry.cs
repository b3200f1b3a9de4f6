// Stand-in for Z.EntityFramework.Plus: the audit entry row (one per changed entity) that the audit tables derive from.
using System.ComponentModel.DataAnnotations;

namespace Z.EntityFramework.Plus;

public class AuditEntry
{
    [Key]
    public int AuditEntryID { get; set; }
    public string? EntitySetName { get; set; }
    public string? EntityTypeName { get; set; }
    public AuditEntryState State { get; set; }
    public string? StateName { get; set; }
    public string? CreatedBy { get; set; }
    public DateTime CreatedDate { get; set; }
    public List<AuditEntryProperty> Properties { get; set; } = new();
}

public enum AuditEntryState
{
    EntityAdded,
    EntityModified,
    EntityDeleted
}

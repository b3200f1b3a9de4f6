// Stand-in for Z.EntityFramework.Plus: one changed property of an audit entry, old and new value as text.
using System.ComponentModel.DataAnnotations;

namespace Z.EntityFramework.Plus;

public class AuditEntryProperty
{
    [Key]
    public int AuditEntryPropertyID { get; set; }
    public int AuditEntryID { get; set; }
    public AuditEntry? Parent { get; set; }
    public string? PropertyName { get; set; }
    public string? RelationName { get; set; }
    public string? OldValue { get; set; }
    public string? NewValue { get; set; }
}

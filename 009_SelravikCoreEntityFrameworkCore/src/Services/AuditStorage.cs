/*
 * Audits Entity Framework Core saves. Before the real save, each added, modified or deleted entity
 * gets its audited dates stamped. An audit entry with per-property old and new values is then
 * added to the same context, so it is written in the same save. After the save, entries for added
 * entities whose keys the database generated get the real key, which needs a second save. Old
 * audit entries are removed in batches with set-based deletes.
 */
using System.Globalization;
using System.Linq.Expressions;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Selravik.Core.Contracts.ServiceInterfaces;
using Selravik.Core.EntityFrameworkCore.Entities.Audit;
using Z.EntityFramework.Plus;

namespace Selravik.Core.EntityFrameworkCore.Services;

/// <summary>
/// Sets the audited dates and writes one audit entry (with its changed properties) per added,
/// modified or deleted entity on every save; the acting user comes from the current request.
/// </summary>
public class AuditStorage : IAuditStorage
{
    private readonly INowProvider _nowProvider;
    private readonly IHttpContextAccessor? _httpContextAccessor;

    /// <summary>
    /// Without an HTTP context accessor, audit entries are written with a null user name and id.
    /// </summary>
    public AuditStorage(INowProvider nowProvider, IHttpContextAccessor? httpContextAccessor = null)
    {
        _nowProvider = nowProvider;
        _httpContextAccessor = httpContextAccessor;
    }

    public void ConfigureAuditEntries(ModelBuilder builder)
    {
        builder.Entity<AuditEntry>().ToTable("AuditEntries");
        // Each property row belongs to exactly one audit entry through AuditEntryID.
        builder.Entity<AuditEntryProperty>().ToTable("AuditEntryProperties")
               .HasOne(x => x.Parent).WithMany(x => x.Properties).HasForeignKey(x => x.AuditEntryID);
    }

    public int SaveChangesAndAudit(DbContext dbContext, Func<int> saveChangesBase)
    {
        // PrepareAudit must run before the save so the audit rows go in with the changes. The
        // returned count comes from the first save and includes those audit rows.
        var pending = PrepareAudit(dbContext);
        var result = saveChangesBase();
        if (CompleteAudit(pending))
        {
            // This second save only updates EntityPrimaryKey on audit rows that are already saved,
            // and its count is discarded.
            saveChangesBase();
        }
        return result;
    }

    public async Task<int> SaveChangesAndAuditAsync(DbContext dbContext, Func<CancellationToken, Task<int>> saveChangesBase, CancellationToken cancellationToken = default)
    {
        var pending = PrepareAudit(dbContext);
        var result = await saveChangesBase(cancellationToken);
        if (CompleteAudit(pending))
        {
            // If the token is cancelled here, the first save has already been committed, and added
            // entities' audit rows keep a null key.
            await saveChangesBase(cancellationToken);
        }
        return result;
    }

    public async Task<int> DeleteAuditEntriesAsync(DbContext dbContext, Expression<Func<SelravikAuditEntry, bool>> predicate, string? type = null, int batchSize = 10000)
    {
        var query = dbContext.Set<SelravikAuditEntry>().Where(predicate);
        if (type is not null)
        {
            query = query.Where(x => x.EntityTypeName == type);
        }

        var deleted = 0;
        while (true)
        {
            // Each pass reads up to batchSize ids again from the filtered query. Deleted rows no
            // longer match, so the loop ends when a read comes back empty. For example, 25,000
            // matches with a batch size of 10,000 take three deleting passes and a fourth, empty
            // read. A batchSize of 0 returns 0 at once.
            var ids = await query.OrderBy(x => x.AuditEntryID).Select(x => x.AuditEntryID).Take(batchSize).ToArrayAsync();
            if (ids.Length == 0)
            {
                return deleted;
            }

            // Property rows go first, because they reference their entry through the foreign key.
            // ExecuteDeleteAsync runs directly in the database, bypassing the change tracker and
            // SaveChanges.
            await dbContext.Set<SelravikAuditEntryProperty>().Where(x => ids.Contains(x.AuditEntryID)).ExecuteDeleteAsync();
            // Only entry rows are counted, not their property rows.
            deleted += await dbContext.Set<SelravikAuditEntry>().Where(x => ids.Contains(x.AuditEntryID)).ExecuteDeleteAsync();
        }
    }

    /// <summary>
    /// Stamps audited dates and adds the audit entries to the context, so they are saved with the changes.
    /// </summary>
    private List<(EntityEntry Entry, SelravikAuditEntry Audit)> PrepareAudit(DbContext dbContext)
    {
        // One timestamp is used for every entity and audit entry in this save.
        var now = _nowProvider.GetUtcNowWithoutOffset();
        var user = _httpContextAccessor?.HttpContext?.User;
        // A missing or unauthenticated user gives a null id and name.
        var userId = user?.Identity?.IsAuthenticated == true ? user.GetUserIdClaim() : null;
        var userName = user?.Identity?.IsAuthenticated == true ? user.GetUserNameClaim() : null;
        var pending = new List<(EntityEntry, SelravikAuditEntry)>();

        // The tracked entries are copied first, because dbContext.Add below adds audit entries to
        // the tracker during the loop.
        foreach (var entry in dbContext.ChangeTracker.Entries().ToArray())
        {
            // Audit rows are never audited themselves, and unchanged or detached entities are
            // skipped.
            if (entry.Entity is AuditEntry or AuditEntryProperty || entry.State is not (EntityState.Added or EntityState.Modified or EntityState.Deleted))
            {
                continue;
            }

            if (entry.Entity is IAuditedEntity audited)
            {
                // DateCreated is set only on insert and DateModified on insert and update; deleted
                // entities keep their dates.
                if (entry.State == EntityState.Added)
                {
                    audited.DateCreated = now;
                }
                if (entry.State != EntityState.Deleted)
                {
                    audited.DateModified = now;
                }
            }

            // Any state reaching the default arm is Deleted, because the filter above lets only
            // the three states through.
            var state = entry.State switch
            {
                EntityState.Added => AuditEntryState.EntityAdded,
                EntityState.Modified => AuditEntryState.EntityModified,
                _ => AuditEntryState.EntityDeleted
            };
            // For an added entity with a database-generated key, the key is still temporary here,
            // so EntityPrimaryKey starts as null until CompleteAudit fills it in.
            var audit = new SelravikAuditEntry
            {
                EntitySetName = entry.Metadata.GetTableName(),
                EntityTypeName = entry.Metadata.ClrType.Name,
                State = state,
                StateName = state.ToString(),
                ResolvedState = entry.State.ToString(),
                CreatedBy = userName,
                CreatedById = userId,
                CreatedDate = now,
                EntityPrimaryKey = GetPrimaryKey(entry)
            };

            foreach (var property in entry.Properties)
            {
                // Modified entities record only the properties that changed, while added and
                // deleted entities record every property.
                if (entry.State == EntityState.Modified && !property.IsModified)
                {
                    continue;
                }
                // Added entities have no old value and deleted entities have no new value.
                audit.Properties.Add(new SelravikAuditEntryProperty
                {
                    PropertyName = property.Metadata.Name,
                    OldValue = entry.State == EntityState.Added ? null : ToText(property.OriginalValue),
                    NewValue = entry.State == EntityState.Deleted ? null : ToText(property.CurrentValue)
                });
            }

            // Added to the caller's context, so the caller's save inserts it together with the
            // audited change.
            dbContext.Add(audit);
            pending.Add((entry, audit));
        }

        return pending;
    }

    /// <summary>
    /// Keys generated by the database are known only after the save; true when an entry got one.
    /// </summary>
    private static bool CompleteAudit(List<(EntityEntry Entry, SelravikAuditEntry Audit)> pending)
    {
        var changed = false;
        // Only added entities can receive generated keys, so only their audit entries are checked
        // again.
        foreach (var (entry, audit) in pending.Where(x => x.Audit.State == AuditEntryState.EntityAdded))
        {
            var key = GetPrimaryKey(entry);
            // After the save the temporary key values have been replaced with the stored ones, so
            // the recomputed key differs from the null recorded earlier.
            if (key != audit.EntityPrimaryKey)
            {
                audit.EntityPrimaryKey = key;
                changed = true;
            }
        }
        return changed;
    }

    private static string? GetPrimaryKey(EntityEntry entry)
    {
        var key = entry.Metadata.FindPrimaryKey();
        // Returns null when the entity type has no primary key, or when any part of the key is
        // still a temporary value.
        if (key is null || key.Properties.Any(p => entry.Property(p.Name).IsTemporary))
        {
            return null;
        }
        // Composite key parts are joined with commas in key order; for example, parts 5 and "A"
        // give "5,A".
        return string.Join(",", key.Properties.Select(p => ToText(entry.Property(p.Name).CurrentValue)));
    }

    /// <summary>
    /// Invariant culture keeps numbers and dates formatted the same whatever the server culture. A
    /// null value becomes an empty string.
    /// </summary>
    private static string? ToText(object? value) => Convert.ToString(value, CultureInfo.InvariantCulture);
}

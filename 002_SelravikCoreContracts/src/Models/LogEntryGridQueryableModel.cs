/*
 * Flat record of one log row, keyed by a long Id, as a grid query reads it; being a record, two
 * instances are equal when every property matches.
 */
using System.ComponentModel.DataAnnotations;

namespace Selravik.Core.Contracts.Models
{
    public record LogEntryGridQueryableModel : IModelWithId<long>
    {
        public long Id { get; set; }
        public string Level { get; set; } = "";
        public DateTime Timestamp { get; set; }
        public string Instance { get; set; } = "";
        public string? ProcessType { get; set; }
        public string? UserId { get; set; }
        public int? OrganizationId { get; set; }
        public Guid? TransactionId { get; set; }
        public string Logger { get; set; } = "";
        /// <summary>
        /// Nullable text columns start as empty strings rather than null, so they are null only
        /// when null is assigned.
        /// </summary>
        public string? Callsite { get; set; } = "";
        public string? Scope { get; set; } = "";
        public string? Message { get; set; } = "";
        public string? EncryptedMessage { get; set; } = "";
        public string? Exception { get; set; } = "";
    }
}

/*
 * Optional filters for a user grid: a list of user ids and one claim text, each null when not
 * given.
 */
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;

namespace Selravik.Core.Contracts.Models
{
    public class UserDxDataGridFilters
    {
        public string[]? UserIdFilter { get; set; }
        public string? ClaimFilter { get; set; }
    }
}

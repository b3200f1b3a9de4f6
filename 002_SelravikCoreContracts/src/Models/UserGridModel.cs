/*
 * Extends the queryable user record with a per-row IsRowInvalid flag.
 */
using System.ComponentModel.DataAnnotations;

namespace Selravik.Core.Contracts.Models
{
    public record UserGridModel : UserGridQueryableModel
    {
        /// <summary>
        /// The base constructor copies every base property from parent, while IsRowInvalid starts
        /// false.
        /// </summary>
        public UserGridModel(UserGridQueryableModel parent)
            : base(parent)
        {
        }

        public UserGridModel() { }

        public bool IsRowInvalid { get; set; }
    }
}

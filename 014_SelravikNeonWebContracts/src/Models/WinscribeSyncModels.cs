/*
 * Positional records hold facility, author, department and job type data, linked by integer ids
 * and a facility database name rather than by object references.
 */
using Selravik.Neon.Web.Contracts.Helpers;

namespace Selravik.Neon.Web.Contracts.Models
{
    public record WinscribeFacilityModel(string Name, string Description);
    public record WinscribeSyncAuthorModel(string FirstName, string LastName, string UserName, int FacilityUserId, string FacilityDatabase, int DepartmentId);
    public record WinscribeSyncDepartmentModel(int DepartmentId, string Department, string FacilityDatabase, int[] JobTypeIds);
    public record WinscribeSyncJobTypeModel(int JobTypeId, string Description, string FacilityDatabase)
    {
        /// <summary>
        /// Recomputed from JobTypeId and Description on every read and never stored, so it plays no
        /// part in record equality.
        /// </summary>
        public string JobTypeKeyword => JobTypeHelpers.GetJobTypeKeyword(JobTypeId, Description);
    }
}

/*
 * Joins a job-type id and a description with an underscore: 5 and "Letter" give "5_Letter".
 */
namespace Selravik.Neon.Web.Contracts.Helpers
{
    public static class JobTypeHelpers
    {
        public static string GetJobTypeKeyword(int jobTypeId, string description)
        {
            return string.Format("{0}_{1}", jobTypeId, description);
        }
    }
}

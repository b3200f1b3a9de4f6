/*
 * Numbers the workflow keyword kinds; authors use 1, report types 2.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public enum KeywordType
    {
        Author = 1,
        JobType = 2,
        Keyword3 = 3,
        Keyword4 = 4
    }
}

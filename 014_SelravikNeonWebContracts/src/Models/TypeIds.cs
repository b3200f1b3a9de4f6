/*
 * Holds six independent string properties, one per named field, each left null until assigned;
 * nothing here validates or relates them.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class TypeIds
    {
        public string Author { get; set; }
        public string Computername { get; set; }
        public string Jobname { get; set; }
        public string Windowsuser { get; set; }
        public string Jobtype { get; set; }
        public string Serialnumber { get; set; }
    }
}

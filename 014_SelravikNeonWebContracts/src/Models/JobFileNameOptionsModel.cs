/*
 * JobFileNameExamples holds one string per file-name component, and JobFileNameOptionsModel
 * bundles those examples with an allowed-characters string and a TypeIds value; every property
 * starts as null.
 */
namespace Selravik.Neon.Web.Contracts.Models
{
    public class JobFileNameExamples
    {
        public string Author { get; set; }
        public string Computername { get; set; }
        public string Jobname { get; set; }
        public string Jobtype { get; set; }
        public string Serialnumber { get; set; }
        public string Windowsuser { get; set; }
        public string Extension { get; set; }
    }

    public class JobFileNameOptionsModel
    {

        public JobFileNameExamples Examples { get; set; }

        public string AllowedCharacters { get; set; }

        public TypeIds TypeIds { get; set; }
    }
}

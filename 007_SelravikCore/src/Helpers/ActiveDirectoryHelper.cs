/*
 * Keeps only the domain components of a comma-separated search path, so "CN=App, OU=Svc, DC=corp,
 * DC=local" becomes "DC=corp,DC=local".
 */
using System.Linq;

namespace Selravik.Core.Helpers;

public class ActiveDirectoryHelper
{
    public static string ExtractDomainControllerPartsFromSearchPath(string searchPath)
    {
        var adParts = from p in searchPath.Split(',') 
            select p.Trim() into p where p.StartsWith("dc=", System.StringComparison.OrdinalIgnoreCase) select p;
        return string.Join(",", adParts);
    }
}

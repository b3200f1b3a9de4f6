using System.Linq;
using Newtonsoft.Json;

namespace Selravik.Core.Helpers
{
    public static class DiffUtility
    {
        /// <summary>
        /// One Difference per public property whose value (as JSON) differs between a and b.
        /// </summary>
        public static Difference[] GetDiffs<T>(T a, T b)
        {
            return typeof(T).GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => new Difference(p.Name)
                {
                    ValueA = a == null ? null : JsonConvert.SerializeObject(p.GetValue(a)),
                    ValueB = b == null ? null : JsonConvert.SerializeObject(p.GetValue(b))
                })
                .Where(d => d.ValueA != d.ValueB)
                .ToArray();
        }
    }
}

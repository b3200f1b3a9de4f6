// Stand-in for DevExtreme.AspNet.Data.ResponseModel (not served here): the result shapes the grid reads.
using System.Collections;

namespace DevExtreme.AspNet.Data.ResponseModel
{
    public class LoadResult
    {
        public IEnumerable? data { get; set; }
        public int totalCount { get; set; } = -1;
        public int groupCount { get; set; } = -1;
        public object?[]? summary { get; set; }
    }

    public class Group
    {
        public object? key { get; set; }
        public IList? items { get; set; }
        public int? count { get; set; }
        public object?[]? summary { get; set; }
    }
}

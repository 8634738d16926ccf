/*
 * Carries one page of T results, with page position, totals, page size and an untyped context
 * object.
 */
using System.Collections.Generic;

namespace EngineEntity
{
    public class Page<T>
    {
        public long CurrentPage { get; set; }
        public long TotalPages { get; set; }
        public long TotalItems { get; set; }
        public long ItemsPerPage { get; set; }
        public List<T> Items { get; set; }
        public object Context { get; set; }
    }
}

using System.Collections.Generic;

namespace Telbeto.Utility.Pagination;

/// <summary>
/// Paged list
/// </summary>
public class PagedList<T>
{
    /// <summary>
    /// Items of the page
    /// </summary>
    public List<T> Items { get; set; } = new();

    /// <summary>
    /// Page number
    /// </summary>
    public int Page { get; set; }

    /// <summary>
    /// Page size
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// Count of all matching items
    /// </summary>
    public int TotalCount { get; set; }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace Telbeto.Utility.Pagination;

/// <summary>
/// Uri extension
/// </summary>
public static class UriExtension
{
    /// <summary>
    /// Make a relative uri
    /// </summary>
    public static Uri ToUri(this string uri) => new(uri, UriKind.Relative);

    /// <summary>
    /// Append one escaped path segment
    /// </summary>
    public static Uri AddPath(this Uri uri, string segment) =>
        $"{uri.OriginalString.TrimEnd('/')}/{Uri.EscapeDataString(segment)}".ToUri();

    /// <summary>
    /// Append escaped query parameters, without null values if skipNull
    /// </summary>
    public static Uri AddQuery(this Uri uri, IDictionary<string, string> query, bool skipNull)
    {
        var pairs = query.Where(p => !skipNull || p.Value is not null)
            .Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value ?? "")}");
        return $"{uri.OriginalString}?{string.Join("&", pairs)}".ToUri();
    }
}

using System;

namespace Telbeto.Webhook.Client.Abstraction.Model;

/// <summary>
/// Webhook history query
/// </summary>
public class WebhookHistoryQuery
{
    /// <summary>
    /// Page number, starting at 1
    /// </summary>
    public int Page { get; set; }

    /// <summary>
    /// Page size
    /// </summary>
    public int PageSize { get; set; }

    /// <summary>
    /// Webhook id
    /// </summary>
    public string WebhookId { get; set; }

    /// <summary>
    /// Earliest request time
    /// </summary>
    public DateTime? StartedAt { get; set; }

    /// <summary>
    /// Latest request time
    /// </summary>
    public DateTime? EndedAt { get; set; }
}

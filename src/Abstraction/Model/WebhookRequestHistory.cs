using System;

namespace Telbeto.Webhook.Client.Abstraction.Model;

/// <summary>
/// Webhook request history
/// </summary>
public class WebhookRequestHistory
{
    /// <summary>
    /// Webhook id
    /// </summary>
    public string WebhookId { get; set; }

    /// <summary>
    /// Request time
    /// </summary>
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Request url
    /// </summary>
    public string Url { get; set; }

    /// <summary>
    /// Request payload
    /// </summary>
    public string Payload { get; set; }

    /// <summary>
    /// Response status code
    /// </summary>
    public int StatusCode { get; set; }
}

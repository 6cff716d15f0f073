/*
 * Calls the webhook service over the injected HttpClient, using paths relative to its configured
 * base address. Each method catches every exception and logs failures instead of throwing. History
 * paging returns an empty list on error, and clearing history returns normally either way, so
 * callers cannot tell a failure from success.
 */
using Telbeto.Utility.Pagination;
using Telbeto.Webhook.Client.Abstraction;
using Telbeto.Webhook.Client.Abstraction.Model;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Telbeto.Webhook.Client;

/// <summary>
/// Webhook http client
/// </summary>
public class WebhookHttpClient : IWebhookHttpClient
{
    /// <summary>
    /// The camelCase naming policy maps the history JSON's property names onto PagedList and
    /// WebhookRequestHistory. Without a case-insensitive setting, names must match that casing
    /// exactly.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOpt = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
    };

    private readonly HttpClient _http;

    private readonly ILogger<WebhookHttpClient> _logger;

    /// <summary>
    /// Initializes a new instance of the WebhookHttpClient class.
    /// </summary>
    public WebhookHttpClient(HttpClient http, ILogger<WebhookHttpClient> logger)
    {
        _http = http;
        _logger = logger;
    }

    /// <summary>
    /// Clear webhook history
    /// </summary>
    public async Task ClearHistoryAsync(string webhookId)
    {
        try
        {
            var requestUri = "clear-history".ToUri()
                .AddPath(webhookId)
                .ToString();

            // Sends a PUT with no body. Only the status code decides success.
            var httpResponse = await _http.PutAsync(requestUri, null);

            if (!httpResponse.IsSuccessStatusCode)
            {
                var content = await httpResponse.Content.ReadAsStringAsync();
                _logger.LogError("Error in clear webhook history. {statusCode}, {content}", httpResponse.StatusCode, content);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error in clear webhook history. {webhookId}", webhookId);
        }
    }

    /// <summary>
    /// Get webhook history paged list
    /// </summary>
    public async Task<PagedList<WebhookRequestHistory>> GetHistoryPagedListAsync(WebhookHistoryQuery query)
    {
        try
        {
            // The optional fields become null entries when absent. Invariant culture keeps the
            // date text the same whatever the server's locale.
            var q = new Dictionary<string, string>
            {
                {"PageSize", query.PageSize.ToString() },
                {"Page", query.Page.ToString() },
                {"WebhookId", query.WebhookId },
                {"StartedAt", query.StartedAt?.ToString(CultureInfo.InvariantCulture) },
                {"EndedAt", query.EndedAt?.ToString(CultureInfo.InvariantCulture) }
            };

            var requestUri = "history".ToUri().AddQuery(q, true)
                .ToString();

            var httpResponse = await _http.GetAsync(requestUri);
            // The body is read before the status check so that an error response can be logged
            // along with its status.
            var content = await httpResponse.Content.ReadAsStringAsync();

            if (!httpResponse.IsSuccessStatusCode)
            {
                _logger.LogError("Error in get history list. {statusCode}, {content}", httpResponse.StatusCode, content);
                // An empty PagedList stands for failure, and it looks the same as a genuinely
                // empty result.
                return new();
            }

            return JsonSerializer.Deserialize<PagedList<WebhookRequestHistory>>(content, JsonOpt);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error in get history list. {@query}", query);
            // Network, URI and JSON errors end here too, logged with the whole query object.
            return new();
        }
    }
}

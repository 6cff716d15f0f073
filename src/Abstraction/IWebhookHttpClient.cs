using Telbeto.Utility.Pagination;
using Telbeto.Webhook.Client.Abstraction.Model;
using System.Threading.Tasks;

namespace Telbeto.Webhook.Client.Abstraction;

/// <summary>
/// Webhook http client
/// </summary>
public interface IWebhookHttpClient
{
    /// <summary>
    /// Clear webhook history
    /// </summary>
    Task ClearHistoryAsync(string webhookId);

    /// <summary>
    /// Get webhook history paged list
    /// </summary>
    Task<PagedList<WebhookRequestHistory>> GetHistoryPagedListAsync(WebhookHistoryQuery query);
}

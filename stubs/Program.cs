// Stand-in for the webhook service, which these machines lack: serves the --history file from memory.
using Telbeto.Utility.Pagination;
using Telbeto.Webhook.Client.Abstraction.Model;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

var app = WebApplication.Create(args);
var token = app.Configuration["token"];
var history = JsonSerializer.Deserialize<List<WebhookRequestHistory>>(File.ReadAllText(app.Configuration["history"]), JsonSerializerOptions.Web);

app.Use((context, next) => token is null || context.Request.Headers.Authorization == $"Bearer {token}"
    ? next() : Results.Unauthorized().ExecuteAsync(context));

app.MapGet("/history", ([AsParameters] WebhookHistoryQuery q) =>
{
    var found = history.Where(h => (string.IsNullOrEmpty(q.WebhookId) || h.WebhookId == q.WebhookId)
        && !(h.CreatedAt < q.StartedAt || h.CreatedAt > q.EndedAt)).OrderByDescending(h => h.CreatedAt).ToList();
    return new PagedList<WebhookRequestHistory>
    {
        Items = found.Skip((q.Page - 1) * q.PageSize).Take(q.PageSize).ToList(),
        Page = q.Page,
        PageSize = q.PageSize,
        TotalCount = found.Count,
    };
});

app.MapPut("/clear-history/{webhookId}", (string webhookId) => history.RemoveAll(h => h.WebhookId == webhookId));

app.Run();

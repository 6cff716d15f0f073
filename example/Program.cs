// The library's example: <endpoint> history <webhookId> [page] [pageSize] [startedAt] [endedAt] | <endpoint> clear <webhookId>
using Telbeto.Webhook.Client.Abstraction;
using Telbeto.Webhook.Client.Abstraction.Model;
using Telbeto.Webhook.Client.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Text.Json;

var token = Environment.GetEnvironmentVariable("WEBHOOK_TOKEN");
await using var provider = new ServiceCollection()
    .AddLogging(b => b.AddConsole().SetMinimumLevel(LogLevel.Warning))
    .AddWebhookHttpClient((sp, o) =>
    {
        // args[0] to args[2] are read without checks, so fewer than three arguments throws
        // IndexOutOfRangeException.
        o.Endpoint = args[0];
        // With WEBHOOK_TOKEN unset, AccessToken stays null and, as the tests show, no
        // Authorization header is sent.
        o.AccessToken = token is null ? null : _ => token;
    })
    .BuildServiceProvider();
var client = provider.GetRequiredService<IWebhookHttpClient>();

// Gives null past the end of args, so "url history id" falls back to page 1 and page size 10.
string Arg(int i) => args.Length > i ? args[i] : null;
// Any second argument other than "clear" runs the history query.
if (args[1] == "clear")
{
    await client.ClearHistoryAsync(args[2]);
    return;
}

// Dates are parsed by DateTime.Parse, which throws on text it cannot read.
var page = await client.GetHistoryPagedListAsync(new WebhookHistoryQuery
{
    WebhookId = args[2],
    Page = int.Parse(Arg(3) ?? "1"),
    PageSize = int.Parse(Arg(4) ?? "10"),
    StartedAt = Arg(5) is null ? null : DateTime.Parse(args[5]),
    EndedAt = Arg(6) is null ? null : DateTime.Parse(args[6]),
});
Console.WriteLine(JsonSerializer.Serialize(page));

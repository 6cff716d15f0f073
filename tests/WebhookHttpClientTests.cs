/*
 * Tests the client through dependency injection by making the test class its own HTTP handler:
 * every request the built client sends lands in SendAsync, which records it and returns what
 * _answer gives. Each test sets _answer, calls the client, then checks the captured URI, method
 * and Authorization header and the parsed page.
 */
using Telbeto.Webhook.Client.Abstraction;
using Telbeto.Webhook.Client.Abstraction.Model;
using Telbeto.Webhook.Client.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Telbeto.Webhook.Client.Tests;

public class WebhookHttpClientTests : HttpMessageHandler
{
    /// <summary>
    /// Holds only the last request sent, so each test asserts on its final call.
    /// </summary>
    private HttpRequestMessage _request;

    /// <summary>
    /// The default is an empty 200 response, which the clear test relies on.
    /// </summary>
    private Func<HttpResponseMessage> _answer = () => new HttpResponseMessage();

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        _request = request;
        return Task.FromResult(_answer());
    }

    private IWebhookHttpClient Client(string token) => new ServiceCollection()
        .AddWebhookHttpClient((sp, o) =>
        {
            // Later paths are appended after "api/", as the expected URIs show.
            o.Endpoint = "http://hooks.test/api/";
            o.AccessToken = token is null ? null : _ => token;
        })
        .ConfigureHttpClientDefaults(b => b.ConfigurePrimaryHttpMessageHandler(() => this))
        .BuildServiceProvider().GetRequiredService<IWebhookHttpClient>();

    [Fact]
    public async Task History_SendsQueryAndToken_ReadsPage()
    {
        _answer = () => new HttpResponseMessage { Content = new StringContent("""{"items":[{"statusCode":500}],"page":2}""") };

        var page = await Client("t").GetHistoryPagedListAsync(new WebhookHistoryQuery
        {
            Page = 2,
            PageSize = 10,
            WebhookId = "a b",
            StartedAt = new DateTime(2026, 12, 1, 10, 0, 0),
        });

        // EndedAt is null and leaves no parameter, the space in "a b" becomes %20, and the
        // slashes, spaces and colons of the date are escaped too.
        Assert.Equal("http://hooks.test/api/history?PageSize=10&Page=2&WebhookId=a%20b&StartedAt=12%2F01%2F2026%2010%3A00%3A00",
            _request.RequestUri.AbsoluteUri);
        Assert.Equal("Bearer t", _request.Headers.Authorization.ToString());
        // The lowercase JSON names "page" and "statusCode" must map onto Page and StatusCode.
        Assert.Equal((2, 500), (page.Page, page.Items[0].StatusCode));
    }

    [Fact]
    public async Task Clear_PutsToEscapedId_WithoutToken()
    {
        await Client(null).ClearHistoryAsync("a/b");

        Assert.Equal(HttpMethod.Put, _request.Method);
        // "a/b" must stay one escaped segment, a%2Fb, not become two path segments.
        Assert.Equal("http://hooks.test/api/clear-history/a%2Fb", _request.RequestUri.AbsoluteUri);
        Assert.Null(_request.Headers.Authorization);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task Failure_GivesEmptyPage_AndClearDoesNotThrow(bool transportFails)
    {
        // One case fails with a 502 Bad Gateway status, the other throws before any response
        // exists.
        _answer = () => transportFails ? throw new HttpRequestException() : new HttpResponseMessage(System.Net.HttpStatusCode.BadGateway);
        var client = Client("t");

        Assert.Empty((await client.GetHistoryPagedListAsync(new WebhookHistoryQuery())).Items);
        await client.ClearHistoryAsync("a");
    }
}

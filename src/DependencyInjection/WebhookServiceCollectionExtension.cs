/*
 * Registers a typed HTTP client for IWebhookHttpClient. Each time the client is configured, it
 * builds fresh WebhookClientOptions from the caller's callback, sets the base address, and adds a
 * bearer Authorization header when a token factory is given.
 */
using Telbeto.Webhook.Client;
using Telbeto.Webhook.Client.Abstraction;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Telbeto.Webhook.Client.DependencyInjection;

/// <summary>
/// Webhook service collection extension
/// </summary>
public static class WebhookServiceCollectionExtension
{
    /// <summary>
    /// Add service with webhook http client
    /// </summary>
    /// <param name="services">Service collection</param>
    /// <param name="options">Webhook client options</param>
    public static IServiceCollection AddWebhookHttpClient(this IServiceCollection services, Action<IServiceProvider, WebhookClientOptions> options)
    {
        services.AddHttpClient<IWebhookHttpClient, WebhookHttpClient>((sp, http) =>
        {
            // A new options object is filled on every configuration pass, so values resolved from
            // the service provider are read at that time.
            var op = new WebhookClientOptions();
            options(sp, op);

            http.BaseAddress = new Uri(op.Endpoint);

            if (op.AccessToken is not null)
            {
                // The header value is "Bearer " followed by the token, added without header-format
                // validation.
                http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", string.Join(
                    " ",
                    "Bearer",
                    op.AccessToken(sp)));
            }
        });

        return services;
    }
}

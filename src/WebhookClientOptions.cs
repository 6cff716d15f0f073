/*
 * Holds the webhook base address and an optional access-token factory.
 */
using System;

namespace Telbeto.Webhook.Client;

public class WebhookClientOptions
{
    public string Endpoint { get; set; }

    public Func<IServiceProvider, string> AccessToken { get; set; }
}

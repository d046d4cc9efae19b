/*
 * Adds details to each Sentry event before it is sent: browser and OS contexts from the user-agent
 * service, plus the user id, email and GPN read from the current Fluxor token and profile states.
 * If any step throws, the message is written to the console and the event is still returned,
 * keeping whatever fields were set before the failure.
 */
using Fluxor;
using Sentry;
using Sentry.Extensibility;
using Sentry.Protocol;
using System;
using System.Collections.Generic;
using BrideMex.Account.Application.Services;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;

namespace BrideMex.SharedUI.Utilities;

public class CustomSentryEventProcessor : ISentryEventProcessor
{
    private IUserAgentInformationService userAgentInformation;
    private IState<TokenInfoState> tokenInfoState;
    private IState<ProfileState> profileState;

    public CustomSentryEventProcessor(
        IUserAgentInformationService userAgentInformation,
        IState<TokenInfoState> tokenInfoState,
        IState<ProfileState> profileState)
    {
        this.userAgentInformation = userAgentInformation;
        this.tokenInfoState = tokenInfoState;
        this.profileState = profileState;
    }

    public SentryEvent Process(SentryEvent @event)
    {
        // Fields are filled in order, so an exception while reading the user agent leaves the user
        // id, email and GPN unset.
        try
        {
            @event.Contexts["browser"] = new Browser
            {
                Name = userAgentInformation.UserAgent.Name,
                Version = userAgentInformation.UserAgent.Version,
            };
            @event.Contexts["os"] = new Sentry.Protocol.OperatingSystem
            {
                Name = userAgentInformation.UserAgent.OperatingSystem,
            };
            @event.User.Id = tokenInfoState.Value.UserId.ToString();
            @event.User.Email = profileState.Value.Email;
            // This assigns a new dictionary, replacing any existing `Other` entries instead of
            // merging with them.
            @event.User.Other = new Dictionary<string, string>
            {
                { "GPN", tokenInfoState.Value.Gpn },
            };
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }

        return @event;
    }
}

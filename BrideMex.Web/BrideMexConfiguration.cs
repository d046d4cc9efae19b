/*
 * Program.cs binds the whole configuration onto this class, so each property is filled from the
 * key of the same name; an absent key keeps the default shown, and BaseAddress stays null.
 */
using BrideMex.Account.Domain.Enums;
using BrideMex.Shared.Infrastructure.Services.Configuration;

namespace BrideMex.Web;

/// <summary>
/// The program's settings, read from wwwroot/appsettings.json.
/// </summary>
public class BrideMexConfiguration : IBrideMexConfiguration
{
    public bool UseFakeBackend { get; set; }
    public string BackendUrl { get; set; } = string.Empty;
    public Uri BaseAddress { get; set; } = null!;
    public string GoogleAnalytics { get; set; } = string.Empty;
    public PlatformType PlatformType { get; set; }
    public string SentryDsn { get; set; } = string.Empty;
    public EnvironmentType Environment { get; set; }
}

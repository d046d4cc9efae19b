/*
 * The state of one browser call as the call screen shows it: who is on the line, its CallStatus
 * with separate display text, when it started, and hold and mute flags. StartDate is nullable, so
 * a call that has not started carries no time.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.Calls;

/// <summary>
/// A browser call in progress or ringing in.
/// </summary>
public class ActiveCall
{
    public string Id { get; set; } = string.Empty;
    public string? DisplayName { get; set; }
    public string User { get; set; } = string.Empty;
    public CallStatus Status { get; set; }
    /// <summary>
    /// StatusText is kept apart from Status, so the shown text need not match the enum name.
    /// </summary>
    public string StatusText { get; set; } = string.Empty;
    public DateTime? StartDate { get; set; }
    public bool OnHold { get; set; }
    public bool Holding { get; set; }
    public bool Mute { get; set; }
    public bool Muting { get; set; }
}

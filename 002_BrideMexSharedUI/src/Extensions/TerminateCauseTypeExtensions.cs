/*
 * Maps a call's termination cause to display helpers: GetIcon picks inline SVG markup from the
 * cause and the call direction, and GetColor picks a MudBlazor color. Both accept a nullable cause
 * and treat null as no data, returning an empty string or Color.Dark. The two methods group causes
 * differently, so an icon and its color are chosen independently of each other.
 */
using MudBlazor;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.SharedUI.Extensions;

public static class TerminateCauseTypeExtensions
{
    /// <summary>
    /// Returns raw SVG markup ready to render. It returns an empty string when the cause is null,
    /// when the direction is neither exactly "INCOMING" nor "OUTGOING", or when the cause is
    /// outside both groups below.
    /// </summary>
    public static string GetIcon(this TerminateCauseType? terminateCause, string callDirection)
    {
        if (terminateCause is null)
        {
            return string.Empty;
        }

        // Causes fall into two groups, each with its own incoming and outgoing icon. For example,
        // SERVERFAILED with "OUTGOING" returns the second SVG below, while NOANSWER with
        // "INCOMING" returns the third.
        switch (terminateCause)
        {
            // This grouping does not follow GetColor's success-versus-failure split: DONTCALLME,
            // SERVERFAILED and USERNOTFOUND share icons with ANSWER, yet GetColor gives them
            // Error.
            case TerminateCauseType.ANSWER:
            case TerminateCauseType.DONTCALLME:
            case TerminateCauseType.SERVERFAILED:
            case TerminateCauseType.USERNOTFOUND:
                // The direction comparison is ordinal and case-sensitive, so "incoming" falls to
                // the default branch and yields no icon.
                switch (callDirection)
                {
                    case "INCOMING":
                        // The path fills with currentColor, so the icon takes the text color of
                        // the element it is placed in, such as one set from GetColor. The raw
                        // string literal strips indentation up to the column of its closing
                        // quotes.
                        return
                            """
                            <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                <path fill="currentColor" d="M6.25001 19.65C6.00001 19.65 5.78767 19.5623 5.61301 19.387C5.43767 19.2123 5.35001 19 5.35001 18.75V10.9C5.35001 10.6833 5.42067 10.504 5.56201 10.362C5.70401 10.2207 5.88334 10.15 6.10001 10.15C6.31667 10.15 6.49601 10.2207 6.63801 10.362C6.77934 10.504 6.85001 10.6833 6.85001 10.9V17.1L18.2 5.74999C18.3333 5.61665 18.5 5.54999 18.7 5.54999C18.9 5.54999 19.075 5.62499 19.225 5.77499C19.375 5.92499 19.45 6.10399 19.45 6.31199C19.45 6.52065 19.375 6.69165 19.225 6.82499L7.90001 18.15H14.1C14.3167 18.15 14.496 18.2207 14.638 18.362C14.7793 18.504 14.85 18.6833 14.85 18.9C14.85 19.1167 14.7793 19.296 14.638 19.438C14.496 19.5793 14.3167 19.65 14.1 19.65H6.25001Z" />
                                </svg>
                            """;
                    case "OUTGOING":
                        return
                            """
                            <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                <path fill="currentColor" d="M4.87499 19.125C4.72499 18.975 4.64999 18.8 4.64999 18.6C4.64999 18.4 4.72499 18.225 4.87499 18.075L16.2 6.75H9.99999C9.78333 6.75 9.60433 6.679 9.46299 6.537C9.32099 6.39567 9.24999 6.21667 9.24999 6C9.24999 5.78333 9.32099 5.60433 9.46299 5.463C9.60433 5.321 9.78333 5.25 9.99999 5.25H17.85C18.1 5.25 18.3127 5.33733 18.488 5.512C18.6627 5.68733 18.75 5.9 18.75 6.15V14C18.75 14.2167 18.6793 14.3957 18.538 14.537C18.396 14.679 18.2167 14.75 18 14.75C17.7833 14.75 17.604 14.679 17.462 14.537C17.3207 14.3957 17.25 14.2167 17.25 14V7.8L5.89999 19.15C5.76666 19.2833 5.59999 19.35 5.39999 19.35C5.19999 19.35 5.02499 19.275 4.87499 19.125Z" />
                                </svg>
                            """;
                    default:
                        return string.Empty;
                }
            case TerminateCauseType.BUSY:
            case TerminateCauseType.CANCEL:
            case TerminateCauseType.NOANSWER:
            case TerminateCauseType.NOROUTE:
                switch (callDirection)
                {
                    case "INCOMING":
                        return
                            """
                            <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                <path fill="currentColor" d="M12.05 16.7C11.9334 16.7 11.821 16.679 11.713 16.637C11.6044 16.5957 11.5084 16.525 11.425 16.425L4.80005 9.825V14C4.80005 14.2167 4.72938 14.3957 4.58805 14.537C4.44605 14.679 4.26672 14.75 4.05005 14.75C3.83338 14.75 3.65438 14.679 3.51305 14.537C3.37105 14.3957 3.30005 14.2167 3.30005 14V8.15C3.30005 7.9 3.38738 7.68733 3.56205 7.512C3.73738 7.33733 3.95005 7.25 4.20005 7.25H10.05C10.2667 7.25 10.446 7.321 10.588 7.463C10.7294 7.60433 10.8 7.78333 10.8 8C10.8 8.21667 10.7294 8.39567 10.588 8.537C10.446 8.679 10.2667 8.75 10.05 8.75H5.85005L12.05 14.95L19.125 7.875C19.275 7.725 19.45 7.65 19.65 7.65C19.85 7.65 20.025 7.725 20.175 7.875C20.325 8.025 20.4 8.2 20.4 8.4C20.4 8.6 20.325 8.78333 20.175 8.95L12.675 16.425C12.5917 16.525 12.496 16.5957 12.388 16.637C12.2794 16.679 12.1667 16.7 12.05 16.7Z" />
                                </svg>
                            """;
                    case "OUTGOING":
                        return
                            """
                            <svg style="width:24px;height:24px" viewBox="0 0 24 24">
                                <path fill="currentColor" d="M11.95 16.7C11.8333 16.7 11.721 16.679 11.613 16.637C11.5043 16.5957 11.4083 16.525 11.325 16.425L3.82501 8.925C3.67501 8.79167 3.60001 8.625 3.60001 8.425C3.60001 8.225 3.67501 8.05 3.82501 7.9C3.97501 7.73333 4.15001 7.65 4.35001 7.65C4.55001 7.65 4.72501 7.725 4.87501 7.875L11.95 14.95L18.15 8.75H13.95C13.7333 8.75 13.5543 8.679 13.413 8.537C13.271 8.39567 13.2 8.21667 13.2 8C13.2 7.78333 13.271 7.60433 13.413 7.463C13.5543 7.321 13.7333 7.25 13.95 7.25H19.8C20.05 7.25 20.2627 7.33733 20.438 7.512C20.6127 7.68733 20.7 7.9 20.7 8.15V14C20.7 14.2167 20.6293 14.3957 20.488 14.537C20.346 14.679 20.1667 14.75 19.95 14.75C19.7333 14.75 19.5543 14.679 19.413 14.537C19.271 14.3957 19.2 14.2167 19.2 14V9.825L12.575 16.425C12.4917 16.525 12.396 16.5957 12.288 16.637C12.1793 16.679 12.0667 16.7 11.95 16.7Z" />
                                </svg>
                            """;
                    default:
                        return string.Empty;
                }
        }

        // Reached for any enum value not named in either group, including integers cast to the
        // enum outside its defined members.
        return string.Empty;
    }

    /// <summary>
    /// Only ANSWER maps to Success, every other listed cause maps to Error, and null or any
    /// unlisted value maps to Dark. For example, CANCEL gives Color.Error.
    /// </summary>
    public static Color GetColor(this TerminateCauseType? terminateCause)
    {
        if (terminateCause is null)
        {
            return Color.Dark;
        }

        // The discard arm covers enum values outside the listed ones, so the switch expression
        // never throws for an unmatched value.
        return terminateCause switch
        {
            TerminateCauseType.ANSWER => Color.Success,
            TerminateCauseType.BUSY => Color.Error,
            TerminateCauseType.NOANSWER => Color.Error,
            TerminateCauseType.NOROUTE => Color.Error,
            TerminateCauseType.USERNOTFOUND => Color.Error,
            TerminateCauseType.SERVERFAILED => Color.Error,
            TerminateCauseType.CANCEL => Color.Error,
            TerminateCauseType.DONTCALLME => Color.Error,
            _ => Color.Dark
        };
    }
}

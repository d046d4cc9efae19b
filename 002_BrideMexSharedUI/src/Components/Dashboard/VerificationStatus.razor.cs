/*
 * Code-behind for a Blazor component that turns the KycStatus parameter into display values: icon,
 * icon colour, CSS class, title, description and button text. Each getter switches on the same
 * status. NotVerified and AddressContainsErrors each get their own set of values, and every other
 * status falls through to an empty string or Color.Default. ShowKycDialog opens KycDialog through
 * the injected dialog service and logs any exception it raises.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using BrideMex.SharedUI.Components.Dialogs;
using BrideMex.Web.Infrastructure.Resources;
using MudBlazor;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Domain.Enums;
using Microsoft.AspNetCore.Components.Web;

namespace BrideMex.SharedUI.Components.Dashboard;
public partial class VerificationStatus : ComponentBase
{
    /// <summary>
    /// Supplied by the parent component and read by every getter below, so changing it changes all
    /// displayed values together.
    /// </summary>
    [Parameter]
    public KycType KycStatus { get; set; }

    [Inject]
    private ILogger<VerificationStatus> Logger { get; set; }
    [Inject]
    private IDialogService DialogService { get; set; }

    public Color GetIconColor()
    {
        return KycStatus switch
        {
            KycType.NotVerified => Color.Error,
            KycType.AddressContainsErrors => Color.Warning,
            _ => Color.Default
        };
    }
    /// <summary>
    /// The result is a CSS class name, and the empty string for other statuses means no extra
    /// class.
    /// </summary>
    private string GetStyle()
    {
        return KycStatus switch
        {
            KycType.NotVerified => "not-verified",
            KycType.AddressContainsErrors => "verify-address",
            _ => string.Empty
        };
    }
    private string GetIcon()
    {
        return KycStatus switch
        {
            KycType.NotVerified => Icons.Material.Filled.Error,
            KycType.AddressContainsErrors => Icons.Material.Filled.Warning,
            _ => string.Empty
        };
    }

    private object GetTitle()
    {
        return KycStatus switch
        {
            KycType.NotVerified => CloudSimCardResource.KycVerificationTitle,
            KycType.AddressContainsErrors => CloudSimCardResource.KycVerifyAddressTitle,
            _ => string.Empty
        };
    }
    private object GetDescription()
    {
        return KycStatus switch
        {
            KycType.NotVerified => CloudSimCardResource.KycVerificationDescription,
            KycType.AddressContainsErrors => CloudSimCardResource.KycVerifyAddressDescription,
            _ => string.Empty
        };
    }
    private string GetButtonText()
    {
        return KycStatus switch
        {
            KycType.NotVerified => CloudSimCardResource.KycVerificationButton,
            KycType.AddressContainsErrors => CloudSimCardResource.KycVerifyAddressButton,
            _ => string.Empty
        };
    }

    /// <summary>
    /// Awaits ShowAsync but discards the returned dialog reference, so the dialog's result is never
    /// read here.
    /// </summary>
    private async Task ShowKycDialog()
    {
        try
        {
            // Escape and the close button dismiss the dialog, while a click on the backdrop does
            // not.
            DialogOptions options = new()
            {
                CloseOnEscapeKey = true,
                BackdropClick = false,
                CloseButton = true
            };
            await DialogService.ShowAsync<KycDialog>(CloudSimCardResource.StepsForIdentity, options);
        }
        catch (Exception exception)
        {
            // The exception is logged and not rethrown, so a failure to open the dialog does not
            // reach the caller.
            Logger.LogError(exception, "Error on open admin chat");
        }
    }
}

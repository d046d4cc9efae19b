/*
 * Backs a Blazor component that shows a cloud SIM card's price details and lets the user pick a
 * port type and a number of years. Either choice builds a CloudsimCardOrdersRequest from the SIM
 * card id, the current port type and the locally held year count, and passes it to the parent
 * through PriceInfoDetailChanged. The year count is copied from the price item once at
 * initialization and afterwards lives only in _years. The port type, by contrast, is written back
 * into the parent's price item itself.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CloudSimCard;

public partial class CloudSimCardPriceInfoDetail
{
    /// <summary>
    /// The four icon constants each hold a complete inline SVG element on a 24 by 24 view box,
    /// sized to 24 pixels and filled with the current text colour.
    /// </summary>
    private const string ExpandLessIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M6.8731 14.5115C6.72822 14.3666 6.65578 14.191 6.65578 13.9846C6.65578 13.7782 6.72822 13.6025 6.8731 13.4577L11.3673 8.96345C11.4609 8.86987 11.5596 8.80384 11.6635 8.76538C11.7673 8.72693 11.8795 8.7077 12 8.7077C12.1205 8.7077 12.2327 8.72693 12.3365 8.76538C12.4404 8.80384 12.5391 8.86987 12.6327 8.96345L17.1519 13.4827C17.2904 13.6211 17.3596 13.7885 17.3596 13.9846C17.3596 14.1808 17.282 14.3564 17.1269 14.5115C16.982 14.6564 16.8064 14.7288 16.6 14.7288C16.3936 14.7288 16.218 14.6564 16.0731 14.5115L12 10.4384L7.9019 14.5365C7.76345 14.675 7.59615 14.7442 7.4 14.7442C7.20385 14.7442 7.02822 14.6666 6.8731 14.5115Z\" />\n    </svg>";

    private const string ExpandMoreIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12 14.6615C11.8859 14.6615 11.7753 14.6423 11.6683 14.6038C11.5612 14.5654 11.4609 14.4993 11.3673 14.4058L6.8577 9.89616C6.71283 9.75129 6.64296 9.57822 6.6481 9.37693C6.65321 9.17565 6.72821 9.00257 6.8731 8.85771C7.01796 8.71284 7.1936 8.64041 7.4 8.64041C7.6064 8.64041 7.78203 8.71284 7.9269 8.85771L12 12.9308L16.0885 8.84233C16.2333 8.69747 16.4064 8.62759 16.6077 8.63271C16.809 8.63784 16.982 8.71284 17.1269 8.85771C17.2718 9.00257 17.3442 9.17822 17.3442 9.38463C17.3442 9.59103 17.2718 9.76667 17.1269 9.91153L12.6327 14.4058C12.5391 14.4993 12.4404 14.5654 12.3365 14.6038C12.2327 14.6423 12.1205 14.6615 12 14.6615Z\" />\n    </svg>";

    private const string ArrowDropDownIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M11.3769 14.0211L9.14235 11.7865C8.85773 11.5019 8.79331 11.1747 8.94908 10.8048C9.10484 10.4349 9.38528 10.25 9.7904 10.25H14.2288C14.6339 10.25 14.9144 10.4349 15.0702 10.8048C15.2259 11.1747 15.1615 11.5019 14.8769 11.7865L12.6423 14.0211C12.5487 14.1147 12.45 14.1833 12.3462 14.2269C12.2423 14.2705 12.1301 14.2922 12.0096 14.2922C11.8891 14.2922 11.7769 14.2705 11.6731 14.2269C11.5692 14.1833 11.4705 14.1147 11.3769 14.0211Z\" />\n    </svg>";

    private const string ArrowDropUpIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M9.7904 13.75C9.38528 13.75 9.10484 13.565 8.94908 13.1952C8.79331 12.8253 8.85773 12.498 9.14235 12.2134L11.3769 9.97885C11.4705 9.88525 11.5692 9.81666 11.6731 9.77308C11.7769 9.72949 11.8891 9.7077 12.0096 9.7077C12.1301 9.7077 12.2423 9.72949 12.3462 9.77308C12.45 9.81666 12.5487 9.88525 12.6423 9.97885L14.8769 12.2134C15.1615 12.498 15.2259 12.8253 15.0702 13.1952C14.9144 13.565 14.6339 13.75 14.2288 13.75H9.7904Z\" />\n    </svg>";

    private bool _showDetail;
    /// <summary>
    /// The selected year count is kept apart from PriceInfos.Years, and every request sends this
    /// value rather than the one on the price item.
    /// </summary>
    private int _years;
    private bool _isYearsPopoverOpen;

    [Parameter]
    public CloudSimCardPriceItem PriceInfos { get; set; } = new CloudSimCardPriceItem();
    [Parameter] public Func<CloudsimCardOrdersRequest, Task>? PriceInfoDetailChanged { get; set; }

    [Inject] IBaseInfoServices BaseInfo { get; set; } = default!;

    protected override void OnInitialized()
    {
        // OnInitialized runs once per component instance, so if the parent later supplies a
        // PriceInfos with different Years, _years keeps the first value.
        _years = PriceInfos.Years;
    }

    private void OnPortTypeChanged(CloudSimCardPortType portType)
    {
        // This changes the parent-owned object in place, so the parent already holds the new port
        // type before the callback runs.
        PriceInfos.PortType = portType;
        // PriceInfoDetailChanged must be assigned, because with no callback this call throws a
        // NullReferenceException.
        PriceInfoDetailChanged!.Invoke(new CloudsimCardOrdersRequest
        {
            Id = PriceInfos.SimCardId,
            PortType = PriceInfos.PortType,
            Years = _years
        });
    }

    private void OnYearsChanged(int year)
    {
        _isYearsPopoverOpen = false;
        // The choice is stored before the request is built, so the request carries the new year
        // count together with the unchanged port type.
        _years = year;

        PriceInfoDetailChanged!.Invoke(new CloudsimCardOrdersRequest
        {
            Id = PriceInfos.SimCardId,
            PortType = PriceInfos.PortType,
            Years = _years
        });
    }

    private string GetYearDescription(int year)
    {
        // Only counts above one take the plural resource. For example, 3 gives "3 " followed by
        // Years, while 1, 0 and negative counts all use the singular Year.
        return $"{year} {(year > 1 ? CloudSimCardResource.Years : CloudSimCardResource.Year)}";
    }
}

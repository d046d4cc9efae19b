/*
 * Shows a warning panel for SIM numbers that have become unavailable, with Replace and Remove
 * buttons. The UnavailableNumbers dictionary carries two comma-joined values, parsed once in
 * OnInitialized into a Guid list and a number list; the numbers feed the message text and the ids
 * are what Remove hands back. Replace just calls the parent's OnReplaceClick, while Remove passes
 * the parsed ids to OnRemoveClick and is disabled when they cover TotalSimCardsCount or more.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CloudSimCard;

public class CloudSimCardUnavailableNumber : ComponentBase
{
    /// <summary>
    /// Raw SVG markup passed to MudIcon as its Icon string.
    /// </summary>
    private const string UnavailableIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M7.25 17.8462V18.0577C7.25 18.2702 7.3219 18.4483 7.4657 18.5921C7.60952 18.7358 7.78772 18.8077 8.0003 18.8077C8.2129 18.8077 8.39099 18.7358 8.53457 18.5921C8.67816 18.4483 8.74995 18.2702 8.74995 18.0577V17.8462C8.74995 17.6337 8.67805 17.4555 8.53425 17.3118C8.39043 17.168 8.21223 17.0962 7.99965 17.0962C7.78705 17.0962 7.60896 17.168 7.46537 17.3118C7.32179 17.4555 7.25 17.6337 7.25 17.8462ZM15.25 17.8462V18.0577C15.25 18.2702 15.3219 18.4483 15.4657 18.5921C15.6095 18.7358 15.7877 18.8077 16.0003 18.8077C16.2129 18.8077 16.391 18.7358 16.5346 18.5921C16.6782 18.4483 16.75 18.2702 16.75 18.0577V17.8462C16.75 17.6337 16.678 17.4555 16.5342 17.3118C16.3904 17.168 16.2122 17.0962 15.9997 17.0962C15.7871 17.0962 15.609 17.168 15.4654 17.3118C15.3218 17.4555 15.25 17.6337 15.25 17.8462ZM7.25 11.9423V14.1539C7.25 14.3664 7.3219 14.5445 7.4657 14.6882C7.60952 14.832 7.78772 14.9039 8.0003 14.9039C8.2129 14.9039 8.39099 14.832 8.53457 14.6882C8.67816 14.5445 8.74995 14.3664 8.74995 14.1539V11.9423C8.74995 11.7298 8.67805 11.5517 8.53425 11.408C8.39043 11.2642 8.21223 11.1923 7.99965 11.1923C7.78705 11.1923 7.60896 11.2642 7.46537 11.408C7.32179 11.5517 7.25 11.7298 7.25 11.9423ZM11.25 15.8462V18.0577C11.25 18.2702 11.3219 18.4483 11.4657 18.5921C11.6095 18.7358 11.7877 18.8077 12.0003 18.8077C12.2129 18.8077 12.391 18.7358 12.5346 18.5921C12.6782 18.4483 12.7499 18.2702 12.7499 18.0577V15.8462C12.7499 15.6337 12.6781 15.4555 12.5343 15.3118C12.3904 15.168 12.2122 15.0962 11.9997 15.0962C11.7871 15.0962 11.609 15.168 11.4654 15.3118C11.3218 15.4555 11.25 15.6337 11.25 15.8462ZM11.25 11.9423V12.1539C11.25 12.3664 11.3219 12.5445 11.4657 12.6882C11.6095 12.832 11.7877 12.9039 12.0003 12.9039C12.2129 12.9039 12.391 12.832 12.5346 12.6882C12.6782 12.5445 12.7499 12.3664 12.7499 12.1539V11.9423C12.7499 11.7298 12.6781 11.5517 12.5343 11.408C12.3904 11.2642 12.2122 11.1923 11.9997 11.1923C11.7871 11.1923 11.609 11.2642 11.4654 11.408C11.3218 11.5517 11.25 11.7298 11.25 11.9423ZM15.25 11.9423V14.1539C15.25 14.3664 15.3219 14.5445 15.4657 14.6882C15.6095 14.832 15.7877 14.9039 16.0003 14.9039C16.2129 14.9039 16.391 14.832 16.5346 14.6882C16.6782 14.5445 16.75 14.3664 16.75 14.1539V11.9423C16.75 11.7298 16.678 11.5517 16.5342 11.408C16.3904 11.2642 16.2122 11.1923 15.9997 11.1923C15.7871 11.1923 15.609 11.2642 15.4654 11.408C15.3218 11.5517 15.25 11.7298 15.25 11.9423ZM6.3077 21.5C5.80257 21.5 5.375 21.325 5.025 20.975C4.675 20.625 4.5 20.1974 4.5 19.6923V8.95963C4.5 8.71576 4.5468 8.48332 4.6404 8.26231C4.73398 8.04129 4.86282 7.84873 5.02692 7.68463L9.6846 3.02696C9.8487 2.86286 10.0413 2.73401 10.2623 2.64043C10.4833 2.54683 10.7157 2.50003 10.9596 2.50003H17.6922C18.1974 2.50003 18.625 2.67503 18.975 3.02503C19.325 3.37503 19.5 3.8026 19.5 4.30773V19.6923C19.5 20.1974 19.325 20.625 18.975 20.975C18.625 21.325 18.1974 21.5 17.6922 21.5H6.3077ZM6.3077 20H17.6922C17.7692 20 17.8397 19.968 17.9038 19.9039C17.9679 19.8397 18 19.7692 18 19.6923V4.30773C18 4.2308 17.9679 4.16027 17.9038 4.09616C17.8397 4.03206 17.7692 4.00001 17.6922 4.00001H10.85L5.99997 8.85001V19.6923C5.99997 19.7692 6.03202 19.8397 6.09612 19.9039C6.16024 19.968 6.23077 20 6.3077 20ZM6.3077 20H5.99997H18H6.3077Z\"/>\n    </svg>";

    #region Parameters
    [Parameter]
    public Dictionary<string, string> UnavailableNumbers { get; set; } = [];

    [Parameter]
    public Action? OnReplaceClick { get; set; }

    /// <summary>
    /// Receives the ids parsed from UnavailableNumbers, not the display numbers.
    /// </summary>
    [Parameter]
    public Action<List<Guid>>? OnRemoveClick { get; set; }

    /// <summary>
    /// Compared with the count of unavailable ids to decide whether Remove is enabled.
    /// </summary>
    [Parameter]
    public int TotalSimCardsCount { get; set; }
    #endregion

    /// <summary>
    /// Filled once in OnInitialized; OnParametersSet is not overridden, so a later change to
    /// UnavailableNumbers is not parsed again.
    /// </summary>
    private List<Guid> _simCardIds = [];
    private List<string> _simCardNumbers = [];

    protected override void OnInitialized()
    {
        // Splits on commas and parses every piece as a GUID; a piece that is not a valid GUID
        // makes Guid.Parse throw FormatException during initialization.
        _simCardIds = UnavailableNumbers["simCardIds"].Split(",").Select(Guid.Parse).ToList();
        // Numbers stay strings; the two lists are split independently, so nothing ties their
        // lengths or order together.
        _simCardNumbers = UnavailableNumbers["simCardNumbers"].Split(",").ToList();
    }

    /// <summary>
    /// Fills the resource's format string with the joined numbers and singular or plural words
    /// chosen from the number count: "A,B" gives "A, B", "s", "are", "these", "are", while a single
    /// "A" gives "A", no suffix, "is", "this", "is".
    /// </summary>
    private string Message =>
        string.Format(CloudSimCardResource.UnavailableNumberMessage,
            string.Join(", ", _simCardNumbers),
            _simCardNumbers.Count > 1 ? "s" : string.Empty,
            _simCardNumbers.Count > 1 ? "are" : "is",
            _simCardNumbers.Count > 1 ? "these" : "this",
            _simCardNumbers.Count > 1 ? "are" : "is");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Outer container holds two blocks: a centered column with the icon and texts, then the
        // row of action buttons.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "cloud-sim-card__unavailable-container");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex flex-column align-center gap-3");

        builder.OpenComponent<MudAvatar>(4);
        builder.AddComponentParameter(5, "Class", "cloud-sim-card__unavailable-avatar");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(avatarBuilder =>
        {
            avatarBuilder.OpenComponent<MudIcon>(7);
            avatarBuilder.AddComponentParameter(8, "Icon", UnavailableIcon);
            avatarBuilder.AddComponentParameter(9, "Color", Color.Warning);
            avatarBuilder.AddComponentParameter(10, "Size", Size.Large);
            avatarBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\n        ");

        builder.OpenComponent<MudText>(12);
        builder.AddComponentParameter(13, "Color", Color.Warning);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(textBuilder =>
        {
            textBuilder.AddContent(15, CloudSimCardResource.UnavailableNumber);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(16, "\n        ");

        builder.OpenComponent<MudText>(17);
        builder.AddComponentParameter(18, "Align", Align.Center);
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(textBuilder =>
        {
            // Message is recomputed on each render from the lists parsed at initialization.
            textBuilder.AddContent(20, Message);
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.AddMarkupContent(21, "\n    ");

        builder.OpenElement(22, "div");
        builder.AddAttribute(23, "class", "d-flex mt-6 gap-2 ");

        builder.OpenComponent<MudButton>(24);
        // Using this as the receiver re-renders this component after the parent's action runs.
        builder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnReplaceClick!));
        builder.AddComponentParameter(26, "Variant", Variant.Filled);
        builder.AddComponentParameter(27, "Color", Color.Primary);
        builder.AddComponentParameter(28, "Class", "cloud-sim-card__unavailable-replace-buttons");
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
            buttonBuilder.AddContent(30, CloudSimCardResource.Replace);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(31, "\n        ");

        builder.OpenComponent<MudButton>(32);
        // Hands over the whole parsed id list at click time.
        builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnRemoveClick!.Invoke(_simCardIds)));
        builder.AddComponentParameter(34, "Variant", Variant.Filled);
        // Disabled when the unavailable ids cover the whole basket: 3 of 3 disables it, 2 of 5
        // leaves it enabled, so removal is offered only when at least one other card would remain.
        builder.AddComponentParameter(35, "Disabled", _simCardIds.Count >= TotalSimCardsCount);
        builder.AddComponentParameter(36, "Class", "cloud-sim-card__unavailable-remove-buttons");
        builder.AddAttribute(37, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
            buttonBuilder.AddContent(38, CloudSimCardResource.Remove);
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }
}

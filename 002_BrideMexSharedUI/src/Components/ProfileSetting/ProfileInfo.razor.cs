/*
 * Renders a read-only profile summary as a MudBlazor layout, built directly with RenderTreeBuilder
 * calls and filled with user values read from the Fluxor profile state while it renders. A header
 * card shows the avatar, full name and formatted phone number. Beside them is an edit button that
 * appears only for users who pass the NOT_BUSINESS_USER policy, and it navigates to
 * update-profile. Three cards follow for the registered email, the recovery email and the phone,
 * and the last two each carry a disabled change button. Because the component derives from
 * FluxorComponent and takes the state as an injected IState, a change to the profile state
 * re-renders the whole tree.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.ProfileSetting;

/// <summary>
/// Deriving from FluxorComponent instead of ComponentBase makes Fluxor subscribe to the injected
/// IState property on initialization and unsubscribe on dispose. Without that base class, the view
/// would keep showing stale profile data after an action updates the store.
/// </summary>
public class ProfileInfo : FluxorComponent
{
    /// <summary>
    /// The icon constants hold raw SVG child markup, which MudIcon and MudButton's EndIcon place
    /// inside an svg element. Inner quotes are escaped for C#, so any edit must keep the string
    /// valid SVG markup.
    /// </summary>
    private const string PersonIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M12 6c1.1 0 2 .9 2 2s-.9 2-2 2-2-.9-2-2 .9-2 2-2m0 10c2.7 0 5.8 1.29 6 2H6c.23-.72 3.31-2 6-2m0-12C9.79 4 8 5.79 8 8s1.79 4 4 4 4-1.79 4-4-1.79-4-4-4zm0 10c-2.67 0-8 1.34-8 4v2h16v-2c0-2.66-5.33-4-8-4z\"/>";

    private const string EmailIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V6c0-1.1-.9-2-2-2zm0 4l-8 5-8-5V6l8 5 8-5v2z\"/>";

    private const string AlternateEmailIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10h5v-2h-5c-4.34 0-8-3.66-8-8s3.66-8 8-8 8 3.66 8 8v1.43c0 .79-.71 1.57-1.5 1.57s-1.5-.78-1.5-1.57V12c0-2.76-2.24-5-5-5s-5 2.24-5 5 2.24 5 5 5c1.38 0 2.64-.56 3.54-1.47.65.89 1.77 1.47 2.96 1.47 1.97 0 3.5-1.6 3.5-3.57V12c0-5.52-4.48-10-10-10zm0 13c-1.66 0-3-1.34-3-3s1.34-3 3-3 3 1.34 3 3-1.34 3-3 3z\"/>";

    private const string PhoneIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20.01 15.38c-1.23 0-2.42-.2-3.53-.56-.35-.12-.74-.03-1.01.24l-1.57 1.97c-2.83-1.35-5.48-3.9-6.89-6.83l1.95-1.66c.27-.28.35-.67.24-1.02-.37-1.11-.56-2.3-.56-3.53 0-.54-.45-.99-.99-.99H4.19C3.65 3 3 3.24 3 3.99 3 13.28 10.73 21 20.01 21c.71 0 .99-.63.99-1.18v-3.45c0-.54-.45-.99-.99-.99z\"/>";

    private const string ChevronRightIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6-6-6z\"/>";

    [Inject]
    private ILogger<ProfileInfo> Logger { get; set; }

    /// <summary>
    /// Used only by the edit button's click handler, to move to the update-profile page.
    /// </summary>
    [Inject]
    private NavigationManager NavigationManager { get; set; }

    /// <summary>
    /// Every fragment reads ProfileState.Value when it runs, not when the lambda is created. Each
    /// render therefore shows the state as it is at that moment.
    /// </summary>
    [Inject]
    private IState<Web.Infrastructure.Stores.Profile.ProfileState> ProfileState { get; set; }

    /// <summary>
    /// Each builder call passes a sequence number that Blazor's diffing uses to match frames
    /// between renders. Here the numbers are literals running from 0 to 182 in source order. They
    /// must stay fixed per call site and never be computed at runtime, or the differ can mismatch
    /// or rebuild components. A new call needs its own unused number placed in order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Every Open call must be matched by a Close on the same builder before its fragment
        // returns. An unbalanced pair corrupts the frame tree and fails at render time.
        builder.OpenComponent<MudGrid>(0);
        // Child markup is passed as a ChildContent RenderFragment. The lambda runs when MudGrid
        // renders its children, not during this method. Each nested parameter (grid, headerItem,
        // headerPaper and so on) is therefore the builder of that inner render and must not be
        // mixed with the outer one.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<MudItem>(2);
            // xs is the column span out of MudGrid's 12 at the smallest breakpoint, so 12 makes
            // this header card a full-width row.
            grid.AddComponentParameter(3, "xs", 12);
            grid.AddAttribute(4, "ChildContent", (RenderFragment)(headerItem =>
            {
                headerItem.OpenComponent<MudPaper>(5);
                // Elevation 0 draws the paper flat, with no shadow. The three cards below use the
                // same setting.
                headerItem.AddComponentParameter(6, "Elevation", 0);
                headerItem.AddComponentParameter(7, "Class", "rounded-12 pa-4");
                headerItem.AddAttribute(8, "ChildContent", (RenderFragment)(headerPaper =>
                {
                    headerPaper.OpenComponent<MudGrid>(9);
                    headerPaper.AddAttribute(10, "ChildContent", (RenderFragment)(headerGrid =>
                    {
                        headerGrid.OpenComponent<MudItem>(11);
                        // The identity column spans 8 of 12 columns, leaving 4 for the edit button
                        // column added after it. When the policy check fails, that 4-column item
                        // is not rendered at all.
                        headerGrid.AddComponentParameter(12, "xs", 8);
                        headerGrid.AddComponentParameter(13, "Class", "d-flex align-center");
                        headerGrid.AddAttribute(14, "ChildContent", (RenderFragment)(identity =>
                        {
                            identity.OpenComponent<MudAvatar>(15);
                            identity.AddComponentParameter(16, "Class", "mr-3 personal-info__avatar");
                            // Size.Large sets the avatar size. The extra personal-info__avatar
                            // class lets stylesheet rules adjust it further.
                            identity.AddComponentParameter(17, "Size", Size.Large);
                            identity.AddAttribute(18, "ChildContent", (RenderFragment)(avatar =>
                            {
                                // IsNullOrEmpty treats both null and an empty UserImage as no
                                // picture and shows the person icon. Any other string, including
                                // one made only of spaces, goes to MudImage as its source.
                                if (string.IsNullOrEmpty(ProfileState.Value.UserImage))
                                {
                                    avatar.OpenComponent<MudIcon>(19);
                                    avatar.AddComponentParameter(20, "Icon", PersonIcon);
                                    avatar.AddComponentParameter(21, "Color", Color.Dark);
                                    avatar.CloseComponent();
                                }
                                else
                                {
                                    // Src receives the stored value unchanged, so whatever URL or
                                    // data string the state holds is handed to the image as is.
                                    avatar.OpenComponent<MudImage>(22);
                                    avatar.AddComponentParameter(23, "Src", ProfileState.Value.UserImage);
                                    avatar.CloseComponent();
                                }
                            }));
                            identity.CloseComponent();
                            // The whitespace markup adds a text node between the avatar and the
                            // details grid. Removing it can change inline spacing, and its
                            // sequence number must stay with it.
                            identity.AddMarkupContent(24, "\n                    ");
                            identity.OpenComponent<MudGrid>(25);
                            identity.AddComponentParameter(26, "Class", "ml-2");
                            identity.AddAttribute(27, "ChildContent", (RenderFragment)(details =>
                            {
                                details.OpenComponent<MudItem>(28);
                                details.AddComponentParameter(29, "xs", 12);
                                details.AddComponentParameter(30, "Class", "pa-1");
                                details.AddAttribute(31, "ChildContent", (RenderFragment)(nameItem =>
                                {
                                    nameItem.OpenComponent<MudText>(32);
                                    // Both text lines sit in 12-wide items, so the name and the
                                    // phone number stack vertically. align-self-end and
                                    // align-self-start push them toward each other around the
                                    // avatar's centre line.
                                    nameItem.AddComponentParameter(33, "Class", "personal-info__fullname align-self-end");
                                    nameItem.AddAttribute(34, "ChildContent", (RenderFragment)(nameText =>
                                        nameText.AddContent(35, ProfileState.Value.FirstName + " " + ProfileState.Value.LastName)));
                                    nameItem.CloseComponent();
                                }));
                                details.CloseComponent();
                                details.AddMarkupContent(36, "\n                        ");
                                details.OpenComponent<MudItem>(37);
                                details.AddComponentParameter(38, "xs", 12);
                                details.AddComponentParameter(39, "Class", "pa-1");
                                details.AddAttribute(40, "ChildContent", (RenderFragment)(numberItem =>
                                {
                                    numberItem.OpenComponent<MudText>(41);
                                    numberItem.AddComponentParameter(42, "Class", "personal-info__number align-self-start");
                                    numberItem.AddAttribute(43, "ChildContent", (RenderFragment)(numberText =>
                                        numberText.AddContent(44, ProfileState.Value.FormattedPhoneNumber)));
                                    numberItem.CloseComponent();
                                }));
                                details.CloseComponent();
                            }));
                            identity.CloseComponent();
                        }));
                        headerGrid.CloseComponent();
                        headerGrid.AddMarkupContent(45, "\n                ");
                        // AuthorizeView evaluates the named policy against the current user. Only
                        // the Authorized fragment is supplied, so users who fail the policy see
                        // nothing in this slot and no placeholder.
                        headerGrid.OpenComponent<AuthorizeView>(46);
                        headerGrid.AddComponentParameter(47, "Policy", "NOT_BUSINESS_USER");
                        // The outer lambda receives the AuthenticationState as context but does
                        // not use it. It returns the inner fragment that AuthorizeView renders
                        // when the policy succeeds.
                        headerGrid.AddAttribute(48, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
                        {
                            authorized.OpenComponent<MudItem>(49);
                            authorized.AddComponentParameter(50, "xs", 4);
                            authorized.AddComponentParameter(51, "Class", "d-flex align-center");
                            authorized.AddAttribute(52, "ChildContent", (RenderFragment)(editItem =>
                            {
                                editItem.OpenComponent<MudButton>(53);
                                editItem.AddComponentParameter(54, "Variant", Variant.Filled);
                                editItem.AddComponentParameter(55, "Color", Color.Primary);
                                // FullWidth makes the button fill its 4-column item. DropShadow
                                // false keeps the filled button flat, matching the elevation-0
                                // paper.
                                editItem.AddComponentParameter(56, "DropShadow", false);
                                editItem.AddComponentParameter(57, "FullWidth", true);
                                editItem.AddComponentParameter(58, "Class", "rounded-lg personal-info__button");
                                editItem.AddComponentParameter(59, "OnClick",
                                    EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("update-profile", false, false)));
                                editItem.AddAttribute(60, "ChildContent", (RenderFragment)(editButton =>
                                {
                                    editButton.OpenComponent<MudText>(61);
                                    editButton.AddAttribute(62, "ChildContent", (RenderFragment)(editText =>
                                        editText.AddContent(63, UserProfileResource.EditProfile)));
                                    editButton.CloseComponent();
                                }));
                                editItem.CloseComponent();
                            }));
                            authorized.CloseComponent();
                        }));
                        headerGrid.CloseComponent();
                    }));
                    headerPaper.CloseComponent();
                }));
                headerItem.CloseComponent();
            }));
            grid.CloseComponent();
            // The same whitespace text node separates each top-level card from the next one.
            grid.AddMarkupContent(64, "\n    ");
            grid.OpenComponent<MudItem>(65);
            grid.AddComponentParameter(66, "xs", 12);
            grid.AddAttribute(67, "ChildContent", (RenderFragment)(emailItem =>
            {
                emailItem.OpenComponent<MudPaper>(68);
                emailItem.AddComponentParameter(69, "Elevation", 0);
                // pt-5 pb-5 gives the registered-email card slightly more vertical padding than
                // the two cards below, which use pt-4 pb-4.
                emailItem.AddComponentParameter(70, "Class", "personal-info__paper pl-3 pr-3 pt-5 pb-5");
                emailItem.AddAttribute(71, "ChildContent", (RenderFragment)(emailPaper =>
                {
                    // Each info card follows one pattern: an icon with right margin, then a grid
                    // with a value line over a subtitle line. Later cards add a change button
                    // after the grid.
                    emailPaper.OpenComponent<MudIcon>(72);
                    emailPaper.AddComponentParameter(73, "Icon", EmailIcon);
                    emailPaper.AddComponentParameter(74, "Class", "mr-2");
                    emailPaper.CloseComponent();
                    emailPaper.AddMarkupContent(75, "\n            ");
                    emailPaper.OpenComponent<MudGrid>(76);
                    emailPaper.AddAttribute(77, "ChildContent", (RenderFragment)(emailGrid =>
                    {
                        emailGrid.OpenComponent<MudItem>(78);
                        emailGrid.AddComponentParameter(79, "xs", 12);
                        emailGrid.AddComponentParameter(80, "Class", "pa-1");
                        emailGrid.AddAttribute(81, "ChildContent", (RenderFragment)(valueItem =>
                        {
                            valueItem.OpenComponent<MudText>(82);
                            valueItem.AddComponentParameter(83, "Class", "personal-info__email");
                            valueItem.AddAttribute(84, "ChildContent", (RenderFragment)(valueText =>
                                valueText.AddContent(85, ProfileState.Value.Email)));
                            valueItem.CloseComponent();
                        }));
                        emailGrid.CloseComponent();
                        emailGrid.AddMarkupContent(86, "\n                ");
                        emailGrid.OpenComponent<MudItem>(87);
                        emailGrid.AddComponentParameter(88, "xs", 12);
                        emailGrid.AddComponentParameter(89, "Class", "pa-1");
                        emailGrid.AddAttribute(90, "ChildContent", (RenderFragment)(subtitleItem =>
                        {
                            subtitleItem.OpenComponent<MudText>(91);
                            subtitleItem.AddComponentParameter(92, "Class", "personal-info__subtitle");
                            subtitleItem.AddAttribute(93, "ChildContent", (RenderFragment)(subtitleText =>
                                subtitleText.AddContent(94, UserProfileResource.RegisteredEmail)));
                            subtitleItem.CloseComponent();
                        }));
                        emailGrid.CloseComponent();
                    }));
                    emailPaper.CloseComponent();
                }));
                emailItem.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(95, "\n    ");
            grid.OpenComponent<MudItem>(96);
            grid.AddComponentParameter(97, "xs", 12);
            // The recovery-email card has the same structure as the email card above it, plus a
            // trailing change button.
            grid.AddAttribute(98, "ChildContent", (RenderFragment)(backupItem =>
            {
                backupItem.OpenComponent<MudPaper>(99);
                backupItem.AddComponentParameter(100, "Elevation", 0);
                // The personal-info__paper class is shared by the three info cards, so their
                // layout rules sit in one stylesheet selector.
                backupItem.AddComponentParameter(101, "Class", "personal-info__paper pl-3 pr-3 pt-4 pb-4");
                backupItem.AddAttribute(102, "ChildContent", (RenderFragment)(backupPaper =>
                {
                    backupPaper.OpenComponent<MudIcon>(103);
                    backupPaper.AddComponentParameter(104, "Icon", AlternateEmailIcon);
                    backupPaper.AddComponentParameter(105, "Class", "mr-2");
                    backupPaper.CloseComponent();
                    backupPaper.AddMarkupContent(106, "\n            ");
                    backupPaper.OpenComponent<MudGrid>(107);
                    backupPaper.AddAttribute(108, "ChildContent", (RenderFragment)(backupGrid =>
                    {
                        backupGrid.OpenComponent<MudItem>(109);
                        backupGrid.AddComponentParameter(110, "xs", 12);
                        backupGrid.AddComponentParameter(111, "Class", "pa-1");
                        backupGrid.AddAttribute(112, "ChildContent", (RenderFragment)(valueItem =>
                        {
                            valueItem.OpenComponent<MudText>(113);
                            // The second class adds to personal-info__email rather than replacing
                            // it, so the recovery address keeps the base email styling and can be
                            // styled apart on top of it.
                            valueItem.AddComponentParameter(114, "Class", "personal-info__email personal-info__recovery-email");
                            valueItem.AddAttribute(115, "ChildContent", (RenderFragment)(valueText =>
                                valueText.AddContent(116, ProfileState.Value.RecoveryEmail)));
                            valueItem.CloseComponent();
                        }));
                        backupGrid.CloseComponent();
                        backupGrid.AddMarkupContent(117, "\n                ");
                        backupGrid.OpenComponent<MudItem>(118);
                        backupGrid.AddComponentParameter(119, "xs", 12);
                        backupGrid.AddComponentParameter(120, "Class", "pa-1");
                        backupGrid.AddAttribute(121, "ChildContent", (RenderFragment)(subtitleItem =>
                        {
                            subtitleItem.OpenComponent<MudText>(122);
                            subtitleItem.AddComponentParameter(123, "Class", "personal-info__subtitle");
                            subtitleItem.AddAttribute(124, "ChildContent", (RenderFragment)(subtitleText =>
                                subtitleText.AddContent(125, UserProfileResource.BackupEmail)));
                            subtitleItem.CloseComponent();
                        }));
                        backupGrid.CloseComponent();
                    }));
                    backupPaper.CloseComponent();
                    backupPaper.AddMarkupContent(126, "\n            ");
                    backupPaper.OpenComponent<MudButton>(127);
                    backupPaper.AddComponentParameter(128, "Variant", Variant.Text);
                    // EndIcon puts the chevron after the button text, so it uses the SVG constant
                    // and not a text glyph.
                    backupPaper.AddComponentParameter(129, "EndIcon", ChevronRightIcon);
                    backupPaper.AddComponentParameter(130, "Color", Color.Primary);
                    backupPaper.AddComponentParameter(131, "DropShadow", false);
                    // With Disabled set, MudButton renders in its disabled style and does not
                    // raise OnClick.
                    backupPaper.AddComponentParameter(132, "Disabled", true);
                    backupPaper.AddComponentParameter(133, "Class", "rounded-lg personal-info__button personal-info__change-email-button");
                    // EventCallback.Factory still needs a delegate here. The lambda does nothing,
                    // and this as receiver would make the component re-render if the callback ran.
                    backupPaper.AddComponentParameter(134, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { }));
                    backupPaper.AddAttribute(135, "ChildContent", (RenderFragment)(changeButton =>
                    {
                        changeButton.OpenComponent<MudText>(136);
                        changeButton.AddAttribute(137, "ChildContent", (RenderFragment)(changeText =>
                            changeText.AddContent(138, UserProfileResource.ChangeButton)));
                        changeButton.CloseComponent();
                    }));
                    backupPaper.CloseComponent();
                }));
                backupItem.CloseComponent();
            }));
            grid.CloseComponent();
            grid.AddMarkupContent(139, "\n    ");
            grid.OpenComponent<MudItem>(140);
            grid.AddComponentParameter(141, "xs", 12);
            // The phone card uses the same layout and padding classes as the recovery-email card,
            // so the two render at matching heights.
            grid.AddAttribute(142, "ChildContent", (RenderFragment)(phoneItem =>
            {
                phoneItem.OpenComponent<MudPaper>(143);
                phoneItem.AddComponentParameter(144, "Elevation", 0);
                phoneItem.AddComponentParameter(145, "Class", "personal-info__paper pl-3 pr-3 pt-4 pb-4");
                phoneItem.AddAttribute(146, "ChildContent", (RenderFragment)(phonePaper =>
                {
                    phonePaper.OpenComponent<MudIcon>(147);
                    phonePaper.AddComponentParameter(148, "Icon", PhoneIcon);
                    phonePaper.AddComponentParameter(149, "Class", "mr-2");
                    phonePaper.CloseComponent();
                    phonePaper.AddMarkupContent(150, "\n            ");
                    phonePaper.OpenComponent<MudGrid>(151);
                    phonePaper.AddAttribute(152, "ChildContent", (RenderFragment)(phoneGrid =>
                    {
                        phoneGrid.OpenComponent<MudItem>(153);
                        phoneGrid.AddComponentParameter(154, "xs", 12);
                        phoneGrid.AddComponentParameter(155, "Class", "pa-1");
                        phoneGrid.AddAttribute(156, "ChildContent", (RenderFragment)(valueItem =>
                        {
                            valueItem.OpenComponent<MudText>(157);
                            valueItem.AddComponentParameter(158, "Class", "personal-info__email");
                            valueItem.AddAttribute(159, "ChildContent", (RenderFragment)(valueText =>
                                valueText.AddContent(160, UserProfileResource.PhoneNumber)));
                            valueItem.CloseComponent();
                        }));
                        phoneGrid.CloseComponent();
                        phoneGrid.AddMarkupContent(161, "\n                ");
                        phoneGrid.OpenComponent<MudItem>(162);
                        phoneGrid.AddComponentParameter(163, "xs", 12);
                        phoneGrid.AddComponentParameter(164, "Class", "pa-1");
                        phoneGrid.AddAttribute(165, "ChildContent", (RenderFragment)(subtitleItem =>
                        {
                            subtitleItem.OpenComponent<MudText>(166);
                            subtitleItem.AddComponentParameter(167, "Class", "personal-info__subtitle");
                            subtitleItem.AddAttribute(168, "ChildContent", (RenderFragment)(subtitleText =>
                                subtitleText.AddContent(169, UserProfileResource.ChangePhoneNumber)));
                            subtitleItem.CloseComponent();
                        }));
                        phoneGrid.CloseComponent();
                    }));
                    phonePaper.CloseComponent();
                    phonePaper.AddMarkupContent(170, "\n            ");
                    // This button matches the recovery-email change button except for its
                    // personal-info__change-phone-button class, which gives it a separate styling
                    // hook.
                    phonePaper.OpenComponent<MudButton>(171);
                    phonePaper.AddComponentParameter(172, "Variant", Variant.Text);
                    phonePaper.AddComponentParameter(173, "EndIcon", ChevronRightIcon);
                    phonePaper.AddComponentParameter(174, "Color", Color.Primary);
                    phonePaper.AddComponentParameter(175, "DropShadow", false);
                    phonePaper.AddComponentParameter(176, "Disabled", true);
                    phonePaper.AddComponentParameter(177, "Class", "rounded-lg personal-info__button personal-info__change-phone-button");
                    phonePaper.AddComponentParameter(178, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { }));
                    phonePaper.AddAttribute(179, "ChildContent", (RenderFragment)(changeButton =>
                    {
                        changeButton.OpenComponent<MudText>(180);
                        changeButton.AddAttribute(181, "ChildContent", (RenderFragment)(changeText =>
                            changeText.AddContent(182, UserProfileResource.ChangeButton)));
                        changeButton.CloseComponent();
                    }));
                    phonePaper.CloseComponent();
                }));
                phoneItem.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        // Closing the root MudGrid ends the tree. Everything above is nested inside this single
        // component, so the component renders one root element.
        builder.CloseComponent();
    }
}

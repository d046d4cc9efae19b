/*
 * Runs an onboarding step where a business lists, adds, edits and deletes its users, then confirms
 * which user ids to carry forward. All server work goes through delegate parameters supplied by
 * the parent. The component holds no service clients of its own. OnInitializedAsync loads users,
 * subscription plans and subscriptions in turn, and only then turns off the table's loading state.
 * Add and edit open InviteUserDialog, which receives the add and update delegates and does the
 * save itself; this component just reloads the list when the dialog is not canceled. The markup is
 * built by hand in BuildRenderTree and its helper methods, which share one Users list and the
 * OriginSubscriptionCount used for the extra-user pricing.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Business;

namespace BrideMex.SharedUI.Components.Business.Steps.InviteUser
{
    /// <summary>
    /// Inherits FluxorComponent so the injected IState&lt;BusinessInfoState&gt; can drive
    /// re-renders; the delete button reads the owner extension from that state.
    /// </summary>
    public class InviteUsersStep : FluxorComponent
    {
        [Parameter] public Guid BusinessId { get; set; } = Guid.Empty;
        [Parameter] public string BusinessExtensionRange { get; set; } = string.Empty;
        /// <summary>
        /// Called with the business id and the fixed arguments 1 and 100; the response's Data.Items
        /// becomes the table rows.
        /// </summary>
        [Parameter] public Func<Guid, int, int?, Task<ApiResponseBase<BusinessUsersListDto>>> GetBusinessUsersList { get; set; }
        [Parameter] public Func<bool, Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>>> GetSubscriptionPlans { get; set; }
        [Parameter] public Func<Guid, Task<ApiResponseBase<SubscriptionListResultDto>>> GetBusinessSubscriptions { get; set; }
        /// <summary>
        /// Not called here; it is handed to InviteUserDialog, which performs the add.
        /// </summary>
        [Parameter] public Func<ExtensionDto, Task<ApiResponseBase<Guid>>> AddBusinessUsers { get; set; }
        [Parameter] public Func<ExtensionDto, Task<ApiResponseBase<object>>> UpdateBusinessUsers { get; set; }
        [Parameter] public Func<ExtensionDto, Task<ApiResponseBase<object>>> DeleteBusinessUsers { get; set; }
        /// <summary>
        /// Holds the parameter value only until the first successful load, which replaces it with
        /// the fetched rows.
        /// </summary>
        [Parameter] public List<ExtensionDto> Users { get; set; } = new List<ExtensionDto>();
        /// <summary>
        /// Receives BusinessUsersIds as it stands when Complete Invitation is clicked.
        /// </summary>
        [Parameter] public EventCallback<List<Guid>> OnConfirm { get; set; }
        [Parameter] public EventCallback OnBackButtonClicked { get; set; }
        [Inject] public ToastUtil Toast { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private ILogger<InviteUsersStep> Logger { get; set; }
        [Inject] private IBaseInfoServices BaseInfo { get; set; }
        [Inject] private IState<BusinessInfoState> BusinessInfoState { get; set; }

        /// <summary>
        /// Shared by every add and edit dialog this step opens: closable by Escape or the close
        /// button, extra-small and full width.
        /// </summary>
        private readonly DialogOptions _options = new DialogOptions
        {
            CloseOnEscapeKey = true,
            MaxWidth = MaxWidth.ExtraSmall,
            FullWidth = true,
            CloseButton = true
        };

        /// <summary>
        /// Copied from BusinessId once in OnInitializedAsync; every later load and each dialog uses
        /// this copy.
        /// </summary>
        private Guid _businessId;
        /// <summary>
        /// Starts true so the table shows LoadingContent until all three initial loads have
        /// finished.
        /// </summary>
        private bool IsTableLoading { get; set; } = true;
        private List<SubscriptionPlanDto> Plans { get; set; } = new List<SubscriptionPlanDto>();
        /// <summary>
        /// Ids of loaded users whose SubscriptionExpiresAt is null; this is the list sent through
        /// OnConfirm.
        /// </summary>
        private List<Guid> BusinessUsersIds { get; set; } = new List<Guid>();
        private List<SubscriptionDto> Subscriptions { get; set; } = new List<SubscriptionDto>();
        /// <summary>
        /// OriginalUserCount of the first subscription, or 0 when there is none; header text, alert
        /// and pricing all compare Users.Count against it.
        /// </summary>
        private int OriginSubscriptionCount { get; set; }
        private ExtensionDto _addedExtension = new ExtensionDto();

        /// <summary>
        /// The three loads run one after another, not in parallel. Each catches its own exceptions,
        /// so a failure in one never stops the others or leaves the table loading forever.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            
            _businessId = BusinessId;
            await GetBusinessExtensionsAsync();
            await SubscriptionPlans();
            Subscriptions = await GetSubscriptions(_businessId);
            // When no subscription loads, this yields 0, and 0 switches off the extra-user alert
            // and pricing block.
            OriginSubscriptionCount = Subscriptions.FirstOrDefault()?.OriginalUserCount ?? 0;
            // No StateHasChanged here; the render that follows the completed OnInitializedAsync
            // shows the table without its loading content.
            IsTableLoading = false;
        }

        protected async Task AddNewUser()
        {
            // A fresh DTO on each call stops values typed in an earlier add dialog from showing up
            // again.
            _addedExtension = new ExtensionDto();

            var dialogResult = await OpenInviteUserDialog(_addedExtension
                , BusinessOnboardingResource.AddUser
                , BusinessOnboardingResource.Add);

            // The dialog has already saved through AddBusinessUsers, so a full reload is the only
            // way new rows and their ids appear here.
            if (!dialogResult.Canceled)
            {
                await GetBusinessExtensionsAsync();
            }

        }

        protected async Task UpdateUser(ExtensionDto businessUser)
        {
            // The dialog edits a copy, so changes it makes never touch the row on screen. The row
            // changes only through the reload after a non-canceled close.
            var updateUser = new ExtensionDto();
            CreateCopyOfBusinessUser(businessUser, updateUser);

            var dialogResult = await OpenInviteUserDialog(updateUser, BusinessOnboardingResource.EditUser
                    , BusinessOnboardingResource.Save);

            if (!dialogResult.Canceled)
            {
                await GetBusinessExtensionsAsync();
            }
        }


        /// <summary>
        /// Awaits the dialog's Result, so callers resume only once the dialog has closed.
        /// </summary>
        protected async Task<DialogResult> OpenInviteUserDialog(ExtensionDto businessUser, string dialogTitle, string btnTitle)
        {
            // The keys must match InviteUserDialog's parameter names exactly; a misspelled key
            // throws when the dialog renders.
            var parameters = new DialogParameters
            {
                ["BtnTitle"] = btnTitle,
                ["BusinessId"] = _businessId,
                ["Extension"] = businessUser,
                ["ExtensionRange"] = BusinessExtensionRange,
                ["AddBusinessUsers"] = AddBusinessUsers,
                ["UpdateBusinessUsers"] = UpdateBusinessUsers,
            };

            var dialogReference = await DialogService.ShowAsync<InviteUserDialog>(dialogTitle, parameters, _options);
            var dialogResult = await dialogReference.Result;

            return dialogResult;
        }

        protected async Task OnCompleteInvitationClicked()
        {
            // The ids passed are the ones from the last successful reload, less the rows deleted
            // since, not recalculated from the current table rows.
            await OnConfirm.InvokeAsync(BusinessUsersIds);
        }

        protected void OnBackClicked()
        {
            // Not awaited, so the handler returns before the parent's callback has finished.
            OnBackButtonClicked.InvokeAsync();
        }

        /// <summary>
        /// Shared by initial load, add and edit. On success it replaces Users and recomputes
        /// BusinessUsersIds; on a failed response it shows the error toast; on an exception it only
        /// logs. In the last two cases the previous rows stay as they are.
        /// </summary>
        protected async Task GetBusinessExtensionsAsync()
        {
            try
            {
                var responseBase = await GetBusinessUsersList(_businessId, 1, 100);

                if (responseBase.Success)
                {
                    // Overwritten again a few lines down; the ids are always rebuilt from the
                    // newly loaded rows, never merged with the old list.
                    BusinessUsersIds = new List<Guid>();

                    Users = responseBase.Data.Items?.ToList() ?? new List<ExtensionDto>();

                    // Example: three rows, one with SubscriptionExpiresAt set, give two ids;
                    // deleting one of those two later leaves one.
                    BusinessUsersIds = Users
                                        .Where(x => x.SubscriptionExpiresAt == null)
                                        .Select(x => x.Id)
                                        .ToList();
                    // Needed because this method also runs after dialogs close, where no render
                    // may follow on its own.
                    StateHasChanged();
                }
                else
                {
                    Toast.Show(responseBase.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Get business users list");
            }

        }

        /// <summary>
        /// Plans feed only RenderExtraUsersPayment. If loading fails, Plans stays empty and that
        /// block prints no price lines.
        /// </summary>
        protected async Task SubscriptionPlans()
        {
            try
            {
                // The meaning of the true argument is decided by the parent's delegate.
                var responseBase = await GetSubscriptionPlans.Invoke(true);

                if (responseBase.Success)
                {
                    Plans = responseBase.Data.ToList();
                }
                else
                {
                    Toast.Show(responseBase.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Get subscription plans");
            }
        }

        /// <summary>
        /// Called from the row's delete button. Rows with an empty Id are skipped without a server
        /// call. The rendered button is disabled for the business owner's extension, but this
        /// method does not check that itself.
        /// </summary>
        protected async Task DeleteUser(ExtensionDto businessUser)
        {
            try
            {
                // An empty Id means the row has no saved identity, so no delete is sent for it.
                if (businessUser.Id != Guid.Empty)
                {
                    var responseBase = await DeleteBusinessUsers.Invoke(businessUser);

                    if (responseBase.Success)
                    {
                        // The row is removed by reference from the local list without a reload,
                        // and its id from the ones Complete Invitation sends.
                        Users.Remove(businessUser);
                        BusinessUsersIds.Remove(businessUser.Id);
                    }
                    else
                    {
                        Toast.Show(responseBase.Error);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Delete User");
            }

        }

        /// <summary>
        /// Unlike the other loaders, a failed response shows no toast; failures and exceptions both
        /// end in an empty list.
        /// </summary>
        private async Task<List<SubscriptionDto>> GetSubscriptions(Guid businessId)
        {
            try
            {
                var responseBase = await GetBusinessSubscriptions.Invoke(businessId);

                if (responseBase.Success)
                {
                    // Data.Items is converted with ToList only on success; the caller reads just
                    // its first element.
                    return responseBase.Data.Items.ToList();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Get Subscriptions");
            }

            return new List<SubscriptionDto>();
        }

        /// <summary>
        /// Copies only Id, Extension, Email, Mobile, FirstName and LastName; any other ExtensionDto
        /// field keeps its default on the copy.
        /// </summary>
        private void CreateCopyOfBusinessUser(ExtensionDto businessUser, ExtensionDto updateUser)
        {
            updateUser.Id = businessUser.Id;
            updateUser.Extension = businessUser.Extension;
            updateUser.Email = businessUser.Email;
            updateUser.Mobile = businessUser.Mobile;
            updateUser.FirstName = businessUser.FirstName;
            updateUser.LastName = businessUser.LastName;
        }

        /// <summary>
        /// Built with RenderTreeBuilder calls instead of Razor markup. Sequence numbers are spread
        /// across the helper methods so each source position keeps a fixed number, which Blazor
        /// uses to diff renders; renumbering or reusing them within one frame changes how updates
        /// are matched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddAttribute(1, "xs", 12);
            builder.AddAttribute(2, "Class", "onboarding-invitation");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<MudItem>(4);
                content.AddAttribute(5, "Class", "d-flex justify-space-between align-center");
                // A method group cast to RenderFragment, so the header is rebuilt from the current
                // Users.Count on every render.
                content.AddAttribute(6, "ChildContent", (RenderFragment)RenderHeader);
                content.CloseComponent();

                content.OpenComponent<MudPaper>(21);
                content.AddAttribute(22, "Elevation", 0);
                content.AddAttribute(23, "Class", "d-flex align-center justify-center rounded-12 pa-6");
                content.AddAttribute(24, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudGrid>(25);
                    paper.AddAttribute(26, "Spacing", 0);
                    paper.AddAttribute(27, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(28);
                        grid.AddAttribute(29, "xs", 12);
                        grid.AddAttribute(30, "ChildContent", (RenderFragment)RenderUsers);
                        grid.CloseComponent();
                    }));
                    paper.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(7);
            builder.AddAttribute(8, "Class", "typo__500--20 color-neutral--600 mb-4 mt-5");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, BusinessOnboardingResource.InviteUsersStep)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(12);
            builder.AddAttribute(13, "Class", "typo__400--20 color-primary--400 mb-4 mt-5");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(15, "span");
                text.AddAttribute(16, "class", "typo__400--20 color-primary--600");
                text.AddContent(17, Users.Count);
                text.CloseElement();
                text.AddMarkupContent(18, " ");
                // Example: with OriginSubscriptionCount 3, the format string gets 3 after a bold
                // Users.Count such as 5.
                text.AddContent(19, string.Format(BusinessOnboardingResource.FreeUser, OriginSubscriptionCount));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders the table, the add button, the optional extra-user alert and pricing, and the
        /// Back and Complete Invitation buttons, in that order.
        /// </summary>
        private void RenderUsers(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<ExtensionDto>>(31);
            builder.AddAttribute(32, "Items", Users);
            builder.AddAttribute(33, "Class", "bridemex-table");
            builder.AddAttribute(34, "Hover", true);
            builder.AddAttribute(35, "Loading", IsTableLoading);
            builder.AddAttribute(36, "LoadingProgressColor", Color.Primary);
            builder.AddAttribute(37, "HeaderContent", (RenderFragment)RenderTableHeader);
            // Shown by MudTable in place of rows while Loading is true.
            builder.AddAttribute(59, "LoadingContent", (RenderFragment)(loading =>
            {
                loading.OpenElement(60, "div");
                loading.AddAttribute(61, "class", "onboarding-invitation__loading-indicator");
                loading.AddContent(62, BusinessOnboardingResource.LoadingBarTitle);
                loading.CloseElement();
            }));
            // Each row closes over its own ExtensionDto, so the edit and delete handlers built for
            // that row act on that exact object.
            builder.AddAttribute(63, "RowTemplate", (RenderFragment<ExtensionDto>)(context => row => RenderUserRow(row, context)));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(104);
            builder.AddAttribute(105, "Variant", Variant.Outlined);
            // Created with this as receiver, so after AddNewUser finishes the component
            // re-renders.
            builder.AddAttribute(106, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddNewUser));
            builder.AddAttribute(107, "Class", "border-dashed mt-4 type__white--background rounded-12 pa-3 add-new-phone__button");
            builder.AddAttribute(108, "FullWidth", true);
            builder.AddAttribute(109, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudText>(110);
                button.AddAttribute(111, "Class", "color-primary--600 typo__700--16");
                button.AddAttribute(112, "ChildContent", (RenderFragment)(text => text.AddContent(113, BusinessOnboardingResource.AddUser)));
                button.CloseComponent();
            }));
            builder.CloseComponent();

            // Example: OriginSubscriptionCount 3 and 5 users show the alert and pricing; 3 users,
            // or an origin count of 0, show neither.
            if (Users.Count > OriginSubscriptionCount && OriginSubscriptionCount > 0)
            {
                builder.OpenComponent<AlertMessage>(114);
                builder.AddAttribute(115, "Show", true);
                // Reads the first subscription's count again rather than OriginSubscriptionCount;
                // both come from the same Subscriptions list.
                builder.AddAttribute(116, "Error", new Error(AlertType.Info,
                    string.Format(BusinessOnboardingResource.ExtraAddUserInfoMessage, Subscriptions.FirstOrDefault()?.OriginalUserCount ?? 0)));
                builder.CloseComponent();

                builder.OpenComponent<MudItem>(117);
                builder.AddAttribute(118, "xs", 12);
                builder.AddAttribute(119, "ChildContent", (RenderFragment)RenderExtraUsersPayment);
                builder.CloseComponent();
            }

            // Back and Complete Invitation sit in one flex row, pushed apart by
            // justify-space-between.
            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "d-flex justify-space-between mt-4");

            builder.OpenComponent<MudButton>(138);
            builder.AddAttribute(139, "Class", "onboarding-btn onboarding-invite-users__back-btn");
            builder.AddAttribute(140, "Color", Color.Default);
            builder.AddAttribute(141, "Variant", Variant.Filled);
            builder.AddAttribute(142, "DropShadow", false);
            builder.AddAttribute(143, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackClicked));
            builder.AddAttribute(144, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudText>(145);
                button.AddAttribute(146, "ChildContent", (RenderFragment)(text => text.AddContent(147, BusinessOnboardingResource.BackButton)));
                button.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(149);
            builder.AddAttribute(150, "Class", "onboarding-btn onboarding-invite-users__next-btn");
            builder.AddAttribute(151, "Color", Color.Primary);
            builder.AddAttribute(152, "Variant", Variant.Filled);
            builder.AddAttribute(153, "DropShadow", false);
            builder.AddAttribute(154, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCompleteInvitationClicked));
            builder.AddAttribute(155, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudText>(156);
                button.AddAttribute(157, "ChildContent", (RenderFragment)(text => text.AddContent(158, BusinessOnboardingResource.CompleteInvitation)));
                button.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void RenderTableHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(38);
            builder.AddAttribute(39, "ChildContent", (RenderFragment)(cell => cell.AddContent(40, BusinessOnboardingResource.FirstName)));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(42);
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(cell => cell.AddContent(44, BusinessOnboardingResource.LastName)));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(46);
            builder.AddAttribute(47, "ChildContent", (RenderFragment)(cell => cell.AddContent(48, BusinessOnboardingResource.Email)));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(50);
            builder.AddAttribute(51, "ChildContent", (RenderFragment)(cell => cell.AddContent(52, BusinessOnboardingResource.PhoneNumber)));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(54);
            builder.AddAttribute(55, "ChildContent", (RenderFragment)(cell => cell.AddContent(56, BusinessOnboardingResource.Extension)));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(58);
            builder.CloseComponent();
        }

        /// <summary>
        /// Five data cells plus an action cell, matching the six header cells from
        /// RenderTableHeader.
        /// </summary>
        private void RenderUserRow(RenderTreeBuilder builder, ExtensionDto context)
        {
            builder.OpenComponent<MudTd>(64);
            builder.AddAttribute(65, "DataLabel", BusinessOnboardingResource.FirstName);
            builder.AddAttribute(66, "ChildContent", (RenderFragment)(cell => cell.AddContent(67, context.FirstName)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(69);
            builder.AddAttribute(70, "DataLabel", BusinessOnboardingResource.LastName);
            builder.AddAttribute(71, "ChildContent", (RenderFragment)(cell => cell.AddContent(72, context.LastName)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(74);
            builder.AddAttribute(75, "DataLabel", BusinessOnboardingResource.Email);
            builder.AddAttribute(76, "ChildContent", (RenderFragment)(cell => cell.AddContent(77, context.Email)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(79);
            builder.AddAttribute(80, "DataLabel", BusinessOnboardingResource.PhoneNumber);
            builder.AddAttribute(81, "ChildContent", (RenderFragment)(cell => cell.AddContent(82, context.Mobile)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(84);
            builder.AddAttribute(85, "DataLabel", BusinessOnboardingResource.Extension);
            builder.AddAttribute(86, "ChildContent", (RenderFragment)(cell => cell.AddContent(87, context.Extension)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(89);
            builder.AddAttribute(90, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(91, "div");
                cell.AddAttribute(92, "class", "d-flex gap-2");

                cell.OpenComponent<MudIconButton>(93);
                cell.AddAttribute(94, "Size", Size.Small);
                cell.AddAttribute(95, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M14.06 9.02l.92.92L5.92 19H5v-.92l9.06-9.06M17.66 3c-.25 0-.51.1-.7.29l-1.83 1.830 3.75 3.75 1.83-1.83c.39-.39.39-1.02 0-1.41l-2.34-2.34c-.2-.2-.45-.29-.71-.29zm-3.6 3.19L3 17.25V21h3.75L17.81 9.94l-3.75-3.75z\"/>".Replace("1.830 ", "1.83 "));
                // After the dialog closes, this event callback's handling re-renders the
                // component, so the reload shows up.
                cell.AddAttribute(96, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateUser(context)));
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(98);
                cell.AddAttribute(99, "Size", Size.Small);
                cell.AddAttribute(100, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M16 9v10H8V9h8m-1.5-6h-5l-1 1H5v2h14V4h-3.5l-1-1zM18 7H6v12c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7z\"/>");
                // Compared against the owner extension in the Fluxor business state; this throws
                // if SubdomainInfo is null.
                cell.AddAttribute(101, "Disabled", context.Extension == BusinessInfoState.Value.SubdomainInfo.BusinessOwnerExtension);
                // A successful delete changes the list without a reload; the re-render after the
                // event callback is what removes the row from view.
                cell.AddAttribute(102, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteUser(context)));
                cell.CloseComponent();

                cell.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Only called when Users.Count is above OriginSubscriptionCount, so extraUsers is always
        /// at least 1 here.
        /// </summary>
        private void RenderExtraUsersPayment(RenderTreeBuilder builder)
        {
            builder.OpenElement(120, "div");
            builder.AddAttribute(121, "class", "color-neutral--900 extra-invite-users__payment-message my-4");
            builder.OpenElement(122, "p");

            // One span per loaded plan, all inside a single paragraph; an empty Plans list leaves
            // the paragraph empty.
            foreach (var plan in Plans)
            {
                // The same for every plan; it depends only on the user count and the original
                // subscription count.
                var extraUsers = Users.Count - OriginSubscriptionCount;

                builder.OpenElement(123, "span");
                builder.OpenElement(124, "span");
                builder.AddAttribute(125, "class", "color-neutral--400");
                builder.AddContent(126, plan.Name);
                builder.AddContent(127, ":");
                builder.CloseElement();
                builder.AddMarkupContent(128, " ");
                builder.AddContent(129, extraUsers);
                builder.AddContent(130, " ");
                builder.AddContent(131, BusinessOnboardingResource.Users);
                builder.AddMarkupContent(133, " <span class=\"color-neutral--400\"> = </span> ");
                // Example: 2 extra users and a plan price of 150 format 300 in the plan's
                // currency, using the user's culture from BaseInfo.
                builder.AddContent(134, CurrencyUtil.ToFormattedString(extraUsers * plan.Price.Value, plan.Price.Currency, BaseInfo.UserCulture, true));
                builder.AddMarkupContent(135, " <span class=\"color-neutral--400 mx-2\"></span>");
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

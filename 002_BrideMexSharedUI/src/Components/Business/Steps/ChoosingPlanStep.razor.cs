/*
 * Shows a step where the user picks a subscription plan for a business and then confirms an order.
 * When the component initializes, it calls the parent-supplied GetSubscriptionPlans delegate,
 * stores the returned plans and preselects the first one. The markup is built by hand:
 * BuildRenderTree lays out the frame, BuildPlanSection adds a radio group and the back and next
 * buttons, and BuildPlanCard with BuildPlanDetails renders one card per plan. SelectedPlan is the
 * shared state: the radio group writes it, and the style helpers and radio colors read it on every
 * render. Next packs SelectedPlan, BusinessId and AdditionalUsers into a request that is handed to
 * OnConfirm.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components.Web;
using BrideMex.Account.Application.Common.Utilities;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Business.Steps;

public class ChoosingPlanStep : ComponentBase
{
    /// <summary>
    /// Stays empty until a load succeeds; with an empty list the radio group renders no cards.
    /// </summary>
    private List<SubscriptionPlanDto> Plans { get; set; } = new();

    [Parameter]
    public Guid BusinessId { get; set; }
    
    /// <summary>
    /// Its Count is read without a null check for the header, each plan total and the request, so
    /// the parent must supply a list before the first render.
    /// </summary>
    [Parameter]
    public List<Guid> AdditionalUsers { get; set; }
    
    /// <summary>
    /// Overwritten once plans load and again whenever the radio selection changes, so a value
    /// passed in by the parent does not survive a successful load.
    /// </summary>
    [Parameter]
    public Guid SelectedPlan { get; set; }
    
    [Parameter]
    public Func<bool, Task<Account.Domain.Models.ApiResponseModels.ApiResponseBase<IEnumerable<SubscriptionPlanDto>>>> GetSubscriptionPlans { get; set; }

    [Parameter]
    public EventCallback<CreateSubscriptionOrderRequest> OnConfirm { get; set; }

    [Parameter]
    public EventCallback OnBackButtonClicked { get; set; }
    
    [Inject]
    public ToastUtil Toast { get; set; } = null!;
    
    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = null!;
    
    [Inject]
    private ILogger<ChoosingPlanStep> Logger { get; set; } = null!;

    protected override async Task OnInitializedAsync()
    {
        // The first render can happen before this await finishes, showing no plans; Blazor renders
        // again once the task completes.
        await SubscriptionPlans();
    }
    
    protected async Task SubscriptionPlans()
    {
        try
        {
            // Any exception from the delegate or from reading the response is only logged, and
            // Plans keeps its previous contents.
            var response = await GetSubscriptionPlans(true);

            if (response.Success)
            {
                Plans = response.Data!.ToList();
                // With plans A, B and C returned, A's Id becomes selected; with an empty list the
                // selection becomes Guid.Empty, so no radio matches and Next would send
                // Guid.Empty.
                SelectedPlan = Plans.FirstOrDefault()?.Id ?? Guid.Empty;
            }
            else
            {
                // On failure the error text is shown as a toast, and the plan list and selection
                // stay unchanged.
                Toast.Show(response.Error!);
            }
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in choose plan");
        }
    }

    protected async Task AddBusinessOrder()
    {
        // UserCount mirrors the list length, so three user ids give UserCount 3. The same list
        // reference is passed as UserIds.
        var request = new CreateSubscriptionOrderRequest
        {
            PlanId = SelectedPlan,
            BusinessId = BusinessId,
            UserCount = AdditionalUsers.Count,
            UserIds = AdditionalUsers
        };

        // The order is not created here; whatever handles OnConfirm receives the request and
        // decides what happens next.
        await OnConfirm.InvokeAsync(request);
    }
    
    protected string AddSelectedPlanStyle(Guid planId)
    {
        // Returns the highlight text color for the selected plan and the neutral one for every
        // other plan.
        return planId == SelectedPlan ? "color-primary--700" : "color-neutral--900";
    }
    
    protected string AddPlanCardStyle(Guid planId)
    {
        // An empty string for unselected plans leaves only the base card classes.
        return planId == SelectedPlan ? "onboarding-choose-plan__selected-plan" : string.Empty;
    }

    /// <summary>
    /// The sequence numbers are fixed literals so Blazor's diffing can match frames between
    /// renders, and each call site needs its own unchanging number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddAttribute(1, "xs", 12);
        builder.AddAttribute(2, "class", "onboarding-choose-plan");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(root =>
        {
            root.OpenComponent<MudItem>(4);
            root.AddAttribute(5, "Class", "d-flex justify-space-between align-center");
            root.AddAttribute(6, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudText>(7);
                header.AddAttribute(8, "Class", "typo__500--20 color-neutral--600 mb-6 mt-8");
                header.AddAttribute(9, "ChildContent", (RenderFragment)(title => title.AddContent(10, BusinessOnboardingResource.ChoosingPlanStep)));
                header.CloseComponent();
            }));
            root.CloseComponent();

            root.OpenComponent<MudPaper>(12);
            root.AddAttribute(13, "Elevation", 0);
            root.AddAttribute(14, "Class", "d-flex align-center justify-center rounded-12 pa-6");
            root.AddAttribute(15, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(16);
                paper.AddAttribute(17, "Spacing", 0);
                paper.AddAttribute(18, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(19);
                    grid.AddAttribute(20, "xs", 12);
                    // The method group is converted to a RenderFragment, so the plan section
                    // renders inside this grid item.
                    grid.AddAttribute(21, "ChildContent", (RenderFragment)BuildPlanSection);
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            root.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildPlanSection(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(22);
        builder.AddAttribute(23, "Class", "typo__400--14 color-neutral--900 mt-1");
        // The localized header gets the number of additional users as its only format argument.
        builder.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddContent(25, string.Format(BusinessOnboardingResource.ChoosingPlanStepTextHeader, AdditionalUsers.Count))));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(27);
        builder.AddAttribute(28, "xs", 12);
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudRadioGroup<Guid>>(30);
            item.AddAttribute(31, "Value", SelectedPlan);
            // Because the callback is bound to this component, a selection change triggers a
            // re-render, and the card classes and radio colors then follow the new SelectedPlan.
            item.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<Guid>(this, value => SelectedPlan = value));
            item.AddAttribute(33, "ChildContent", (RenderFragment)(group =>
            {
                // Every card reuses the sequence numbers from BuildPlanCard and no keys are set,
                // so cards are diffed by their position in Plans.
                foreach (var plan in Plans)
                {
                    BuildPlanCard(group, plan);
                }
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(81);
        builder.AddAttribute(82, "Class", "d-flex justify-space-between");
        builder.AddAttribute(83, "ChildContent", (RenderFragment)(buttons =>
        {
            buttons.OpenComponent<MudButton>(84);
            buttons.AddAttribute(85, "Class", "onboarding-btn mt-5 onboarding__back-btn");
            buttons.AddAttribute(86, "Color", Color.Tertiary);
            buttons.AddAttribute(87, "Variant", Variant.Outlined);
            buttons.AddAttribute(88, "FullWidth", true);
            buttons.AddAttribute(89, "DropShadow", false);
            // Wraps the parent's back callback so it fires on a mouse click.
            buttons.AddAttribute(90, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClicked));
            buttons.AddAttribute(91, "ChildContent", (RenderFragment)(back => back.AddContent(92, BusinessOnboardingResource.BackButton)));
            buttons.CloseComponent();

            buttons.OpenComponent<MudButton>(94);
            buttons.AddAttribute(95, "Class", "onboarding-btn mt-5 onboarding__next-btn");
            buttons.AddAttribute(96, "Color", Color.Primary);
            buttons.AddAttribute(97, "Variant", Variant.Filled);
            buttons.AddAttribute(98, "FullWidth", true);
            buttons.AddAttribute(99, "DropShadow", false);
            // Next builds and sends the order with whatever SelectedPlan currently holds and does
            // not check it first.
            buttons.AddAttribute(100, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddBusinessOrder));
            buttons.AddAttribute(101, "ChildContent", (RenderFragment)(next =>
            {
                next.OpenComponent<MudText>(102);
                next.AddAttribute(103, "ChildContent", (RenderFragment)(text => text.AddContent(104, BusinessOnboardingResource.NextButton)));
                next.CloseComponent();
            }));
            buttons.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildPlanCard(RenderTreeBuilder builder, SubscriptionPlanDto plan)
    {
        builder.OpenComponent<MudPaper>(34);
        // The selected-card class is appended to the base classes; for unselected plans this
        // leaves a trailing space.
        builder.AddAttribute(35, "Class", "d-flex align-center my-4 pa-4 onboarding-choose-plan__plan " + AddPlanCardStyle(plan.Id));
        builder.AddAttribute(36, "Elevation", 0);
        builder.AddAttribute(37, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<MudRadio<Guid>>(38);
            // Only the selected plan's radio uses the primary color, matching the highlighted text
            // in BuildPlanDetails.
            card.AddAttribute(39, "Color", plan.Id == SelectedPlan ? Color.Primary : Color.Default);
            card.AddAttribute(40, "Value", plan.Id);
            card.AddAttribute(41, "ChildContent", (RenderFragment)(radio => BuildPlanDetails(radio, plan)));
            card.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildPlanDetails(RenderTreeBuilder builder, SubscriptionPlanDto plan)
    {
        builder.OpenComponent<MudText>(42);
        builder.AddAttribute(43, "Class", "typo__500--14 " + AddSelectedPlanStyle(plan.Id));
        builder.AddAttribute(44, "ChildContent", (RenderFragment)(name =>
        {
            name.AddContent(45, plan.Name);
            name.AddContent(46, " ");
            name.OpenElement(47, "span");
            name.AddAttribute(48, "class", "typo__400--14");
            name.AddContent(49, "( ");
            // The per-user price is formatted with the plan's currency and the user's culture from
            // BaseInfo.
            name.AddContent(50, CurrencyUtil.ToFormattedString(plan.Price.Value, plan.Price.Currency, BaseInfo.UserCulture, true));
            name.AddContent(51, " / ");
            name.AddContent(52, BusinessOnboardingResource.Users);
            name.AddContent(53, ")");
            name.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(55);
        builder.AddAttribute(56, "Class", "typo__400--12 " + AddSelectedPlanStyle(plan.Id));
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(description => description.AddContent(58, plan.Description)));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(60);
        builder.AddAttribute(61, "Class", "typo__400--12 color-neutral--900 mt-2");
        builder.AddAttribute(62, "ChildContent", (RenderFragment)(total =>
        {
            total.AddContent(63, plan.MonthCount);
            total.AddMarkupContent(64, " ");
            total.OpenElement(65, "span");
            total.AddAttribute(66, "class", "typo__400--12 color-neutral--400");
            total.AddContent(67, BusinessOnboardingResource.Months);
            total.AddContent(68, " x");
            total.CloseElement();
            total.AddMarkupContent(69, " ");
            total.AddContent(70, AdditionalUsers.Count);
            total.AddContent(71, " ");
            total.AddContent(72, BusinessOnboardingResource.Users);
            total.AddMarkupContent(73, " ");
            // Unlike AddContent, AddMarkupContent inserts this literal as raw HTML, which produces
            // the muted equals-sign span.
            total.AddMarkupContent(74, "<span class=\"typo__400--12 color-neutral--400\">= </span> ");
            // The total is users times the per-user price, and MonthCount is only displayed. With
            // MonthCount 12, 3 users and a price of 100, the line reads 12, the months label, x 3
            // users, then the formatted 300 and the total label.
            total.AddContent(75, CurrencyUtil.ToFormattedString(AdditionalUsers.Count * plan.Price.Value, plan.Price.Currency, BaseInfo.UserCulture, true));
            total.AddMarkupContent(76, " ");
            total.OpenElement(77, "span");
            total.AddAttribute(78, "class", "typo__400--12 color-neutral--400");
            total.AddContent(79, BusinessOnboardingResource.Total);
            total.CloseElement();
        }));
        builder.CloseComponent();
    }
}

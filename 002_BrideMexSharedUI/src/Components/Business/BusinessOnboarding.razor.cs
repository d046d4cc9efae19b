/*
 * Runs a multi-step business onboarding wizard: company details, subdomain, invited users, plan
 * choice, cloud SIM cards, call credit, then order preview and payment. On startup it loads the
 * caller's first business. If a business exists it rebuilds the form data, reloads saved orders
 * from platform storage and resumes at the stored step; if not, it starts at step 1. Each step
 * component receives host-supplied API delegates and callbacks, and those callbacks create or
 * update the business, place orders or move Step. Every order is appended to Orders and written to
 * storage, and most step changes go through SaveStepOnPlatformStorage so the Fluxor store and
 * storage follow Step.
 */
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Logging;
using RESTCountries.NET.Models;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
using BrideMex.Account.Application.Dto.Invoices;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.BusinessOnboarding;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Stores.Business;
using BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Business;

public class BusinessOnboarding : ComponentBase
    {

        /// <summary>
        /// Holds the company and subdomain data entered so far. GetBusinessesState replaces it when
        /// an existing business is loaded, and the confirm handlers overwrite its parts.
        /// </summary>
        private BusinessOnboardingModel BusinessOnboardingData { get; set; } = new BusinessOnboardingModel();

        /// <summary>
        /// Current wizard step, 1 to 8, matching the StepTitles entries one-based;
        /// RenderCurrentStep renders nothing for any other value.
        /// </summary>
        private int Step { get; set; } = 1;
        /// <summary>
        /// Built once in GetAllCountryList and passed to the company information step as its
        /// country choices.
        /// </summary>
        private List<CountryModel> _countryList = new List<CountryModel>();
        /// <summary>
        /// Guid.Empty means no business has been created or loaded yet. This value selects create
        /// versus update in SubdomainInformationConfirmed and decides the starting step in
        /// GetBusinessesState.
        /// </summary>
        private Guid _businessId = Guid.Empty;
        /// <summary>
        /// Set from the confirmed or loaded subdomain data and passed to the invite users step.
        /// </summary>
        private string BusinessExtensionRange { get; set; } = string.Empty;
        /// <summary>
        /// User ids still needing a plan after the invite step. UpdateSubscriptionAndOrderList
        /// removes those placed on existing subscription seats, and the remainder goes to the plan
        /// step as AdditionalUsers.
        /// </summary>
        private List<Guid> BusinessUsersIds { get; set; } = new List<Guid>();
        private Dictionary<Guid, CloudSimCardPortType> MobileNumberIds { get; set; } = new Dictionary<Guid, CloudSimCardPortType>();
        /// <summary>
        /// Orders placed during onboarding, shown by the preview step. The list is passed by
        /// reference, so adds and removes here are visible to OrderPreview, and each change is also
        /// saved under "Businessorders".
        /// </summary>
        private List<OrderIdentifierDto> Orders { get; set; } = new List<OrderIdentifierDto>();
        /// <summary>
        /// Eight titles, one per step; the progress indicator receives Step - 1 as a zero-based
        /// index into this list.
        /// </summary>
        protected List<string> StepTitles { get; } = new List<string> { BusinessOnboardingResource.CompanyInformationStep, BusinessOnboardingResource.SelectSubdoaminStep, BusinessOnboardingResource.InviteUsersStep, 
        BusinessOnboardingResource.ChoosingPlanStep, BusinessOnboardingResource.CloudSimCardStep, BusinessOnboardingResource.CallCreditStep, BusinessOnboardingResource.OrderPreviewStep, BusinessOnboardingResource.PaymentStep};
        /// <summary>
        /// Host-supplied API calls. Most are invoked with the null-forgiving operator, so the host
        /// must supply every delegate that a reached step calls, or the call throws.
        /// </summary>
        [Parameter] public Func<CreateBusinessRequest, Task<ApiResponseBase<BusinessResultDto>>>? AddBusiness { get; set; }
        [Parameter] public Func<Task<ApiResponseBase<IEnumerable<BusinessInfoDto>>>>? GetBusinesses { get; set; }
        [Parameter] public Func<Guid, UpdateBusinessRequest, Task<ApiResponseBase<object>>>? UpdateBusiness { get; set; }
        [Parameter] public Func<string, Task<ApiResponseBase<bool>>>? IsAvailableSubdomain { get; set; }
        [Parameter] public Func<Task<ApiResponseBase<IEnumerable<ExtensionRangeDto>>>>? GetBusinessExtensionRanges { get; set; }
        [Parameter] public Func<Guid, Task<ApiResponseBase<SubscriptionListResultDto>>>? GetBusinessSubscriptions { get; set; }
        [Parameter] public Func<UpdateBusinessUserSubscriptionRequest, Task<ApiResponseBase<object>>>? UpdateBusinessSubscriptions { get; set; }
        [Parameter] public Func<bool?, Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>>>? GetSubscriptionPlans { get; set; }
        [Parameter] public Func<Guid, int?, int?, Task<ApiResponseBase<BusinessUsersListDto>>>? GetBusinessUsersList { get; set; }
        [Parameter] public Func<ExtensionDto, Task<ApiResponseBase<Guid>>>? AddBusinessUsers { get; set; }
        [Parameter] public Func<ExtensionDto, Task<ApiResponseBase<object>>>? UpdateBusinessUsers { get; set; }
        [Parameter] public Func<ExtensionDto, Task<ApiResponseBase<object>>>? DeleteBusinessUsers { get; set; }
        [Parameter] public Func<bool, Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>>>? GetCarrierSummary { get; set; }
        [Parameter] public Func<GetCloudSimCardsRequest, Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>>>? GetCloudSimCards { get; set; }
        [Parameter] public Func<GetCloudSimCardPriceDetailsRequest, Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>>? GetPriceInfo { get; set; }
        [Parameter] public Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>>? GetPaymentMethods { get; set; }
        [Parameter] public Func<CreateSubscriptionOrderRequest, Task<ApiResponseBase<OrderIdentifierDto>>>? AddBusinessOrders { get; set; }
        [Parameter] public Func<List<CloudsimCardOrdersRequest>, Task<ApiResponseBase<OrderIdentifierDto>>>? CloudsimCardOrders { get; set; }
        [Parameter] public Func<decimal, Task<ApiResponseBase<OrderIdentifierDto>>>? TopupOrder { get; set; }
        [Parameter] public Func<OrdersPriceSummaryRequest, Task<ApiResponseBase<OrdersPriceSummaryResultDto>>>? GetPriceSummary { get; set; }
        [Parameter] public Func<CreateInvoiceRequest, Task<ApiResponseBase<CreateInvoiceDto>>>? CreateInvoice { get; set; }
        [Parameter] public Func<Task<ApiResponseBase<GetSharedSimActivationInfoResult>>>? GetSharedSimActivationInfo { get; set; }

        /// <summary>
        /// Shows response errors to the user when an API call returns an unsuccessful result.
        /// </summary>
        [Inject] public ToastUtil Toast { get; set; } = default!;
        [Inject] public NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private ILogger<BusinessOnboarding> Logger { get; set; } = default!;
        [Inject] private IDispatcher Dispatcher { get; set; } = default!;
        /// <summary>
        /// Persists "OnboardingStep" and "Businessorders", so a reload resumes at the same step
        /// with the same orders.
        /// </summary>
        [Inject] private IPlatformStorageService StorageService { get; set; } = default!;
        [Inject] private IState<BusinessInfoState> BusinessInfoState { get; set; } = default!;

        private bool IsLoaded { get; set; }

        /// <summary>
        /// Stays unset until a create or update of the business fails; it is then passed to the
        /// subdomain step as its Error attribute.
        /// </summary>
        private Error BusinessError { get; set; } = default!;
        /// <summary>
        /// Initialize data
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Keeps the LoadingWrapper in its loading state until the business lookup has set Step
            // and the form data.
            IsLoaded = false;
            await GetBusinessesState();
            IsLoaded = true;

            // The country list is built after IsLoaded is true; the list does not depend on the
            // loaded business.
            GetAllCountryList();
        }

        /// <summary>
        /// Render the progress indicator and the current onboarding step
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // LoadingWrapper receives the grid as a render fragment, and the flag set in
            // OnInitializedAsync decides when that fragment appears.
            builder.OpenComponent<LoadingWrapper>(0);
            builder.AddAttribute(1, "IsLoaded", IsLoaded);
            builder.AddAttribute(2, "ContentWrapper", (RenderFragment)(content =>
            {
                content.OpenComponent<MudBlazor.MudGrid>(3);
                content.AddAttribute(4, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudBlazor.MudItem>(5);
                    grid.AddAttribute(6, "xs", 12);
                    grid.AddAttribute(7, "Class", "px-0");
                    grid.AddAttribute(8, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<ProgressIndicator>(9);
                        item.AddAttribute(10, "StepTitles", StepTitles);
                        // Step is one-based and the indicator is zero-based, so step 3 highlights
                        // the third title at index 2.
                        item.AddAttribute(11, "ActiveIndex", Step - 1);
                        item.AddAttribute(12, "Class", "onboarding__progress-bar");
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                    grid.OpenComponent<MudBlazor.MudItem>(13);
                    grid.AddAttribute(14, "xs", 12);
                    grid.AddAttribute(15, "Class", "d-flex justify-center");
                    // The current step's component is rendered through a method group converted to
                    // a RenderFragment, so it is rebuilt from Step on every render.
                    grid.AddAttribute(16, "ChildContent", (RenderFragment)RenderCurrentStep);
                    grid.CloseComponent();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Render the component of the current step
        /// </summary>
        /// <param name="builder">Render tree builder</param>
        private void RenderCurrentStep(RenderTreeBuilder builder)
        {
            // Each case opens its step with its own sequence-number range (0, 10, 20, ...), so
            // switching steps gives the renderer distinct sequence numbers rather than reusing one
            // component slot.
            switch (Step)
            {
                case 1:
                    builder.OpenComponent<Steps.CompanyInformation>(0);
                    builder.AddAttribute(1, "CompanyInformationData", BusinessOnboardingData.CompanyInformation);
                    builder.AddAttribute(2, "CountryList", _countryList);
                    builder.AddAttribute(3, "OnConfirm", EventCallback.Factory.Create<CompanyInformation>(this, CompanyInformationConfirmed));
                    builder.CloseComponent();
                    break;
                case 2:
                    builder.OpenComponent<Steps.SelectSubdomain>(10);
                    builder.AddAttribute(11, "SubdomainInformationData", BusinessOnboardingData.SubdomainInformation);
                    // The wrapper lambda reads the parameter when the child calls it rather than
                    // when it is rendered.
                    builder.AddAttribute(12, "IsAvailableSubdomain", new Func<string, Task<ApiResponseBase<bool>>>(async subdomain => await IsAvailableSubdomain!(subdomain)));
                    builder.AddAttribute(13, "GetBusinessExtensionRanges", GetBusinessExtensionRanges);
                    builder.AddAttribute(14, "OnConfirm", EventCallback.Factory.Create<SubdomainInformation>(this, SubdomainInformationConfirmed));
                    builder.AddAttribute(15, "OnBackButtonClicked", EventCallback.Factory.Create(this, GoToPreviousStep));
                    builder.AddAttribute(16, "BusinessId", _businessId);
                    builder.AddAttribute(17, "Error", BusinessError);
                    builder.CloseComponent();
                    break;
                case 3:
                    builder.OpenComponent<Steps.InviteUser.InviteUsersStep>(20);
                    builder.AddAttribute(21, "BusinessId", _businessId);
                    builder.AddAttribute(22, "BusinessExtensionRange", BusinessExtensionRange);
                    builder.AddAttribute(23, "OnConfirm", EventCallback.Factory.Create<List<Guid>>(this, CompleteInvitation));
                    builder.AddAttribute(24, "OnBackButtonClicked", EventCallback.Factory.Create(this, GoToPreviousStep));
                    builder.AddAttribute(25, "GetBusinessSubscriptions", new Func<Guid, Task<ApiResponseBase<SubscriptionListResultDto>>>(async id => await GetBusinessSubscriptions!(id)));
                    builder.AddAttribute(26, "AddBusinessUsers", new Func<ExtensionDto, Task<ApiResponseBase<Guid>>>(async extension => await AddBusinessUsers!(extension)));
                    builder.AddAttribute(27, "UpdateBusinessUsers", new Func<ExtensionDto, Task<ApiResponseBase<object>>>(async extension => await UpdateBusinessUsers!(extension)));
                    builder.AddAttribute(28, "DeleteBusinessUsers", new Func<ExtensionDto, Task<ApiResponseBase<object>>>(async extension => await DeleteBusinessUsers!(extension)));
                    builder.AddAttribute(29, "GetSubscriptionPlans", new Func<bool, Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>>>(async value => await GetSubscriptionPlans!(value)));
                    // Adapts the host delegate's nullable page number to the non-nullable int the
                    // child expects; the int converts implicitly to int?.
                    builder.AddAttribute(30, "GetBusinessUsersList", new Func<Guid, int, int?, Task<ApiResponseBase<BusinessUsersListDto>>>(async (id, pageNumber, pageSize) => await GetBusinessUsersList!(id, pageNumber, pageSize)));
                    builder.CloseComponent();
                    break;
                case 4:
                    builder.OpenComponent<Steps.ChoosingPlanStep>(40);
                    // Adapts the host's bool? flag to the plain bool signature the plan step
                    // expects.
                    builder.AddAttribute(41, "GetSubscriptionPlans", new Func<bool, Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>>>(async value => await GetSubscriptionPlans!(value)));
                    builder.AddAttribute(42, "AdditionalUsers", BusinessUsersIds);
                    builder.AddAttribute(43, "BusinessId", _businessId);
                    // The plan step reports a CreateSubscriptionOrderRequest, and
                    // SaveBusinessOrder decides from its BusinessId whether an order is placed.
                    builder.AddAttribute(44, "OnConfirm", EventCallback.Factory.Create<CreateSubscriptionOrderRequest>(this, SaveBusinessOrder));
                    builder.AddAttribute(45, "OnBackButtonClicked", EventCallback.Factory.Create(this, GoToPreviousStep));
                    builder.CloseComponent();
                    break;
                case 5:
                    builder.OpenComponent<Steps.CloudSimCard>(50);
                    // Skipping the SIM card step moves straight to step 6 without adding an order.
                    builder.AddAttribute(51, "OnSkip", EventCallback.Factory.Create(this, GoToNextStep));
                    builder.AddAttribute(52, "OnConfirm", EventCallback.Factory.Create<List<CloudsimCardOrdersRequest>>(this, SaveCloudSimOrder));
                    // Going back from the SIM card step also drops the business subscription order
                    // created at the plan step.
                    builder.AddAttribute(53, "OnBackButtonClicked", EventCallback.Factory.Create(this, RemoveBusinessSubscriptionOrder));
                    builder.AddAttribute(54, "GetCarrierSummary", GetCarrierSummary);
                    builder.AddAttribute(55, "GetCloudSimCards", GetCloudSimCards);
                    builder.AddAttribute(56, "GetPriceInfo", GetPriceInfo);
                    builder.AddAttribute(57, "GetSharedSimActivationInfo", GetSharedSimActivationInfo);
                    builder.CloseComponent();
                    break;
                case 6:
                    builder.OpenComponent<Steps.CallCredit>(60);
                    // Skipping call credit goes through CheckOrderList, which can bypass the
                    // preview when no order exists.
                    builder.AddAttribute(61, "OnSkip", EventCallback.Factory.Create(this, CheckOrderList));
                    builder.AddAttribute(62, "OnConfirm", EventCallback.Factory.Create<decimal>(this, CreateTopupOrder));
                    builder.AddAttribute(63, "OnBackButtonClicked", EventCallback.Factory.Create(this, () => RemoveOrder(OrderType.CloudSimCard)));
                    builder.CloseComponent();
                    break;
                case 7:
                // Step 8 comes from GoToLastStep, which stores 8 as the step; when the page is
                // reloaded at step 8, the same preview component is shown.
                case 8:
                    builder.OpenComponent<Steps.OrderPreview>(70);
                    builder.AddAttribute(71, "OnConfirm", EventCallback.Factory.Create(this, GoToLastStep));
                    builder.AddAttribute(72, "Orders", Orders);
                    // Resetting clears every order type and returns the wizard to the invite users
                    // step.
                    builder.AddAttribute(73, "ResetOrders", EventCallback.Factory.Create(this, ResetOrdersAndBackToFirstStep));
                    builder.AddAttribute(74, "GetPaymentMethods", GetPaymentMethods);
                    builder.AddAttribute(75, "GetPriceSummary", new Func<OrdersPriceSummaryRequest, Task<ApiResponseBase<OrdersPriceSummaryResultDto>>>(async request => await GetPriceSummary!(request)));
                    builder.AddAttribute(76, "CreateInvoice", new Func<CreateInvoiceRequest, Task<ApiResponseBase<CreateInvoiceDto>>>(async request => await CreateInvoice!(request)));
                    builder.AddAttribute(77, "OnBackButtonClicked", EventCallback.Factory.Create(this, () => RemoveOrder(OrderType.TopUp)));
                    builder.CloseComponent();
                    break;
            }
        }

        /// <summary>
        /// Add/update information in CompanyInformation model after confiming the data
        /// </summary>
        /// <param name="data">CompanyInformation model</param>
        protected void CompanyInformationConfirmed(CompanyInformation data)
        {
            // Only stores the data locally; nothing is sent to the server until the subdomain step
            // is confirmed, because creation needs both parts.
            BusinessOnboardingData.CompanyInformation = data;
            GoToNextStep();

        }

        /// <summary>
        /// Check the user input and move to the next step
        /// </summary>
        /// <param name="data">SubdomainInformation</param>
        protected async Task SubdomainInformationConfirmed(SubdomainInformation data)
        {
            try
            {
                // The subdomain data is stored before the call because both CreateNewBusiness and
                // UpdateBusinessInfo build their request from BusinessOnboardingData.
                BusinessOnboardingData.SubdomainInformation = data;
                //still data is not updated related to subdomain and company information
                if (_businessId == Guid.Empty)
                {
                    await CreateNewBusiness();
                }
                else
                {
                    // user is try to update company or subdomain informations
                    await UpdateBusinessInfo();
                }

                // Re-renders so that either the next step or the subdomain step with the new
                // BusinessError is shown; after an exception the step does not change.
                StateHasChanged();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Add/Update business");
            }
        }

        /// <summary>
        /// Update the business informations
        /// </summary>
        private async Task UpdateBusinessInfo()
        {
            // Sends company and subdomain data together. GetValueOrDefault sends a missing owner
            // extension as its type's default value.
            var request = new UpdateBusinessRequest
            {
                Name = BusinessOnboardingData.CompanyInformation.CompanyName,
                RegistrationNumber = BusinessOnboardingData.CompanyInformation.RegistrationNumber,
                TaxIdentifier = BusinessOnboardingData.CompanyInformation.SalesTaxNumber,
                Country = BusinessOnboardingData.CompanyInformation.Country,
                Subdomain = BusinessOnboardingData.SubdomainInformation.Subdomain,
                ExtensionRange = BusinessOnboardingData.SubdomainInformation.RangeExtension,
                OwnerExtension = BusinessOnboardingData.SubdomainInformation.BusinessOwnerExtension.GetValueOrDefault()
            };
            // The business id was set by an earlier create or by GetBusinessesState, so this path
            // only runs for an existing business.
            var response = await UpdateBusiness!(_businessId, request);

            if (response.Success)
            {
                // Three actions keep the profile store and the onboarding store in line with what
                // was just saved; they are dispatched only after the server accepted the update.
                Dispatcher.Dispatch(new UpdateProfileBusinessInfoAction(_businessId, request.Name,
                    request.ExtensionRange, request.Subdomain));
                Dispatcher.Dispatch(new UpdateCompanyInfoAction(new CompanyInformation
                {
                    Id = _businessId,
                    CompanyName = request.Name,
                    Country = request.Country,
                    RegistrationNumber = request.RegistrationNumber,
                    SalesTaxNumber = request.TaxIdentifier
                }));
                Dispatcher.Dispatch(new UpdateSubdomainInfoAction(new SubdomainInformation()
                {
                    Subdomain = request.Subdomain,
                    RangeExtension = request.ExtensionRange,
                    RangeExtensionDigit = StringUtil.ExtractExtensionRangeDigit(request.ExtensionRange),
                    BusinessOwnerExtension = request.OwnerExtension
                }));
                BusinessExtensionRange = BusinessOnboardingData.SubdomainInformation.RangeExtension;
                GoToNextStep();
            }
            else
            {
                // On failure Step is not advanced; the error is handed to the subdomain step
                // through its Error attribute on the next render.
                BusinessError = response.Error;
            }
        }

        /// <summary>
        /// Create new business
        /// </summary>
        private async Task CreateNewBusiness()
        {
            var request = new CreateBusinessRequest
            {
                Name = BusinessOnboardingData.CompanyInformation.CompanyName,
                RegistrationNumber = BusinessOnboardingData.CompanyInformation.RegistrationNumber,
                TaxIdentifier = BusinessOnboardingData.CompanyInformation.SalesTaxNumber,
                Country = BusinessOnboardingData.CompanyInformation.Country,
                Subdomain = BusinessOnboardingData.SubdomainInformation.Subdomain,
                ExtensionRange = BusinessOnboardingData.SubdomainInformation.RangeExtension,
                OwnerExtension = BusinessOnboardingData.SubdomainInformation.BusinessOwnerExtension.GetValueOrDefault(),
            };

            // Builds the same fields as the update request, but the server assigns the business
            // id, which is read from response.Data.
            var response = await AddBusiness!(request);

            if (response.Success)
            {
                Dispatcher.Dispatch(new UpdateProfileBusinessInfoAction(response.Data.BusinessId, request.Name,
                    request.ExtensionRange, request.Subdomain));
                Dispatcher.Dispatch(new UpdateCompanyInfoAction(new CompanyInformation
                {
                    Id = response.Data.BusinessId,
                    CompanyName = request.Name,
                    Country = request.Country,
                    RegistrationNumber = request.RegistrationNumber,
                    SalesTaxNumber = request.TaxIdentifier
                }));
                Dispatcher.Dispatch(new UpdateSubdomainInfoAction(new SubdomainInformation()
                {
                    Subdomain = request.Subdomain,
                    RangeExtension = request.ExtensionRange,
                    RangeExtensionDigit = StringUtil.ExtractExtensionRangeDigit(request.ExtensionRange),
                    BusinessOwnerExtension = request.OwnerExtension
                }));
                // Storing the new id means a second confirm from step 2, for example after going
                // back, takes the update path instead of creating another business.
                _businessId = response.Data.BusinessId;
                BusinessExtensionRange = BusinessOnboardingData.SubdomainInformation.RangeExtension;
                GoToNextStep();
            }
            else
            {
                BusinessError = response.Error;
            }
        }

        /// <summary>
        /// Get all subscriptions per business
        /// </summary>
        /// <param name="businessId">Business Id</param>
        /// <returns>subscriptions list</returns>
        private async Task<List<SubscriptionDto>> GetSubscriptions(Guid businessId)
        {
            try
            {
                // Used by UpdateSubscriptionAndOrderList; any failure yields an empty list, which
                // then means no users are placed on existing seats.
                var response = await GetBusinessSubscriptions!(businessId);
                if (response.Success)
                    return response.Data.Items.ToList();
                // An unsuccessful response is shown to the user, while a thrown exception is only
                // logged; both fall through to the empty list.
                Toast.Show(response.Error);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in get subscriptions");
            }

            return new List<SubscriptionDto>();
        }


        /// <summary>
        /// Create a top up order
        /// </summary>
        protected async Task CreateTopupOrder(decimal amount)
        {
            try
            {
                // The top-up amount comes from the call credit step's confirm callback.
                var response = await TopupOrder!(amount);
                if (response.Success)
                {
                    Orders.Add(response.Data);
                    // Persisting after each add lets GetBusinessesState restore the order list
                    // after a page reload.
                    StorageService.Set<List<OrderIdentifierDto>>("Businessorders", Orders);
                    // Advances only on success; on an error toast or exception the user stays on
                    // the call credit step.
                    GoToNextStep();
                }
                else
                {
                    Toast.Show(response.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in create top up order");
            }
        }

        /// <summary>
        /// Complete with or without members.
        /// The user's existing subscriptions are consumed first. In case of the remaining additional users being > 0,
        /// then it will go to the next step which is choosing a plan, otherwise it will skip the choosing plan step.
        /// </summary>
        protected async Task CompleteInvitation(List<Guid> bsnUserIds)
        {
            // The first assignment is replaced at once; BusinessUsersIds ends up referring to the
            // child's own list, so the RemoveRange in UpdateSubscriptionAndOrderList also shortens
            // that list.
            BusinessUsersIds = new List<Guid>();
            BusinessUsersIds = bsnUserIds;
            // Must run before the count check because it removes the users placed on existing
            // subscription seats.
            await UpdateSubscriptionAndOrderList();
            if (BusinessUsersIds.Count > 0)
            {
                GoToNextStep(); //GoTo choosing a plan step
            }
            else
            {
                // No users are left needing a plan, so the plan step is skipped: from step 3 this
                // goes straight to step 5, the SIM card step.
                Step += 2;
                SaveStepOnPlatformStorage();
            }

        }
        /// <summary>
        /// Go to the previous step
        /// </summary>
        protected void GoToPreviousStep()
        {
            // No lower bound is checked; callers are only wired on steps above 1.
            Step--;
            SaveStepOnPlatformStorage();
        }

        /// <summary>
        /// Go to the next step
        /// </summary>
        protected void GoToNextStep()
        {
            // No upper bound is checked here; the last step is reached through GoToLastStep or
            // CheckOrderList instead.
            Step++;
            SaveStepOnPlatformStorage();
        }
        /// <summary>
        /// Writes step 8 to the store and to the same "OnboardingStep" key
        /// SaveStepOnPlatformStorage uses, so a later GetBusinessesState restores step 8.
        /// </summary>
        protected void GoToLastStep()
        {
            Dispatcher.Dispatch(new UpdateStepAction(8));
            StorageService.Set<int>("OnboardingStep", 8);
        }

        /// <summary>
        /// Get a full list of all countries
        /// </summary>
        protected void GetAllCountryList()
        {
            _countryList = new List<CountryModel>();
            // Only countries flagged as independent are offered; Independent is compared with true
            // so a null flag also excludes the country.
            var countries = CountryUtil.GetAll().Where(w => w.Independent == true).ToList();
            foreach (var country in countries)
            {
                // The hash code becomes the Id through an unchecked cast to uint, so a negative
                // hash such as -1 becomes 4294967295.
                var countryId = country.GetHashCode();
                _countryList.Add(new CountryModel
                {
                    Id = (uint)countryId,
                    Code = country.Cca2,
                    Name = country.Name.Common,
                    Flag = country.Flag.Svg,
                    RegionCode = country.Idd.Root,
                    CountryCodes = country.Idd.Suffixes
                });
            }
        }

        /// <summary>
        /// Get Businesses and set them in a state to use in this component
        /// </summary>
        protected async Task GetBusinessesState()
        {
            try
            {
                // Only the first business returned is used; any other businesses are ignored by
                // this wizard.
                var companyInformationResponse = await GetBusinesses!();
                if (companyInformationResponse.Success)
                {
                    var business = companyInformationResponse.Data.FirstOrDefault();
                    // An empty or unsuccessful result leaves _businessId as Guid.Empty, which
                    // below forces step 1.
                    _businessId = business?.Id ?? Guid.Empty;
                    if (business != null)
                    {
                        var companyInformation = new CompanyInformation
                        {
                            Id = business.Id,
                            CompanyName = business.Name,
                            Country = business.Country.ToString(),
                            RegistrationNumber = business.RegistrationNumber,
                            SalesTaxNumber = business.TaxIdentifier
                        };
                        var subdomainInformation = new SubdomainInformation
                        {
                            Subdomain = business.Subdomain,
                            RangeExtensionDigit = StringUtil.ExtractExtensionRangeDigit(business.ExtensionRange),
                            RangeExtension = business.ExtensionRange,
                            BusinessOwnerExtension = business.OwnerExtension
                        };

                        // Orders are only restored when a business exists; without one the
                        // in-memory list stays empty.
                        Orders = StorageService.Get<List<OrderIdentifierDto>>("Businessorders", new List<OrderIdentifierDto>());
                        BusinessOnboardingData = new BusinessOnboardingModel
                        {
                            CompanyInformation = companyInformation,
                            SubdomainInformation = subdomainInformation
                        };
                        // Seeds the Fluxor store with the loaded data so other components see the
                        // same business, subdomain and orders.
                        Dispatcher.Dispatch(new SetBusinessInfoAction(companyInformation, subdomainInformation, Orders));
                        BusinessExtensionRange = business.ExtensionRange;
                    }

                    StateHasChanged();
                }
                
                if (_businessId == Guid.Empty)
                {
                    Step = 1;
                }
                else
                {
                    // A business already exists, so the first two steps are done; 3 (invite users)
                    // is the default when no step was stored.
                    Step = StorageService.Get<int>("OnboardingStep", 3);
                }
                // Dispatched after Step is final so the store starts from the same value; if an
                // exception occurs earlier, this is skipped and Step keeps its default of 1.
                Dispatcher.Dispatch(new SetStepAction(Step, _businessId));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Get businesses");
            }
        }

        /// <summary>
        /// Save a business order for a specific business
        /// </summary>
        /// <param name="request">CreateSubscriptionOrderRequest model</param>
        protected async Task SaveBusinessOrder(CreateSubscriptionOrderRequest request)
        {
            try
            {
                // An empty BusinessId means there is nothing to order for this plan step, so the
                // wizard just advances.
                if (request.BusinessId != Guid.Empty)
                {
                    await AddBusinessUserOrder(request);
                    // Returning here avoids a second advance, because AddBusinessUserOrder already
                    // moves forward on success.
                    return;
                }
                GoToNextStep();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in add business user order");
            }
        }

        /// <summary>
        /// Save a cloudsim card order for a business
        /// </summary>
        /// <param name="simCards">CloudsimCardOrdersRequest list</param>
        protected async Task SaveCloudSimOrder(List<CloudsimCardOrdersRequest> simCards)
        {
            try
            {
                // The whole list of chosen SIM cards is sent as one order, and one
                // OrderIdentifierDto comes back.
                var response = await CloudsimCardOrders!(simCards);
                if (response.Success)
                {
                    Orders.Add(response.Data);
                    StorageService.Set<List<OrderIdentifierDto>>("Businessorders", Orders);
                    // On failure the user stays on the SIM card step with the error toast.
                    GoToNextStep();
                }
                else
                {
                    Toast.Show(response.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in ass cloud SIM cards order");
            }
        }

        /// <summary>
        /// Add business order
        /// </summary>
        /// <param name="request">CreateSubscriptionOrderRequest model</param>
        protected async Task AddBusinessUserOrder(CreateSubscriptionOrderRequest request)
        {
            // Exceptions propagate to SaveBusinessOrder, which logs them and keeps the current
            // step.
            var response = await AddBusinessOrders!(request);
            if (response.Success)
            {
                Orders.Add(response.Data);
                StorageService.Set<List<OrderIdentifierDto>>("Businessorders", Orders);
                GoToNextStep();
            }
            else
            {
                Toast.Show(response.Error);
            }
        }

        protected async Task UpdateSubscriptionAndOrderList()
        {
            // Example: five invited users and a first subscription with AvailableUserCount 3 give
            // three update items and i = 3. After success the two remaining ids go to the plan
            // step.
            var subscription = await GetSubscriptions(_businessId);
            var updateList = new List<ExtensionSubscriptionDto>();
            var i = 0;
            // Only the first subscription's free seats are used. With no subscriptions or zero
            // free seats, the loop adds nothing and i stays 0.
            while (i < BusinessUsersIds.Count && subscription.Any() && i < subscription.First().AvailableUserCount)
            {
                updateList.Add(new
                    ExtensionSubscriptionDto
                { UserId = BusinessUsersIds[i], SubscriptionId = subscription.First().Id });
                i++;
            }
            try
            {
                // The request is sent even when updateList is empty.
                var updateRequest = new UpdateBusinessUserSubscriptionRequest { BusinessId = _businessId, Items = updateList };
                var response = await UpdateBusinessSubscriptions!(updateRequest);
                if (response.Success)
                {
                    // Users are removed from the front only after the server accepted the
                    // assignment, so on failure all invited ids still go to the plan step.
                    BusinessUsersIds.RemoveRange(0, i);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Error in Update subscriptions");
            }
        }

        /// <summary>
        /// Remove business subscription order and go back to the previous one
        /// </summary>
        protected void RemoveBusinessSubscriptionOrder()
        {
            // Targets the order placed at the plan step, whose type is BusinessSubscription.
            RemoveOrder(OrderType.BusinessSubscription);
            GoToPreviousStep();
        }

        /// <summary>
        /// Check the current orders and move next
        /// </summary>
        protected void CheckOrderList()
        {
            // With at least one order the preview step comes next; with none, payment has nothing
            // to show.
            if (Orders.Any())
            {
                GoToNextStep(); //go to order preview step
            }
            else
            {
                // Records the final step before leaving so a later visit restores step 8 rather
                // than the call credit step.
                Step = 8;
                SaveStepOnPlatformStorage();
                NavigationManager.NavigateTo("dashboard", false);
            }
        }

        /// <summary>
        /// Save the onboarding progress step in the Platform Storage
        /// </summary>
        private void SaveStepOnPlatformStorage()
        {
            // Keeps the Fluxor store and the stored "OnboardingStep" value equal to Step, which is
            // what GetBusinessesState reads on the next load.
            Dispatcher.Dispatch(new UpdateStepAction(Step));
            StorageService.Set<int>("OnboardingStep", Step);
        }

        /// <summary>
        /// Removes the order
        /// </summary>
        /// <param name="order"> Ordertype to identify the correct order</param>
        private void RemoveOrder(OrderType order)
        {
            // Removes only the first order of the given type; if none matches, storage is left
            // untouched but the wizard still steps back.
            var mobileOrder = Orders.FirstOrDefault(x => x.Type == order);
            if (mobileOrder != null)
            {
                Orders.Remove(mobileOrder);
                StorageService.Set<List<OrderIdentifierDto>>("Businessorders", Orders);
            }
            GoToPreviousStep();
        }

        /// <summary>
        /// Remove all orders and back to the invite users step
        /// </summary>
        private void ResetOrdersAndBackToFirstStep()
        {
            RemoveOrder(OrderType.BusinessSubscription);
            RemoveOrder(OrderType.TopUp);
            RemoveOrder(OrderType.CloudSimCard);
            // The explicit assignment sets the final step no matter how the RemoveOrder calls
            // above changed Step, and then saves it.
            Step = 3;
            SaveStepOnPlatformStorage();
        }
    }

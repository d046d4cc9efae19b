/*
 * Lets the user edit their first and last name, starting from the values held in the Fluxor
 * profile state. The whole UI is built by hand in BuildRenderTree rather than from Razor markup.
 * On submit, the shared ProfileInfoRequest goes to a delegate the parent supplies. On success the
 * component shows a toast, dispatches UpdateProfileInfoAction and navigates to the dashboard. A
 * failed response is shown in an inline alert, and an exception replaces the form with an
 * UnknownError view whose retry re-runs OnInitialized.
 */
using Fluxor;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

using MudBlazor;

using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Profile;

namespace BrideMex.SharedUI.Components.ProfileSetting
{
    public class UpdateProfileInfo : ComponentBase
    {
        /// <summary>
        /// SubmitUserInfo invokes this with the null-forgiving operator, so the parent must set it.
        /// If it is unset, the exception is thrown inside the try block and ends in the
        /// unknown-error view.
        /// </summary>
        [Parameter] public Func<ProfileInfoRequest, Task<ApiResponseBase<ProfileInfoResponse>>>? OnUpdateUserInfo { get; set; }

        [Inject] protected NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private ILogger<UpdateProfileInfo> Logger { get; set; } = null!;
        [Inject] private ToastUtil ToastUtil { get; set; } = null!;
        [Inject] private IDispatcher Dispatcher { get; set; } = null!;
        [Inject] private IState<ProfileState> ProfileState { get; set; } = null!;

        /// <summary>
        /// One instance serves both text fields through their ValueChanged callbacks, and that same
        /// object is what gets submitted.
        /// </summary>
        private ProfileInfoRequest ProfileInfoRequest { get; set; } = new();

        /// <summary>
        /// While false, LoadingWrapper receives IsLoaded false. SubmitUserInfo clears it for the
        /// length of the request.
        /// </summary>
        private bool _isContentLoaded;
        /// <summary>
        /// When true, the render tree shows only the UnknownError component instead of the form.
        /// </summary>
        private bool _unknownError;
        /// <summary>
        /// Two-way bound to MudForm's IsValid. It also feeds the submit button's Disabled rule.
        /// </summary>
        private bool _success;
        private string[]? _errors;
        /// <summary>
        /// The alert is shown only while Code is non-zero, so a failed response with a non-zero
        /// code makes it visible.
        /// </summary>
        private Error _error = new Error();

        /// <summary>
        /// Also used as the UnknownError retry callback. A retry therefore reloads the names from
        /// state, overwriting anything the user had typed, and clears _unknownError so the form
        /// renders again.
        /// </summary>
        protected override void OnInitialized()
        {
            ProfileInfoRequest.FirstName = ProfileState.Value.FirstName;
            ProfileInfoRequest.LastName = ProfileState.Value.LastName;

            _isContentLoaded = true;
            _unknownError = false;
        }

        /// <summary>
        /// Sequence numbers must stay constant for each call site so the diff can match frames
        /// between renders. Gaps such as 20 or 25 do no harm, but reusing a number within the same
        /// builder scope would.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<LoadingWrapper>(0);
            builder.AddComponentParameter(1, "IsLoaded", _isContentLoaded);
            builder.AddAttribute(2, "ContentWrapper", (RenderFragment)(wrapperBuilder =>
            {
                // The return keeps the form from rendering under the error view; only one of the
                // two appears.
                if (_unknownError)
                {
                    wrapperBuilder.OpenComponent<UnknownError>(3);
                    wrapperBuilder.AddComponentParameter(4, "OnRetry", EventCallback.Factory.Create(this, OnInitialized));
                    wrapperBuilder.CloseComponent();
                    return;
                }

                wrapperBuilder.OpenComponent<MudPaper>(5);
                wrapperBuilder.AddComponentParameter(6, "Elevation", 0);
                wrapperBuilder.AddComponentParameter(7, "Class", "personal-info page-wrapper pa-6");
                wrapperBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(paperBuilder =>
                {
                    paperBuilder.OpenComponent<MudForm>(9);
                    paperBuilder.AddComponentParameter(10, "IsValid", _success);
                    // Writes MudForm's validity back into _success so the button's Disabled
                    // expression sees it on the next render.
                    paperBuilder.AddComponentParameter(11, "IsValidChanged", EventCallback.Factory.Create<bool>(this, value => _success = value));
                    paperBuilder.AddComponentParameter(12, "Errors", _errors);
                    paperBuilder.AddComponentParameter(13, "ErrorsChanged", EventCallback.Factory.Create<string[]>(this, value => _errors = value));
                    paperBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(formBuilder =>
                    {
                        formBuilder.OpenComponent<MudText>(15);
                        formBuilder.AddComponentParameter(16, "Class", "mb-8 typo__500--24 color-neutral--800");
                        formBuilder.AddComponentParameter(17, "Color", Color.Tertiary);
                        formBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(19, UserProfileResource.EnterYourNameAndYourLastName)));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<AlertMessage>(21);
                        formBuilder.AddComponentParameter(22, "Class", "user-info__error");
                        // A non-zero code means SubmitUserInfo stored an error from a failed
                        // response.
                        formBuilder.AddComponentParameter(23, "Show", _error.Code != 0);
                        formBuilder.AddComponentParameter(24, "Error", _error);
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudText>(26);
                        formBuilder.AddComponentParameter(27, "Class", "typo__400--14 color-neutral--800");
                        formBuilder.AddComponentParameter(28, "Color", Color.Tertiary);
                        formBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(30, UserProfileResource.FirstName)));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudTextField<string>>(32);
                        formBuilder.AddComponentParameter(33, "Variant", Variant.Outlined);
                        formBuilder.AddComponentParameter(34, "Required", true);
                        formBuilder.AddComponentParameter(35, "AutoFocus", true);
                        // With Immediate set, ValueChanged fires on each keystroke, so the request
                        // and the button's Disabled state follow the typing.
                        formBuilder.AddComponentParameter(36, "Immediate", true);
                        formBuilder.AddComponentParameter(37, "Margin", Margin.Dense);
                        formBuilder.AddComponentParameter(38, "Class", "user-info__firstname-input");
                        // Sets a plain HTML name attribute on the rendered input.
                        formBuilder.AddComponentParameter(39, "UserAttributes", new Dictionary<string, object> { { "name", "firstname" } });
                        formBuilder.AddComponentParameter(40, "Value", ProfileInfoRequest.FirstName);
                        // Writes straight into the request, so no separate copy step is needed
                        // before submit.
                        formBuilder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ProfileInfoRequest.FirstName = value));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudText>(43);
                        formBuilder.AddComponentParameter(44, "Color", Color.Tertiary);
                        formBuilder.AddComponentParameter(45, "Class", "mt-6 typo__400--14 color-neutral--800");
                        formBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(47, UserProfileResource.LastName)));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudTextField<string>>(49);
                        formBuilder.AddComponentParameter(50, "Variant", Variant.Outlined);
                        formBuilder.AddComponentParameter(51, "Required", true);
                        formBuilder.AddComponentParameter(52, "Immediate", true);
                        formBuilder.AddComponentParameter(53, "Margin", Margin.Dense);
                        formBuilder.AddComponentParameter(54, "Class", "user-info__lastname-input");
                        formBuilder.AddComponentParameter(55, "UserAttributes", new Dictionary<string, object> { { "name", "lastname" } });
                        formBuilder.AddComponentParameter(56, "Value", ProfileInfoRequest.LastName);
                        formBuilder.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ProfileInfoRequest.LastName = value));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<MudButton>(59);
                        formBuilder.AddComponentParameter(60, "Variant", Variant.Filled);
                        formBuilder.AddComponentParameter(61, "DropShadow", false);
                        formBuilder.AddComponentParameter(62, "ButtonType", ButtonType.Submit);
                        formBuilder.AddComponentParameter(63, "Color", Color.Primary);
                        // The button is disabled only when the form is not valid and at least one
                        // name is empty. For example, _success false, FirstName "Ana" and LastName
                        // "" gives true && true, so it is disabled. Once _success is true, the
                        // whole expression is false whatever the fields hold.
                        formBuilder.AddComponentParameter(64, "Disabled", !_success && (StringExtensions.IsNullOrEmpty(ProfileInfoRequest.FirstName) || StringExtensions.IsNullOrEmpty(ProfileInfoRequest.LastName)));
                        formBuilder.AddComponentParameter(65, "FullWidth", true);
                        formBuilder.AddComponentParameter(66, "Size", Size.Large);
                        formBuilder.AddComponentParameter(67, "Class", "platform-btn user-info__submit-btn mt-8");
                        // The click runs SubmitUserInfo through an EventCallback, so the component
                        // re-renders after the awaited task completes.
                        formBuilder.AddComponentParameter(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitUserInfo));
                        formBuilder.AddAttribute(69, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(70, UserProfileResource.Submit)));
                        formBuilder.CloseComponent();
                    }));
                    paperBuilder.CloseComponent();
                }));
                wrapperBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #region private methods

        /// <summary>
        /// Flips IsLoaded off and awaits the parent's delegate. The outcome then branches three
        /// ways: success (toast, dispatch, navigate), failed response (store the error for the
        /// alert) or exception (unknown-error view). In every case IsLoaded is turned back on at
        /// the end.
        /// </summary>
        private async Task SubmitUserInfo()
        {
            _isContentLoaded = false;
            try
            {
                var response = await OnUpdateUserInfo!.Invoke(ProfileInfoRequest);
                if (response.Success)
                {
                    // This reads the state before the dispatch below, so it sees the names as they
                    // were before this update. For example, if state held empty names (a profile
                    // being filled in for the first time), the download-app toast is shown. If
                    // both were already set, the user gets the short "profile updated" toast for
                    // 2000 ms.
                    if (!string.IsNullOrWhiteSpace(ProfileState.Value.FirstName) && !string.IsNullOrWhiteSpace(ProfileState.Value.LastName))
                    {
                        ToastUtil.ShowSingleLineSuccess(UserProfileResource.ProfileUpdated, 2000);
                    }
                    else
                    {
                        ShowDownloadAppMessage();
                    }

                    // The dispatch has to stay after the toast choice. Moving it earlier would
                    // make the check above read the new names and always pick the success toast.
                    Dispatcher.Dispatch(new UpdateProfileInfoAction(ProfileInfoRequest.FirstName, ProfileInfoRequest.LastName));
                    // Relative path, resolved against the app's base URI.
                    NavigationManager.NavigateTo("dashboard");
                }
                else
                {
                    // The form stays visible with the entered values, and the alert bound to
                    // _error shows this error.
                    _error = response.Error;
                }
            }
            catch (Exception ex)
            {
                // The error view's retry path goes through OnInitialized, which reloads from state
                // and clears this flag.
                _unknownError = true;
                Logger.LogError(ex, "Error in update profile");
            }

            // Runs after both the try and the catch paths, so the loading state never sticks after
            // a failure.
            _isContentLoaded = true;
        }

        /// <summary>
        /// Builds an info toast with an inline SVG icon, title, description and an action button.
        /// The action navigates to the relative "download-app" route.
        /// </summary>
        private void ShowDownloadAppMessage()
        {
            ToastModel toastModel = new ToastModel
            {
                Severity = AlertType.Info,
                Icon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 7.308594 22.5 C 6.804688 22.5 6.375 22.324219 6.027344 21.976562 C 5.675781 21.625 5.5 21.199219 5.5 20.691406 L 5.5 3.308594 C 5.5 2.800781 5.675781 2.375 6.027344 2.023438 C 6.375 1.675781 6.804688 1.5 7.308594 1.5 L 14.039062 1.5 L 14.039062 3 L 7.308594 3 C 7.230469 3 7.160156 3.03125 7.097656 3.097656 C 7.03125 3.160156 7 3.230469 7 3.308594 L 7 4.25 L 14.039062 4.25 L 14.039062 5.75 L 7 5.75 L 7 18.25 L 17 18.25 L 17 16.25 L 18.5 16.25 L 18.5 20.691406 C 18.5 21.199219 18.324219 21.625 17.976562 21.976562 C 17.625 22.324219 17.199219 22.5 16.691406 22.5 Z M 7 19.75 L 7 20.691406 C 7 20.769531 7.03125 20.839844 7.097656 20.902344 C 7.160156 20.96875 7.230469 21 7.308594 21 L 16.691406 21 C 16.769531 21 16.839844 20.96875 16.90625 20.902344 C 16.96875 20.839844 17 20.769531 17 20.691406 L 17 19.75 Z M 17.25 10.785156 L 17.25 4 C 17.25 3.789062 17.324219 3.609375 17.464844 3.464844 C 17.609375 3.320312 17.789062 3.25 18 3.25 C 18.214844 3.25 18.390625 3.320312 18.535156 3.464844 C 18.679688 3.609375 18.75 3.789062 18.75 4 L 18.75 10.785156 L 21.074219 8.464844 C 21.210938 8.324219 21.386719 8.253906 21.59375 8.25 C 21.804688 8.246094 21.984375 8.320312 22.128906 8.464844 C 22.273438 8.609375 22.34375 8.785156 22.34375 8.992188 C 22.34375 9.195312 22.273438 9.371094 22.128906 9.515625 L 18.632812 13.011719 C 18.453125 13.191406 18.242188 13.28125 18 13.28125 C 17.757812 13.28125 17.546875 13.191406 17.367188 13.011719 L 13.875 9.515625 C 13.734375 9.378906 13.664062 9.203125 13.660156 8.996094 C 13.65625 8.785156 13.730469 8.609375 13.875 8.464844 C 14.019531 8.320312 14.195312 8.246094 14.402344 8.246094 C 14.605469 8.246094 14.78125 8.320312 14.925781 8.464844 Z M 17.25 10.785156\"/>\n    </svg>",
                Title = SignupResource.DownloadBrideMexApp,
                Description = SignupResource.UseBrideMexOnAllYourDevices,
                ActionLabel = SignupResource.Download,
                Action = () => NavigationManager.NavigateTo("download-app")
            };

            // Hands the whole model to ToastUtil, which renders the toast with its action.
            ToastUtil.Show(toastModel);
        }

        #endregion
    }
}

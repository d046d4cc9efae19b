/*
 * Shows toast notifications through the MudBlazor snackbar by rendering the `Toast` component with
 * parameters copied from a `ToastModel`. Every convenience overload builds a `ToastModel` and
 * passes it to `Show(ToastModel)`. That method first overwrites the configuration on the injected
 * snackbar service (position, transition and visible durations), then adds the toast under a fresh
 * GUID key. Since the configuration belongs to the service, each call also sets what later
 * snackbars use. The error, warning and success helpers pair a severity with one of the embedded
 * SVG icons.
 */
using System;
using System.Collections.Generic;
using MudBlazor;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Utilities;

public class ToastUtil
{
    /// <summary>
    /// Inline SVG markup passed as the `Icon` parameter when an `Error`'s formatted type is
    /// `Warning`.
    /// </summary>
    private const string WarningIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M3.42543 20.5C3.25593 20.5 3.1037 20.4585 2.96875 20.3757C2.8338 20.2928 2.72884 20.1836 2.65388 20.048C2.57589 19.9134 2.533 19.7676 2.5252 19.6105C2.5174 19.4535 2.55978 19.298 2.65233 19.1439L11.2131 4.35612C11.3056 4.20209 11.4215 4.08822 11.5606 4.0145C11.6997 3.94077 11.8461 3.9039 12 3.9039C12.1538 3.9039 12.3003 3.94077 12.4394 4.0145C12.5785 4.08822 12.6943 4.20209 12.7869 4.35612L21.3476 19.1439C21.4402 19.298 21.4826 19.4535 21.4748 19.6105C21.467 19.7676 21.4241 19.9134 21.3461 20.048C21.2711 20.1836 21.1662 20.2928 21.0312 20.3757C20.8963 20.4585 20.744 20.5 20.5745 20.5H3.42543ZM12 17.8077C12.2288 17.8077 12.4207 17.7303 12.5755 17.5755C12.7303 17.4207 12.8077 17.2288 12.8077 17C12.8077 16.7711 12.7303 16.5793 12.5755 16.4245C12.4207 16.2697 12.2288 16.1923 12 16.1923C11.7711 16.1923 11.5793 16.2697 11.4245 16.4245C11.2697 16.5793 11.1923 16.7711 11.1923 17C11.1923 17.2288 11.2697 17.4207 11.4245 17.5755C11.5793 17.7303 11.7711 17.8077 12 17.8077ZM12.0003 15.1923C12.2129 15.1923 12.391 15.1204 12.5346 14.9767C12.6782 14.8329 12.75 14.6548 12.75 14.4423V10.9423C12.75 10.7298 12.6781 10.5517 12.5343 10.4079C12.3904 10.2642 12.2122 10.1923 11.9997 10.1923C11.7871 10.1923 11.609 10.2642 11.4654 10.4079C11.3218 10.5517 11.25 10.7298 11.25 10.9423V14.4423C11.25 14.6548 11.3219 14.8329 11.4657 14.9767C11.6095 15.1204 11.7877 15.1923 12.0003 15.1923Z\" />\n    </svg>";

    /// <summary>
    /// Inline SVG markup used by `ShowError` and by `Show(Error)` for any type other than
    /// `Warning`.
    /// </summary>
    private const string ErrorIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12 16.7307C12.2288 16.7307 12.4207 16.6533 12.5755 16.4985C12.7303 16.3437 12.8077 16.1519 12.8077 15.9231C12.8077 15.6942 12.7303 15.5024 12.5755 15.3476C12.4207 15.1928 12.2288 15.1154 12 15.1154C11.7711 15.1154 11.5793 15.1928 11.4245 15.3476C11.2697 15.5024 11.1923 15.6942 11.1923 15.9231C11.1923 16.1519 11.2697 16.3437 11.4245 16.4985C11.5793 16.6533 11.7711 16.7307 12 16.7307ZM12.0003 13.0769C12.2129 13.0769 12.391 13.005 12.5346 12.8613C12.6782 12.7175 12.75 12.5394 12.75 12.3269V7.82688C12.75 7.61439 12.6781 7.43628 12.5343 7.29253C12.3904 7.14878 12.2122 7.0769 11.9997 7.0769C11.7871 7.0769 11.609 7.14878 11.4654 7.29253C11.3218 7.43628 11.25 7.61439 11.25 7.82688V12.3269C11.25 12.5394 11.3219 12.7175 11.4657 12.8613C11.6095 13.005 11.7877 13.0769 12.0003 13.0769ZM12.0016 21.5C10.6877 21.5 9.45268 21.2506 8.29655 20.752C7.1404 20.2533 6.13472 19.5765 5.2795 18.7217C4.42427 17.8669 3.74721 16.8616 3.24833 15.706C2.74944 14.5504 2.5 13.3156 2.5 12.0017C2.5 10.6877 2.74933 9.45268 3.248 8.29655C3.74667 7.1404 4.42342 6.13472 5.27825 5.2795C6.1331 4.42427 7.13834 3.74721 8.29398 3.24833C9.44959 2.74944 10.6844 2.5 11.9983 2.5C13.3122 2.5 14.5473 2.74933 15.7034 3.248C16.8596 3.74667 17.8652 4.42342 18.7205 5.27825C19.5757 6.1331 20.2527 7.13834 20.7516 8.29398C21.2505 9.44959 21.5 10.6844 21.5 11.9983C21.5 13.3122 21.2506 14.5473 20.752 15.7034C20.2533 16.8596 19.5765 17.8652 18.7217 18.7205C17.8669 19.5757 16.8616 20.2527 15.706 20.7516C14.5504 21.2505 13.3156 21.5 12.0016 21.5Z\" />\n    </svg>";

    /// <summary>
    /// Inline SVG markup used only by `ShowSingleLineSuccess`.
    /// </summary>
    private const string SuccessIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M21.2884 10.0173C21.3641 10.3391 21.4182 10.6647 21.4509 10.9942C21.4836 11.3237 21.5 11.6589 21.5 12C21.5 13.3128 21.2503 14.5471 20.7509 15.7029C20.2516 16.8586 19.5743 17.8641 18.7192 18.7192C17.8641 19.5743 16.8586 20.2516 15.7029 20.7509C14.5471 21.2503 13.3128 21.5 12 21.5C10.6872 21.5 9.45289 21.2503 8.29712 20.7509C7.14136 20.2516 6.13591 19.5743 5.2808 18.7192C4.42566 17.8641 3.74842 16.8586 3.24907 15.7029C2.74971 14.5471 2.50002 13.3128 2.50002 12C2.50002 10.6872 2.74971 9.45287 3.24907 8.2971C3.74842 7.14133 4.42566 6.13589 5.2808 5.28077C6.13591 4.42564 7.14136 3.7484 8.29712 3.24905C9.45289 2.74968 10.6872 2.5 12 2.5C12.8885 2.5 13.7381 2.61699 14.549 2.85097C15.3599 3.08496 16.1154 3.41093 16.8154 3.82888C17.0013 3.93656 17.1154 4.09264 17.1577 4.29712C17.2 4.50161 17.1487 4.69167 17.0038 4.8673C16.8757 5.03268 16.7087 5.13589 16.5029 5.17693C16.2971 5.21794 16.1064 5.18461 15.9308 5.07693C15.359 4.72948 14.7401 4.46312 14.074 4.27787C13.408 4.09261 12.7167 3.99997 12 3.99997C9.78333 3.99997 7.89583 4.77914 6.3375 6.33748C4.77916 7.89581 4 9.78331 4 12C4 14.2166 4.77916 16.1041 6.3375 17.6625C7.89583 19.2208 9.78333 20 12 20C14.2167 20 16.1042 19.2208 17.6625 17.6625C19.2208 16.1041 20 14.2166 20 12C20 11.7128 19.9837 11.4314 19.951 11.1557C19.9183 10.8801 19.8692 10.6051 19.8039 10.3307C19.7769 10.1679 19.8 10.0121 19.8731 9.86343C19.9461 9.71471 20.0506 9.59804 20.1865 9.51343C20.4057 9.35958 20.6291 9.33778 20.8567 9.44805C21.0843 9.5583 21.2282 9.74803 21.2884 10.0173ZM9.94807 15.6211L7.17885 12.8519C7.0404 12.7134 6.97534 12.542 6.98367 12.3375C6.99201 12.133 7.0654 11.9615 7.20385 11.8231C7.34871 11.6782 7.52436 11.6058 7.73077 11.6058C7.93717 11.6058 8.11281 11.6782 8.25767 11.8231L10.5808 14.1462L19.9442 4.7673C20.0827 4.62885 20.2542 4.56379 20.4587 4.57212C20.6631 4.58046 20.8346 4.65385 20.973 4.7923C21.1179 4.93717 21.1903 5.11281 21.1903 5.31922C21.1903 5.52562 21.1179 5.70126 20.973 5.84613L11.2134 15.6211C11.0429 15.7916 10.832 15.8769 10.5808 15.8769C10.3295 15.8769 10.1186 15.7916 9.94807 15.6211Z\" />\n    </svg>";

    private ISnackbar snackbarService;

    public ToastUtil(ISnackbar snackbarService)
    {
        this.snackbarService = snackbarService;
    }

    public void Show(ToastModel data)
    {
        // A null, empty or whitespace `Position` falls back to top-right; any other string is used
        // as the CSS position class as given.
        snackbarService.Configuration.PositionClass =
            string.IsNullOrWhiteSpace(data.Position) ? Defaults.Classes.Position.TopRight : data.Position;
        // Show and hide transitions are fixed at 500 ms each, whatever the model says.
        snackbarService.Configuration.ShowTransitionDuration = 500;
        // Zero or negative durations become `int.MaxValue` milliseconds, which keeps the toast up
        // until it is dismissed. For example, `VisibleDuration` 0 gives `int.MaxValue`, while 3000
        // gives three seconds.
        snackbarService.Configuration.VisibleStateDuration = data.VisibleDuration > 0 ? data.VisibleDuration : int.MaxValue;
        snackbarService.Configuration.HideTransitionDuration = 500;

        // A new GUID on every call means `Add` never sees two toasts with the same key. The same
        // value is also passed to the component as its `Key` parameter.
        var key = Guid.NewGuid().ToString();
        // These keys must match the `Toast` component's parameter names. Model members the caller
        // left unset are passed with their default values.
        var parameters = new Dictionary<string, object>
        {
            { "Severity", data.Severity },
            { "Icon", data.Icon },
            { "Title", data.Title },
            { "Description", data.Description },
            { "Class", data.Class },
            { "HasClose", data.HasClose },
            { "CloseLabel", data.CloseLabel },
            { "ActionLabel", data.ActionLabel },
            { "Action", data.Action },
            { "Key", key },
        };

        // The snackbar is always added with `Severity.Normal`; the model's severity travels only
        // as a component parameter. The snackbar's own close icon and severity icon are turned
        // off, leaving those to the parameters given to `Toast`.
        snackbarService.Add<Toast>(parameters, Severity.Normal, (options =>
        {
            options.ShowCloseIcon = false;
            options.HideIcon = true;
            options.SnackbarTypeClass = "toast__holder";
        }), key);
    }

    /// <summary>
    /// Only the title is set; severity, icon and duration keep their `ToastModel` defaults.
    /// </summary>
    public void Show(string title)
    {
        var data = new ToastModel
        {
            Title = title
        };

        Show(data);
    }

    public void Show(string icon, string title)
    {
        var data = new ToastModel
        {
            Icon = icon,
            Title = title
        };

        Show(data);
    }

    public void Show(string icon, string title, AlertType severity)
    {
        var data = new ToastModel
        {
            Icon = icon,
            Title = title,
            Severity = severity,
        };

        Show(data);
    }

    public void Show(string title, AlertType severity)
    {
        var data = new ToastModel
        {
            Title = title,
            Severity = severity,
        };

        Show(data);
    }

    /// <summary>
    /// Severity comes from `error.FormattedType`: `Warning` gets the warning icon and any other
    /// type gets the error icon. The description reads as the localized `ErrorCode` label, a colon,
    /// then `FormattedCode`.
    /// </summary>
    public void Show(Error error)
    {
        var data = new ToastModel()
        {
            Severity = error.FormattedType,
            Icon = error.FormattedType == AlertType.Warning
                ? WarningIcon
                : ErrorIcon,
            Title = error.Message,
            Description = $"{CallbackResource.ErrorCode}: {error.FormattedCode}",
        };

        Show(data);
    }

    /// <summary>
    /// Severity and icon are fixed to error. Empty labels and a null action are passed through
    /// unchanged to the component.
    /// </summary>
    public void ShowError(string title, string description, string closeLabel = "", string actionLabel = "",
        Action action = null)
    {
        var data = new ToastModel()
        {
            Severity = AlertType.Error,
            Icon = ErrorIcon,
            Title = title,
            Description = description,
            CloseLabel = closeLabel,
            ActionLabel = actionLabel,
            Action = action,
        };

        Show(data);
    }

    /// <summary>
    /// With the default `visibleDuration` of 0, `Show` turns the duration into `int.MaxValue`, so
    /// the toast stays until dismissed unless a positive value is given.
    /// </summary>
    public void ShowSingleLineSuccess(string message, int visibleDuration = 0)
    {
        var data = new ToastModel
        {
            Severity = AlertType.Success,
            Title = message,
            VisibleDuration = visibleDuration,
            Icon = SuccessIcon,
        };
        Show(data);
    }
}

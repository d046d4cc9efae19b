/*
 * Declares the parameters a parent component sets on this wrapper: content to show, a required
 * loaded flag, a class string, and error state.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.SharedUI.Components;

public partial class LoadingWrapper : ComponentBase
{
    [Parameter] public RenderFragment? ContentWrapper { get; set; }
    [Parameter] [EditorRequired] public bool IsLoaded { get; set; }
    [Parameter] public string Class { get; set; } = string.Empty;

    [Parameter] public bool HasError { get; set; }

    /// <summary>
    /// Starts as a new Error, so it is not null when a parent leaves it unset.
    /// </summary>
    [Parameter] public Error Error { get; set; } = new Error();
}

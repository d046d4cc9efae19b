using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.ApiResponseModels;

/// <summary>
/// Outcome of a service call: Success, or an Error saying why not. Error starts as an empty instance (code 0), as the fakes' nested initializers need.
/// </summary>
public class ApiResponseBase
{
    public bool Success { get; set; }
    public Error Error { get; set; } = new();
}

/// <summary>
/// Data starts as a new instance where T has a parameterless constructor, so callers may fill it in place.
/// </summary>
public class ApiResponseBase<T> : ApiResponseBase
{
    public T Data { get; set; } = typeof(T).IsValueType || typeof(T).GetConstructor(Type.EmptyTypes) is null
        ? default!
        : Activator.CreateInstance<T>();
}

public class Error
{
    public Error()
    {
    }

    public Error(AlertType formattedType, string message, string description = "", bool showCode = true)
    {
        FormattedType = formattedType;
        Message = message;
        Description = description;
        ShowCode = showCode;
    }

    public FrontendErrorType Type { get; set; }
    public int Code { get; set; }
    public string Message { get; set; }
    public string Description { get; set; }
    public IDictionary<string, string>? Values { get; set; }
    public AlertType FormattedType { get; set; }
    public bool ShowCode { get; set; } = true;

    /// <summary>
    /// The code as the error message list keys it: 12345678 gives "12_345_678", 900 gives "00_000_900";
    /// an error without a code gives "0".
    /// </summary>
    public string FormattedCode => Code == 0 || !ShowCode ? "0" : Code.ToString("00_000_000");
}

public class PaginatedResponse<T>
{
    public List<T> Items { get; set; } = new();
    public int TotalCount { get; set; }
}

public class MetaResponse<T>
{
    public Meta Meta { get; set; } = new();
    public List<T> Items { get; set; } = new();
}

public class Meta
{
    public int Total { get; set; }
    public int From { get; set; }
    public int To { get; set; }
}

// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: the answer wrapper, its error and the client exception.
namespace BrideMex.ClientSdk.Customer.V1;

/// <summary>Every endpoint answers with this wrapper: Success with Data, or an Error whose code is the endpoint's enum.</summary>
public class Response<TData, TCode> where TCode : Enum
{
    public bool Success { get; set; }
    public TData? Data { get; set; }
    public Error<TCode>? Error { get; set; }
}

public class Error<TCode> where TCode : Enum
{
    public ErrorType Type { get; set; }
    public TCode Code { get; set; }
    /// <summary>Values for the __key__ placeholders of the error's message.</summary>
    public Dictionary<string, string>? Values { get; set; }
}

public enum ErrorType
{
    OtherError,
    PermissionError
}

/// <summary>Thrown for an unexpected HTTP status, an empty body or a body that can't be read.</summary>
public class ApiException(string message, int statusCode, Exception? innerException = null) : Exception(message, innerException)
{
    public int StatusCode { get; } = statusCode;
}

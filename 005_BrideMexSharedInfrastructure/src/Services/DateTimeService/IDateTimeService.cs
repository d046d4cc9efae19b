/*
 * Provides the current local and UTC time through an injectable service.
 */
namespace BrideMex.Shared.Infrastructure.Services.DateTimeService;

public interface IDateTimeService
{
    DateTime Now { get; }

    DateTime UtcNow { get; }
}

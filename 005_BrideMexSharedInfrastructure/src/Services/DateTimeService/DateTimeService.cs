/*
 * Exposes the local clock and the UTC clock through an injectable service.
 */
namespace BrideMex.Shared.Infrastructure.Services.DateTimeService;

public class DateTimeService : IDateTimeService
{
    public DateTime Now => DateTime.Now;
    public DateTime UtcNow => DateTime.UtcNow;
}

/*
 * Empty action whose reducer resets the business info state to its defaults.
 */
namespace BrideMex.Web.Infrastructure.Stores.Business;

public record CleanupBusinessInfoAction
{
    
}

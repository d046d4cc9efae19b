/*
 * Action carrying only a new step number, so the business id is kept.
 */
namespace BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;

public record UpdateStepAction(int Step)
{
    
}

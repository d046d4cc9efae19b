/*
 * Empty action whose reducer resets the onboarding step state to its defaults.
 */
namespace BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;

public record CleanupStepAction()
{
    
}

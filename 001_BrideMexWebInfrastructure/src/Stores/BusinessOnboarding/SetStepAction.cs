/*
 * Action carrying a step number and business id that together replace StepState.
 */
using System;

namespace BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;

public record SetStepAction(int Step, Guid BusinessId)
{
    
}

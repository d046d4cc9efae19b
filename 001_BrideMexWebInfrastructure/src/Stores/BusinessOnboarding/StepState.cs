/*
 * Feature state for onboarding progress, starting at step 1 with a Guid.Empty business id.
 */
using System;
using Fluxor;

namespace BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;

[FeatureState]
public record StepState(int Step, Guid BusinessId)
{
    public StepState() : this(1, Guid.Empty)
    {
    }
}

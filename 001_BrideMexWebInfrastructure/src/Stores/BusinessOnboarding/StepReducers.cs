/*
 * Reducers for the onboarding step state. Set replaces both the step and the business id, update
 * changes only the step, and cleanup restores step 1 with an empty id.
 */
using Fluxor;

namespace BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;

public static class StepReducers
{
    [ReducerMethod]
    public static StepState ReduceSetAction(StepState state, SetStepAction action) => 
        new StepState(action.Step, action.BusinessId);
    
    [ReducerMethod]
    public static StepState ReduceUpdateAction(StepState state, UpdateStepAction action) => 
        state with { Step = action.Step };
    
    [ReducerMethod]
    public static StepState ReduceCleanupAction(StepState state, CleanupStepAction action) => 
        new StepState();
}

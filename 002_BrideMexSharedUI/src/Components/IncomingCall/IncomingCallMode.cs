/*
 * Three incoming-call modes, declared internal so they are visible only inside this assembly.
 */
namespace BrideMex.SharedUI.Components.IncomingCall;
internal enum IncomingCallMode
{
    Normal,
    CallToCall,
    CallToHoldCall
}

/*
 * Four avatar sizes, numbered 0 to 3 from VerySmall to Large by declaration order.
 */
namespace BrideMex.SharedUI.Enums;
public enum AvatarSize
{
    VerySmall,
    Small,
    Medium,
    Large
}

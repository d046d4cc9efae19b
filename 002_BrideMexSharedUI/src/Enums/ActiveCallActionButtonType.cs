/*
 * Button styles numbered from 1, so default(ActiveCallActionButtonType) is 0 and matches no named
 * member.
 */
namespace BrideMex.SharedUI.Enums;
public enum ActiveCallActionButtonType
{
    Default = 1,
    Red = 2,
    Active = 3
}

/*
 * Login values for a second fake user. It shares its Guid and email with UserJonDoeFake, so only
 * the GPN and password tell the two apart.
 */
namespace BrideMex.Shared.FakeInfrastructure.FakeData.Login;

public static class UserJanDoeFake
{
    public static readonly Guid UserJahnDoeGuid = Guid.Parse("11A82BCC-9338-44B2-A9E9-8DC53817F1BB");
    public static readonly string UserJahnDoeGpn = "9002";
    public static readonly string UserJahnDoeEmail = "john@doe.example";
    public static readonly string UserJahnDoePassword = "Jahn#1234";
}

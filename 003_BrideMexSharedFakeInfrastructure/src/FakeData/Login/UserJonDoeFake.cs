/*
 * Login values for the fake user John; VerifyPhoneOtpFakeData signs in with this GPN, 9001,
 * whenever a phone OTP succeeds.
 */
namespace BrideMex.Shared.FakeInfrastructure.FakeData.Login;

public static class UserJonDoeFake
{
    public static readonly Guid UserJohnDoeGuid = Guid.Parse("11A82BCC-9338-44B2-A9E9-8DC53817F1BB");
    public static readonly string UserJohnDoeGpn = "9001";
    public static readonly string UserJohnDoeEmail = "john@doe.example";
    public static readonly string UserJohnDoePassword = "John#1234";
    public static readonly string PhoneNumber = "+12295624";
}

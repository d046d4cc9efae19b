/*
 * Returns a new sample SIP client on each call, describing one online phone with fixed latency,
 * quality, address, device and provider values.
 */
using BrideMex.Account.Domain.Models.Dashboard;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;

public static class SipClientFakeData
{
    public static SipClientModel SampleSipClient1()
    {
        return new SipClientModel
        {
            SipClientLatencyMs = 5,
            Quality = "Excellent",
            SipClientIpAddress = "203.0.113.188",
            PhoneModel = "iPhone 14 Pro",
            PhoneType = "IPhone",
            InternetServiceProvider = "Maxis",
            CountryCode = "MY",
            IsOnline = true
        };
    }
}

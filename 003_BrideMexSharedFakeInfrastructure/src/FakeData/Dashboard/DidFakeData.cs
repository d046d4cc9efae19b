/*
 * Returns a fresh list of two sample direct numbers on each call, one Active and one Processing,
 * so a caller sees both statuses. A caller may change the returned list without affecting later
 * calls.
 */
using System;
using System.Collections.Generic;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard
{
   public class DidFakeData
   {
       public static List<DidModel> SampleDidList1()
       {
           return new List<DidModel>
           {
               new DidModel
               {
                   Number = "+60320000599",
                   Type = "Cloud SIM - Directed Port",
                   CountryFlag = "MY",
                   Status = DirectNumberStatusType.Active
               },
               new DidModel
               {
                   Number = "+30320000278",
                   Type = "Cloud SIM - Shared Port",
                   CountryFlag = "NL",
                   Status = DirectNumberStatusType.Processing
               }
           };
       }
   }
}

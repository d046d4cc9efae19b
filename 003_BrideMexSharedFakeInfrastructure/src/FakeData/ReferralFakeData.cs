/*
 * Serves fixed referral responses, each wrapped in an ApiResponseBase with Success set. Two static
 * lists hold shared state. The commission schemes are reused by reference as the schemes attached
 * to invitation codes. The invitation codes list is changed in place by the submit, edit and
 * delete methods and handed out directly by GetInvitationCodes, so later reads see earlier changes
 * for the life of the process. The overview's receivable earning is read from the reward info
 * balance. Rewards and withdrawal history are cut down by optional inclusive date bounds, and
 * withdrawals also by status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;

namespace BrideMex.Shared.FakeInfrastructure.FakeData
{
    public static class ReferralFakeData
    {
        /// <summary>
        /// ReceivableEarning is taken from GetRewardInfoResponse's Balance, so it reads 500 USD
        /// while every other figure here is zero; changing that balance moves both responses
        /// together.
        /// </summary>
        public static ApiResponseBase<OverviewInfoResponse> GetOverviewInfoResponse()
        {
            return new()
            {
                Success = true,
                Data = new OverviewInfoResponse()
                {
                    TotalEarning = new() { Value = 0, Currency = "USD" },
                    YesterdayEarning = new() { Value = 0, Currency = "USD" },
                    FriendsSignUp = 0,
                    FriendsPaid = 0,
                    ReceivableEarning = GetRewardInfoResponse().Data.Balance,
                }
            };
        }
        /// <summary>
        /// Each scheme's inviter and invitee shares add up to 100 (100/0, 50/50, 0/100). The seed
        /// invitation code refers to index 0, so reordering this list changes which scheme that
        /// code carries.
        /// </summary>
        static readonly List<CommissionScheme> _schemes = new()
        {
            new CommissionScheme()
            {
                Id = new Guid("1b9d6bcd-bbfd-4b2d-9b5d-ab8dfbbd4bed"),
                TypeCode = "100-mine",
                Description = "100% for you, 0% for invitee",
                InviterShare = 100M,
                InviteeShare = 0M
            },
            new CommissionScheme()
            {
                Id = new Guid("1b9d6bcd-bbfd-4b2d-9b5d-ab8dfbbd4bee"),
                TypeCode = "50-50-shared",
                Description = "50% for you, 50% for invitee",
                InviterShare = 50M,
                InviteeShare = 50M
            },
            new CommissionScheme()
            {
                Id = new Guid("1b9d6bcd-bbfd-4b2d-9b5d-ab8dfbbd4bef"),
                TypeCode = "100-theirs",
                Description = "0% for you, 100% for invitee",
                InviterShare = 0M,
                InviteeShare = 100M,
            }
        };
        /// <summary>
        /// Every code gets its own Id, since EditExistedCodeResponse finds codes by Id.
        /// </summary>
        static readonly List<InvitationCode> _invitationCodes = new List<InvitationCode>()
        {
            new()
            {
                // NewGuid runs once, when the type is initialised, so this Id differs on every
                // process start; callers must read it from GetInvitationCodes rather than
                // hard-code it.
                Id = Guid.NewGuid(),
                Title = "Christmas",
                Code = "christmas",
                Url = "referral.example/invite/christmas",
                CommissionType = _schemes[0],
                Invitees = 0,
                CommissionReceived = 0M
            }
        };
        /// <summary>
        /// Data is the static list itself, not a copy. Codes added, edited or removed show on the
        /// next call, and a caller that changes the returned list changes the shared state.
        /// </summary>
        public static ApiResponseBase<List<InvitationCode>> GetInvitationCodes()
        {
            return new ApiResponseBase<List<InvitationCode>>()
            {
                Success = true,
                Data = _invitationCodes
            };
        }
        public static ApiResponseBase<QueryAvailabilityResponse> GetAvailabilityRequestResponse(string code)
        {
            // Only the exact string "christmas" is reported as taken, because == compares
            // ordinally and so "Christmas" counts as available; _invitationCodes is not consulted,
            // so codes added later still report as available.
            if (code == "christmas")
            {
                return new ApiResponseBase<QueryAvailabilityResponse>()
                {
                    Success = true,
                    Data = new QueryAvailabilityResponse()
                    {
                        IsAvailable = false
                    }
                };
            }
            return new ApiResponseBase<QueryAvailabilityResponse>()
            {
                Success = true,
                Data = new QueryAvailabilityResponse()
                {
                    IsAvailable = true
                }
            };
        }

        public static ApiResponseBase<PaginatedResponse<CommissionScheme>> GetCommissionSchemeResponse()
        {
            // No paging is applied: Items is the shared _schemes list and TotalCount is its full
            // count of 3.
            return new ApiResponseBase<PaginatedResponse<CommissionScheme>>()
            {
                Success = true,
                Data = new PaginatedResponse<CommissionScheme>()
                {
                    Items = _schemes,
                    TotalCount = _schemes.Count,
                }
            };
        }

        public static ApiResponseBase<NewReferralCodeResponse> SubmitNewCodeResponse(string title, string code, CommissionScheme commission)
        {
            // Appends without checking for an existing code, so duplicates can coexist. Invitees
            // and CommissionReceived keep their defaults, and the Url is the fixed prefix plus
            // code, so a null code yields just the prefix.
            _invitationCodes.Add(new InvitationCode()
            {
                Id = Guid.NewGuid(),
                Code = code,
                CommissionType = commission,
                Title = title,
                Url = "referral.example/invite/" + code
            });
            return new ApiResponseBase<NewReferralCodeResponse>()
            {
                Success = true,
            };
        }

        public static ApiResponseBase<DeleteInvitationCodeResponse> DeleteInvitationCodeResponse(InvitationCode item)
        {
            // List.Remove drops the first element that the type's Equals matches and returns false
            // when there is none. That result is ignored, so the response reports success either
            // way.
            _invitationCodes.Remove(item);
            return new ApiResponseBase<DeleteInvitationCodeResponse>()
            {
                Success = true
            };
        }

        public static ApiResponseBase<NewReferralCodeResponse> EditExistedCodeResponse(Guid id, string title, string code, CommissionScheme commission)
        {
            // Find returns the first code with this Id or null. An unknown Id gives Success =
            // false with no Data, and nothing is changed.
            var item = _invitationCodes.Find(c => c.Id == id);
            if (item is null)
                return new ApiResponseBase<NewReferralCodeResponse>()
                {
                    Success = false,
                };
            // The instance is changed in place, so the list and any list reference handed out
            // earlier see the new values at once. Url is rebuilt from the new code to keep the two
            // matching.
            item.Title = title;
            item.Code = code;
            item.CommissionType = commission;
            item.Url = "referral.example/invite/" + code;
            return new ApiResponseBase<NewReferralCodeResponse>()
            {
                Success = true,
            };
        }

        /// <summary>
        /// Invoices 10002 and 10003 share the same InvoiceDate, so a range covering only that day
        /// returns both.
        /// </summary>
        static readonly List<Reward> _rewards = new()
        {
            new()
            {
                InvoiceNumber = "10001",
                InvoiceDate = new DateTimeOffset(2022, 1, 1, 0, 0, 0, TimeSpan.Zero),
                InvoiceTotal = new (){Value = 120,Currency = "USD"},
                Commission = 20,
                YourCommission = 100,
                YourTotalCommission = new (){ Value = 20,Currency = "USD"}
            },
            new()
            {
                InvoiceNumber = "10002",
                InvoiceDate = new DateTimeOffset(2022, 1, 2, 0, 0, 0, TimeSpan.Zero),
                InvoiceTotal = new (){Value = 60,Currency = "USD"},
                Commission = 10,
                YourCommission = 100,
                YourTotalCommission = new (){ Value = 60,Currency = "USD"}
            },
            new()
            {
                InvoiceNumber = "10003",
                InvoiceDate = new DateTimeOffset(2022, 1, 2, 0, 0, 0, TimeSpan.Zero),
                InvoiceTotal = new (){Value = 100,Currency = "USD"},
                Commission = 10,
                YourCommission = 50,
                YourTotalCommission = new (){ Value = 35,Currency = "USD"}
            },
            new()
            {
                InvoiceNumber = "10004",
                InvoiceDate = new DateTimeOffset(2022, 1, 4, 0, 0, 0, TimeSpan.Zero),
                InvoiceTotal = new (){Value = 200,Currency = "USD"},
                Commission = 10,
                YourCommission = 50,
                YourTotalCommission = new (){ Value = 45,Currency = "USD"}
            },
            new()
            {
                InvoiceNumber = "10005",
                InvoiceDate = new DateTimeOffset(2022, 1, 5, 0, 0, 0, TimeSpan.Zero),
                InvoiceTotal = new (){Value = 60, Currency = "USD"},
                Commission = 10,
                YourCommission = 100,
                YourTotalCommission = new (){ Value = 51, Currency = "USD"}
            },
        };
        public static ApiResponseBase<RewardsInfoResponse> GetRewardInfoResponse()
        {
            // New objects are built on every call, so callers may change them without touching
            // later responses; Balance also feeds GetOverviewInfoResponse.
            return new ApiResponseBase<RewardsInfoResponse>()
            {
                Success = true,
                Data = new RewardsInfoResponse()
                {
                    Balance = new()
                    {
                        Value = 500,
                        Currency = "USD"
                    },
                    Overall = new()
                    {
                        Value = 0,
                        Currency = "USD"
                    },
                    TradingFee = 1,
                    MinimumWithdrawAmount = 100
                }
            };
        }
        public static ApiResponseBase<List<Reward>> GetRewardsResponse(RewardFilter filter)
        {
            // With neither bound set, the static _rewards list itself is returned. FindAll always
            // builds a new list, so a filtered result is detached from it.
            List<Reward> result = _rewards;
            if (filter.FromDate.HasValue)
            {
                // The bounds are inclusive on both ends and compared as full timestamps. A
                // FromDate equal to the second day's midnight keeps invoices 10002 through 10005.
                result = result.FindAll((r) => r.InvoiceDate >= filter.FromDate);
            }
            if (filter.ToDate.HasValue)
            {
                result = result.FindAll((r) => r.InvoiceDate <= filter.ToDate);
            }

            return new ApiResponseBase<List<Reward>>()
            {
                Success = true,
                Data = result
            };
        }

        public static ApiResponseBase<PaginatedResponse<WithdrawHistory>> GetWithdrawHistoryResponse(WithdrawHistoryRequestFilter filter)
        {
            // Rebuilt on every call, so reassigning _items while filtering never affects later
            // calls. Entries are not in date order, and FindAll keeps the order as listed.
            List<WithdrawHistory> _items = new()
            {
                new ()
                {
                    Date = new DateTime(2022, 3, 1),
                    WalletAddress = "49dAwXi5ow6tf9UsJr858bR3pZBLfwU1Gv6dSQwdSZGU",
                    TxHash = "a1062db53e416d8fa109f23b7094a21e5b2645e16c5cf532fc90e4d8fbf5d48d",
                    Amount = 100M,
                    Currency = "USD",
                    NetworkFee = 1,
                    Status = WithdrawStatusType.Completed
                },
                new ()
                {
                    Date = new DateTime(2022, 11, 1),
                    WalletAddress = "49dAwXi5ow6tf9UsJr858bR3pZBLfwU1Gv6dSQwdSDFV",
                    TxHash = "a1062db53e416d8fa109f23b7094a21e5b2645e16c5cf532fc90e4d8fbf5DSWs",
                    Amount = 50M,
                    Currency = "USD",
                    NetworkFee = 1,
                    Status = WithdrawStatusType.Reject
                },
                new ()
                {
                    Date = new DateTime(2022, 1, 1),
                    WalletAddress = "49dAwXi5ow6tf9UsJr858bR3pZBLfwU1Gv6dSQwdWWW",
                    TxHash = "a1062db53e416d8fa109f23b7094a21e5b2645e16c5cf532fc90e4d8fbf4442S",
                    Amount = 80M,
                    Currency = "USD",
                    NetworkFee = 1,
                    Status = WithdrawStatusType.Confirming
                },
            };
            if (filter.FromDate.HasValue)
            {
                _items = _items.FindAll((r) => r.Date >= filter.FromDate);
            }
            if (filter.ToDate.HasValue)
            {
                _items = _items.FindAll((r) => r.Date <= filter.ToDate);
            }
            // An empty Status set means no status filter. Otherwise only entries whose Status is
            // in the set are kept; for example, Completed alone leaves one item with TotalCount 1.
            if (filter.Status.Count > 0)
            {
                _items = _items.FindAll((r) => filter.Status.Contains(r.Status));
            }
            return new ApiResponseBase<PaginatedResponse<WithdrawHistory>>()
            {
                Success = true,
                Data = new()
                {
                    Items = _items,
                    TotalCount = _items.Count
                }
            };
        }

        public static ApiResponseBase<CommissionSettingResponse> GetCommissionSettingResponse()
        {
            // Every amount is in USD, and the user-currency figures equal the base ones: 100
            // minimum and 1 network fee.
            var result = new CommissionSettingResponse()
            {
                ShortUrl = "referral.example",
                MinimumAmount = new()
                {
                    Value = 100M,
                    Currency = "USD"
                },
                NetworkFee = new()
                {
                    Value = 1,
                    Currency = "USD"
                },
                MinimumAmountInUserCurrency = new()
                {
                    Value = 100M,
                    Currency = "USD"
                },
                NetworkFeeInUserCurrency = new()
                {
                    Value = 1,
                    Currency = "USD"
                }
            };
            return new ApiResponseBase<CommissionSettingResponse>()
            {
                Success = true,
                Data = result
            };
        }
    }
}

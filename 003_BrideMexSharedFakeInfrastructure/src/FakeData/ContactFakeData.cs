/*
 * Builds a fixed list of sample user contacts. Its one method creates six contacts on each call.
 * They are spread over the New, Accepted, Blocked, Pending and Rejected statuses and the Farmer
 * and FeedSeller member types, and each has one or two typed phone numbers.
 */
using BrideMex.Account.Application.Dto.Contacts;
using Domain = BrideMex.Account.Domain;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class ContactFakeData
{
    /// <summary>
    /// Builds the list and its items anew on every call, so callers may sort, filter or change the
    /// result without affecting later calls. Nothing is cached or shared.
    /// </summary>
    public static List<GetUserContactsResultDto> GetContactsList()
    {
        // Status New occurs twice and every other status once. Only the first entry carries more
        // than one number.
        return new List<GetUserContactsResultDto>
        {
            new()
            {
                // NameAbbreviation is written by hand as the display name's initials rather than
                // derived in code, so it must be edited together with DisplayName. Number formats
                // differ: the first number is eight digits with no separators, while the rest use
                // dashes. Type is a free string such as Mobile or Work, not an enum.
                DisplayName            = "Alice Johnson",
                NameAbbreviation       = "AJ",
                Avatar     = "https://img.fixthephoto.com/images/home-comments/photo-editing-services-customer-feedback.jpg",
                Status     = Domain.Enums.ContactStatus.New,
                MemberType = Domain.Enums.MemberType.Farmer,
                Numbers    = 
                [
                    new GetUserContactsResultItem { Number = "69480838", Type = "Mobile" },
                    new GetUserContactsResultItem { Number = "123-456-7891", Type = "Work" }
                ]
            },
            new()
            {
                DisplayName            = "Andrew Miller",
                NameAbbreviation       = "AM",
                Avatar     = "https://img.fixthephoto.com/images/home-before-after-thumb/retouching-services-for-professional-photographers-before-after-thumb.jpg",
                Status     = Domain.Enums.ContactStatus.Accepted,
                MemberType = Domain.Enums.MemberType.Farmer,
                Numbers    = 
                [
                    new GetUserContactsResultItem { Number = "123-456-7892", Type = "Mobile" }
                ]
            },
            new()
            {
                DisplayName            = "Bob Smith",
                NameAbbreviation       = "BS",
                Avatar     = "https://img.fixthephoto.com/blog/images/gallery/news_image_11368.png",
                Status     = Domain.Enums.ContactStatus.Blocked,
                MemberType = Domain.Enums.MemberType.FeedSeller,
                Numbers    = 
                [
                    new GetUserContactsResultItem { Number = "607-654-3210", Type = "Mobile" }
                ]
            },
            new()
            {
                DisplayName            = "Barbara Johnson",
                NameAbbreviation       = "BJ",
                Avatar     = "https://img.fixthephoto.com/blog/images/gallery/news_image_11368.png",
                Status     = Domain.Enums.ContactStatus.Pending,
                MemberType = Domain.Enums.MemberType.FeedSeller,
                Numbers    = 
                [
                    new GetUserContactsResultItem { Number = "607-654-3211", Type = "Work" }
                ]
            },
            new()
            {
                DisplayName            = "Carol White",
                NameAbbreviation       = "CW",
                Avatar     = "https://img.fixthephoto.com/blog/images/gallery/news_image_11368.png",
                Status     = Domain.Enums.ContactStatus.Rejected,
                MemberType = Domain.Enums.MemberType.Farmer,
                Numbers    = 
                [
                    new GetUserContactsResultItem { Number = "555-123-4567", Type = "Mobile" }
                ]
            },
            new()
            {
                DisplayName            = "Chris Green",
                NameAbbreviation       = "CG",
                Avatar     = "https://img.fixthephoto.com/blog/images/gallery/news_image_11368.png",
                Status     = Domain.Enums.ContactStatus.New,
                MemberType = Domain.Enums.MemberType.Farmer,
                Numbers    = 
                [
                    new GetUserContactsResultItem { Number = "555-123-4568", Type = "Work" }
                ]
            },
        };
    }

}

using Microsoft.AspNetCore.Components;
using BrideMex.Account.Domain.Enums;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms;

public partial class SendSmsStatus : ComponentBase
{
	/// <summary>
	/// Null or any value without its own branch renders the Unknown label.
	/// </summary>
	[Parameter]
	public SendMessageStatus? Status { get; set; }

	[Parameter]
	public EventCallback OnFailedClicked { get; set; }
}

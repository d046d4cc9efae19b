using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms;

public partial class SendSms : ComponentBase
{
	[Parameter] 
	public Func<string, Task> SendMessage { get; set; }

	[Parameter]
	public bool IsActive { get; set; }

	private string _message = string.Empty;
	private bool _isSending;

	/// <summary>
	/// Sending stays blocked while a send is in flight or the component is inactive; a
	/// whitespace-only message still counts as sendable.
	/// </summary>
	private bool IsSendBtnDisable => 
		string.IsNullOrEmpty(_message) ||
		_isSending ||
		!IsActive;
	private MudTextField<string> MessageInput { get; set; }

	/// <summary>
	/// Text appears only once the message needs more than one page, as "characters left / pages",
	/// for example "37 / 2".
	/// </summary>
	private string CharacterCount
	{
		get
		{
			if (MessageInput is not null && SmsCharCountUtil.PageCount(MessageInput.Value) > 1)
			{
				return $"{SmsCharCountUtil.CharLeftToFillPage(MessageInput.Value)} / {SmsCharCountUtil.PageCount(MessageInput.Value)}";
			}
			return string.Empty;
		}
	}

	private async Task Send()
	{
		if (IsSendBtnDisable)
		{
			return;
		}
		// Setting this first disables the input and button during the await, so a second Enter
		// cannot send the same text again.
		_isSending = true;
		await SendMessage.Invoke(_message);
		_message = string.Empty;
		_isSending = false;
	}

	private async Task HandleKeyPress(KeyboardEventArgs e)
	{
		if (e is not null && e.Key == "Enter" && !e.ShiftKey)
		{
			await Send();
		}
	}
}

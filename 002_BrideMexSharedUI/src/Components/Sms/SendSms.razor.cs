/*
 * Composes an SMS and hands its text to a caller-supplied async callback. A sending flag blocks a
 * second send while one is in flight, and the box is cleared after the callback finishes. Enter
 * without Shift sends. A remaining-characters and page-count label appears once the text spans
 * more than one page.
 */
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
	private const string SendIcon = """
		<svg style="width:24px;height:24px" viewBox="0 0 24 24">
		    <path d="M18.723 12.8385L4.76537 18.723C4.46411 18.8435 4.1779 18.8176 3.90675 18.6452C3.63558 18.4727 3.5 18.2224 3.5 17.8942V6.10583C3.5 5.77761 3.63558 5.52728 3.90675 5.35485C4.1779 5.18242 4.46411 5.15646 4.76537 5.27698L18.723 11.1616C19.0948 11.3257 19.2806 11.6051 19.2806 12C19.2806 12.3949 19.0948 12.6744 18.723 12.8385ZM4.99997 17L16.85 12L4.99997 7V10.6923L10.423 12L4.99997 13.3077V17Z" fill="#1D2939"/>
		    </svg>
		""";

	/// <summary>
	/// Invoked with no null check, so it must be set before any send.
	/// </summary>
	[Parameter] 
	public Func<string, Task> SendMessage { get; set; }

	[Parameter]
	public bool IsActive { get; set; }

	private string _message = string.Empty;
	private bool _isSending;

	/// <summary>
	/// Blocks sending on empty text, during a send, or when inactive. Whitespace-only text such as
	/// " " still counts as non-empty.
	/// </summary>
	private bool IsSendBtnDisable => 
		string.IsNullOrEmpty(_message) ||
		_isSending ||
		!IsActive;
	private MudTextField<string> MessageInput { get; set; }

	private string CharacterCount
	{
		get
		{
			// Shows nothing until the field reference is captured and the text needs more than one
			// page. After that the label reads "remaining / pages".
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
		// Set before the await so that a repeated Enter during the send finds the button disabled
		// and returns at once.
		_isSending = true;
		await SendMessage.Invoke(_message);
		// Clearing waits until the callback has completed.
		_message = string.Empty;
		_isSending = false;
	}

	private async Task HandleKeyPress(KeyboardEventArgs e)
	{
		// Shift+Enter does not send.
		if (e is not null && e.Key == "Enter" && !e.ShiftKey)
		{
			await Send();
		}
	}
}

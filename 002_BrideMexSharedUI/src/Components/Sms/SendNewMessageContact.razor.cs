/*
 * Collects a contact value in a MudBlazor dialog and closes that dialog with the value as an OK
 * result. Typing Enter and the select action both end in the same check-then-close step, so an
 * empty or whitespace-only entry never closes the dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms;

public partial class SendNewMessageContact : ComponentBase
{
	private const string NextIcon = """
		<svg style="width:24px;height:24px" viewBox="0 0 24 24">
		    <path fill="currentColor" d="M8.8731 17.1269C8.72822 16.982 8.65578 16.8064 8.65578 16.6C8.65578 16.3936 8.72822 16.218 8.8731 16.0731L12.9462 12L8.8731 7.92689C8.72822 7.78202 8.65578 7.60639 8.65578 7.39999C8.65578 7.19359 8.72822 7.01795 8.8731 6.87309C9.01797 6.7282 9.1936 6.65576 9.4 6.65576C9.6064 6.65576 9.78204 6.7282 9.9269 6.87309L14.4211 11.3673C14.5147 11.4609 14.5808 11.5596 14.6192 11.6635C14.6577 11.7673 14.6769 11.8795 14.6769 12C14.6769 12.1205 14.6577 12.2327 14.6192 12.3365C14.5808 12.4404 14.5147 12.5391 14.4211 12.6327L9.9269 17.1269C9.78204 17.2718 9.6064 17.3442 9.4 17.3442C9.1936 17.3442 9.01797 17.2718 8.8731 17.1269Z" />
		    </svg>
		""";

	/// <summary>
	/// Supplied by the enclosing MudBlazor dialog. If this component is rendered outside one, it
	/// stays null.
	/// </summary>
	[CascadingParameter]
	private MudDialogInstance MudDialog { get; set; }

	private string _contact = string.Empty;

	private bool Validation()
	{
		// Rejects null, empty and whitespace-only input such as "   ".
		if (string.IsNullOrWhiteSpace(_contact))
		{
			return false;
		}

		return true;
	}

	private void SelectContact()
	{
		if (!Validation())
		{
			return;
		}
		// The value is returned untrimmed: " 555 " passes validation and is returned exactly as
		// typed.
		MudDialog.Close(DialogResult.Ok(_contact));
	}

	private void HandleKeyPress(KeyboardEventArgs e)
	{
		// The key name must match exactly. Every other key is ignored.
		if (e.Key == "Enter")
		{
			SelectContact();
		}
	}
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms;

public partial class SendNewMessageContact : ComponentBase
{
	[CascadingParameter]
	private MudDialogInstance MudDialog { get; set; }

	private string _contact = string.Empty;

	/// <summary>
	/// The Send button's Disabled binding calls this too, so Enter and click both refuse a contact
	/// that is empty or only whitespace.
	/// </summary>
	private bool Validation()
	{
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
		MudDialog.Close(DialogResult.Ok(_contact));
	}

	private void HandleKeyPress(KeyboardEventArgs e)
	{
		if (e.Key == "Enter")
		{
			SelectContact();
		}
	}
}

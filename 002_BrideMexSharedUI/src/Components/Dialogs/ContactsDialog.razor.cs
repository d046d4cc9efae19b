/*
 * Code-behind for a MudBlazor dialog that lists phone book entries grouped by initial, narrows
 * them with a search box and returns the clicked entry. Assigning Items resets FilteredItems to
 * the whole list, and each search rebuilds FilteredItems from Items. A row click closes the dialog
 * with that entry as an Ok result, and closing cancels it.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using BrideMex.Account.Domain.Models;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dialogs
{
    public partial class ContactsDialog
    {
        [Parameter] public string Title { get; set; } = string.Empty;
        [Parameter]
        public List<PhoneBookItem> Items
        {
            get => _items;
            set 
            {
                _items = value;
                // Assigning a new list clears any earlier filter, so fresh data from the parent
                // shows in full.
                FilteredItems = value;
            }
        }

        private List<PhoneBookItem> FilteredItems { get; set; } = new();

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        protected PhoneBookItem SelectedItem { get; set; }
        /// <summary>
        /// Rows group under the first character of FirstName, e.g. "Ana" under "A"; a null or empty
        /// first name groups under the empty key.
        /// </summary>
        protected TableGroupDefinition<PhoneBookItem> GroupDefinition = new()
        {
            GroupName = string.Empty,
            Indentation = false,
            Expandable = false,
            Selector = (e) => string.IsNullOrEmpty(e.FirstName) ? string.Empty : e.FirstName[0].ToString()
        };

        private List<PhoneBookItem> _items = new();

        protected void OnSearchTextChanged(string value)
        {
            // Matching always starts from the full Items, so it can widen as well as narrow. An
            // empty search string matches every entry, because Contains("") is true.
            FilteredItems = Items.Where(x =>
                x.FirstName.Contains(value, StringComparison.OrdinalIgnoreCase) ||
                x.LastName.Contains(value, StringComparison.OrdinalIgnoreCase) ||
                x.PhoneItems.Any(p => p.Number.Contains(value, StringComparison.OrdinalIgnoreCase))
                ).ToList();
            StateHasChanged();
        }
        protected void OnClose()
        {
            MudDialog.Cancel();
        }
        protected void OnRowClick(TableRowClickEventArgs<PhoneBookItem> args)
        {
            MudDialog.Close(DialogResult.Ok(args.Item));
        }
    }
}

/*
 * Code-behind for a dialog that lists countries, filters them by common name and returns the
 * picked Country as the dialog result. OnInitializedAsync seeds FilteredCountries with every
 * country. Each assignment to SearchText recomputes the filter, and blank text restores the full
 * list. GetCountryCode joins the Idd root and suffix into a dialling code.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using RESTCountries.NET.Models;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dialogs
{
    public partial class CountrySelection
    {
        [Parameter] public List<Country> Countries { get; set; } = new();

        [CascadingParameter] MudDialogInstance MudDialog { get; set; }

        private List<Country> FilteredCountries { get; set; } = new();

        public Country SelectedCountry { get; set; }

        private string _searchText;

        private string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    // Blank or whitespace-only text shows the full list.
                    FilteredCountries = Countries;
                    return;
                }

                // Both sides are lowercased for a case-insensitive substring match, e.g. "ger"
                // matches "Germany" and "Algeria".
                FilteredCountries = Countries
                    .Where(x => x.Name.Common.ToLower().Contains(value.ToLower()))
                    .ToList();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            FilteredCountries = Countries;
        }

        /// <summary>
        /// Submit returns true as its result, not a Country, unlike SelectCountry.
        /// </summary>
        private void Submit() => MudDialog.Close(DialogResult.Ok(true));

        private void Cancel() => MudDialog.Cancel();

        private void SelectCountry(Country item)
        {
            SelectedCountry = item;
            MudDialog.Close(DialogResult.Ok(SelectedCountry));
        }

        private string GetCountryCode(Country country)
        {
            if (country is null)
                return string.Empty;

            // With a root "+1" and the suffixes ["23"], the code is "+123". With zero or several
            // suffixes, only the root is returned.
            return country.Idd.Suffixes.ToList().Count != 1 ? country.Idd.Root : country.Idd.Root + country.Idd.Suffixes[0];
        }
    }
}

/*
 * Keeps the country list and the selected country for a country picker. SetupCountryPicker loads
 * the list from the country manager and then chooses a selection: a preselected country matched by
 * either code, otherwise the country of the stored application language's region, and otherwise
 * nothing. SetSelectedCountryByAlpha2Code searches Countries, so the list must be loaded first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ViewModels;
using Newtonsoft.Json;

namespace NorbeVio.Shared
{
    public class CountryPickerViewModel : ViewModelBase
    {
        [JsonIgnore] private readonly ICountryManager _countryManager;
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;

        private Country _selectedCountry;

        public Country SelectedCountry
        {
            get { return _selectedCountry; }
            set { SetField(ref _selectedCountry, value); }
        }

        private List<Country> _countries;

        public List<Country> Countries
        {
            get { return _countries; }
            set { SetField(ref _countries, value); }
        }

        public bool IsVisible { get; set; }

        public bool IsEnabled { get; set; }

        public CountryPickerViewModel(ICountryManager countryManager, ISharedPreferences sharedPreferences)
        {
            _countryManager = countryManager;
            _sharedPreferences = sharedPreferences;
            IsEnabled = true;
            IsVisible = true;
        }

        public void SetSelectedCountryByAlpha2Code(string alpha2)
        {
            if (string.IsNullOrEmpty(alpha2))
            {
                return;
            }

            // The match is exact and case-sensitive, and an unknown code leaves the selection
            // null.
            SelectedCountry = Countries.FirstOrDefault(country => country.Alpha2 == alpha2);
        }

        public void SetupCountryPicker(Country preselectedCountry)
        {
            Countries = _countryManager.GetCountries();

            if (preselectedCountry != null)
            {
                // Either a matching CountryCode or a matching Alpha2 is enough, and the method
                // returns without trying the language fallback.
                SelectedCountry = Countries.FirstOrDefault(country => country.CountryCode == preselectedCountry.CountryCode || country.Alpha2 == preselectedCountry.Alpha2);
                return;
            }

            try
            {
                // RegionInfo throws for a name that maps to no region, and the catch below then
                // clears the selection.
                var currentRegion = new RegionInfo(_sharedPreferences.ApplicationLanguage);

                // Unlike SetSelectedCountryByAlpha2Code, this comparison ignores case.
                SelectedCountry = Countries.FirstOrDefault(country => country.Alpha2.Equals(currentRegion.TwoLetterISORegionName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception)
            {
                SelectedCountry = null;
            }
        }
    }
}

/*
 * Builds the Kunde customer model from three sources: an XML customer, a customer list view row
 * and an installation. Each mapping copies matching fields and turns null strings into empty
 * strings for most of them. Each also fills Kategori, Dummy and Installations with empty values
 * that none of the sources carry. Only the XML mapping adds addresses and contacts through Kunde's
 * setters; the list view mapping assigns them directly, and the installation mapping leaves them
 * unset.
 */
using System;
using System.Linq;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.ModelMappings
{
    public static class CustomerMappingExtensions
    {
        /// <summary>
        /// Text fields use ?? string.Empty, so a missing XML value becomes empty rather than null.
        /// Coordinates, the company flag and the customer number are copied unchanged.
        /// </summary>
        public static Kunde ToKunde(this CustomerXmlModel customerXml)
        {
            var kunde = new Kunde
            {
                KundeNummer = customerXml.CustomerId,
                KundeNavn = customerXml.CustomerName ?? string.Empty,
                Kontakt = customerXml.ContactName ?? string.Empty,
                Adresse1 = customerXml.Address1 ?? string.Empty,
                Adresse2 = customerXml.Address2 ?? string.Empty,
                Postnr = customerXml.PostalCode ?? string.Empty,
                Poststed = customerXml.PostalPlace ?? string.Empty,
                Telefon1 = customerXml.Telephone1 ?? string.Empty,
                Telefon2 = customerXml.Telephone2 ?? string.Empty,
                IdBaksystem = customerXml.CustomerIdBaksystem ?? string.Empty,
                Gatenummer = customerXml.StreetNumber ?? string.Empty,
                Kommentar = customerXml.Comment ?? string.Empty,
                ePostAdresse = customerXml.Email ?? string.Empty,
                Latitude = customerXml.Latitude,
                Longitude = customerXml.Longitude,
                AdresseNavn = customerXml.AddressName ?? string.Empty,
                Orgnummer = customerXml.VatNumber ?? string.Empty,
                Firmakunde = customerXml.Company,
                Adresse3 = customerXml.Address3 ?? string.Empty,
                Adresse4 = customerXml.Address4 ?? string.Empty,
                Land = customerXml.Country ?? string.Empty,

                Kategori = String.Empty,
                Dummy = String.Empty,
                Installations = new byte[0]
            };

            // Addresses and contacts go through the setters only when the lists hold at least one
            // item, so a null or empty list leaves Kunde's defaults in place.
            if (customerXml.Addresses != null && customerXml.Addresses.Any())
            {
                kunde.SetAddresses(customerXml.Addresses);
            }
            if (customerXml.Contacts != null && customerXml.Contacts.Any())
            {
                kunde.SetContacts(customerXml.Contacts);
            }

            return kunde;
        }

        /// <summary>
        /// Unlike the other string fields, Orgnummer is copied without a fallback, so a null
        /// CompanyNumber stays null. Addresses and Contacts are assigned directly rather than
        /// through the setters used for XML.
        /// </summary>
        public static Kunde ToKunde(this VCustomerList customer)
        {
            var kunde = new Kunde
            {
                KundeNummer = customer.KundeNummer,
                KundeNavn = customer.KundeNavn ?? String.Empty,
                Kontakt = customer.Kontakt ?? String.Empty,
                Adresse1 = customer.Adresse1 ?? String.Empty,
                Adresse2 = customer.Adresse2 ?? String.Empty,
                Postnr = customer.PostNr ?? String.Empty,
                Poststed = customer.PostSted ?? String.Empty,
                Telefon1 = customer.Telefon1 ?? String.Empty,
                Telefon2 = customer.Telefon2 ?? String.Empty,
                IdBaksystem = customer.IdBaksystem ?? String.Empty,
                Gatenummer = customer.GateNummer ?? String.Empty,
                Kommentar = customer.Kommentar ?? String.Empty,
                ePostAdresse = customer.ePostAdresse ?? String.Empty,
                Latitude = customer.Latitude,
                Longitude = customer.Longitude,
                AdresseNavn = customer.AdresseNavn ?? String.Empty,
                Firmakunde = customer.Firmakunde,
                Adresse3 = customer.Adresse3 ?? String.Empty,
                Adresse4 = customer.Adresse4 ?? String.Empty,
                Addresses = customer.Addresses,
                Contacts = customer.Contacts,
                Orgnummer = customer.CompanyNumber,
                Land = customer.Land ?? string.Empty,

                Kategori = String.Empty,
                Dummy = String.Empty,
                Installations = new byte[0]
            };
            return kunde;
        }

        /// <summary>
        /// An installation carries no contact person, phones, email, comment or organisation
        /// number, so those are set empty. The customer number comes from FR_Kunde and IdBaksystem
        /// from KundeId. Firmakunde is always true, and Land is copied without an empty-string
        /// fallback.
        /// </summary>
        public static Kunde ToKunde(this Installation installation)
        {
            var kunde = new Kunde
            {
                KundeNummer = installation.FR_Kunde,
                KundeNavn = installation.KundeNavn ?? string.Empty,
                Kontakt = string.Empty,
                Adresse1 = installation.Adresse1 ?? string.Empty,
                Adresse2 = installation.Adresse2 ?? string.Empty,
                Postnr = installation.Postnummer ?? string.Empty,
                Poststed = installation.Poststed ?? string.Empty,

                IdBaksystem = installation.KundeId ?? string.Empty,
                Gatenummer = installation.Gatenummer ?? string.Empty,
                Kommentar = string.Empty,
                Latitude = installation.Latitude,
                Longitude = installation.Longitude,
                AdresseNavn = installation.AdresseNavn ?? string.Empty,
                Telefon1 = string.Empty,
                Telefon2 = string.Empty,
                ePostAdresse = string.Empty,
                Firmakunde = true,
                Adresse3 = installation.Adresse3 ?? string.Empty,
                Adresse4 = installation.Adresse4 ?? string.Empty,
                Orgnummer = string.Empty,
                Land = installation.Land,

                Kategori = string.Empty,
                Dummy = string.Empty,
                Installations = new byte[0]
            };
            return kunde;
        }

    }
}

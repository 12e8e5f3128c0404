/*
 * Sends purchase orders to a wholesaler service and lists, reads and deletes its delivery notes,
 * all through a generated WCF client. The constructor converts the caller's settings and
 * wholesaler connection data into the service's own Instillinger and GrossistFtp objects once, and
 * every call sends those two objects along with its own arguments. Each public method creates a
 * new WholeSalerServiceSoapClient on the stored endpoint, subscribes to the matching Completed
 * event, starts the event-based call and awaits a TaskCompletionSource that the handler faults or
 * completes. Timeout and communication failures, including those rethrown from the task, are
 * converted by SoapHelper.HandleCommunicationException.
 */
using NorbeVio.Bll.HandymanXmlWS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Grossist = NorbeVio.Bll.HandymanXmlWS.Grossist;
using GrossistFtp = NorbeVio.Bll.HandymanXmlWS.GrossistFtp;
using GrossistLager = NorbeVio.Bll.HandymanXmlWS.GrossistLager;
using WholeSalerServiceSoapClient = NorbeVio.Bll.HandymanXmlWS.WholeSalerServiceSoapClient;

namespace NorbeVio.Bll.Services.SupplierRemote.Soap
{
    /// <summary>
    /// One class serves both the order interface and the delivery note interface, sharing the same
    /// endpoint and the two request header objects.
    /// </summary>
    class PurchaseOrderSoapClient : IPurchaseOrderClient, IDeliveryNotesClient
    {
        private readonly EndpointAddress _serviceEndpoint;
        /// <summary>
        /// Sent as the first argument of every service call; it is built once in the constructor
        /// and never changed afterwards.
        /// </summary>
        private readonly Instillinger _instillinger;
        /// <summary>
        /// Sent as the second argument of every service call, carrying the wholesaler's connection
        /// data and its nested Grossist.
        /// </summary>
        private readonly GrossistFtp _grossistftp;

        public PurchaseOrderSoapClient(string serviceUrl,
            PurchaseOrderRequest.GrossistFtpInfo grossistFtpInfo,
            PurchaseOrderRequest.InstillingerInfo instillingerInfo)
        {
            _serviceEndpoint = new EndpointAddress(serviceUrl);

            // A field-by-field copy of the caller's settings; KlientID is filled from OrgNummer,
            // so both carry the organization number.
            _instillinger = new Instillinger
            {
                FirmaNavn = instillingerInfo.FirmaNavn,
                OrgNummer = instillingerInfo.OrgNummer,
                AvdAdresse2 = instillingerInfo.AvdAdresse2,
                AnsattGUID = instillingerInfo.AnsattGUID,
                AvdAdresse1 = instillingerInfo.AvdAdresse1,
                AnsattNavn = instillingerInfo.AnsattNavn,
                AvdPoststed = instillingerInfo.AvdPoststed,
                AvdPostnr = instillingerInfo.AvdPostnr,
                AvdGateNummer = instillingerInfo.AvdGateNummer,
                InstallasjonsGUID = instillingerInfo.InstallasjonsGUID,
                LanguageCode = instillingerInfo.LanguageCode,
                KlientID = instillingerInfo.OrgNummer,
                AnsattAvdNavn = instillingerInfo.AnsattAvdNavn,
                AnsattTlf = instillingerInfo.AnsattTlf,
                AnsattEmail = instillingerInfo.AnsattEmail,
                LanguageCode2 = instillingerInfo.LanguageCode2
            };


            // Precondition: grossistFtpInfo.Grossist must be set, because its fields are read
            // directly and a null value throws NullReferenceException here.
            var grossist = grossistFtpInfo.Grossist;
            _grossistftp = new GrossistFtp
            {
                Navn = grossistFtpInfo.Navn,
                VSPassord = grossistFtpInfo.VSPassord,
                BestillingVisBudbil = grossistFtpInfo.BestillingVisBudbil,
                BrukerID = grossistFtpInfo.BrukerID,
                Filprefiks = grossistFtpInfo.Filprefiks,
                VSBrukerID = grossistFtpInfo.VSBrukerID,
                VSServerIP = grossistFtpInfo.VSServerIP,
                Katalog = grossistFtpInfo.Katalog,
                FR_Filformat_VS = grossistFtpInfo.FR_Filformat_VS,
                ServerIP = grossistFtpInfo.ServerIP,
                Passord = grossistFtpInfo.Passord,
                KatalogPakkseddel = grossistFtpInfo.KatalogPakkseddel,
                KundeNr = grossistFtpInfo.KundeNr,
                PakkseddelTillatt = grossistFtpInfo.PakkseddelTillatt,
                KundeRefInnhold = grossistFtpInfo.KundeRefInnhold,
                VSKundeNr = grossistFtpInfo.VSKundeNr,
                VSKommando = grossistFtpInfo.VSKommando,
                FR_Filformat = grossistFtpInfo.FR_Filformat,
                FR_Filformat_Pakkseddel = grossistFtpInfo.FR_Filformat_Pakkseddel,
                PakkseddelMottaBestillt = grossistFtpInfo.PakkseddelMottaBestillt,
                KundeNrTilProsjekt = grossistFtpInfo.KundeNrTilProsjekt,
                IdGrossistFTP = grossistFtpInfo.IdGrossistFTP,
                Grossist = new Grossist
                {
                    Navn = grossist.Navn,
                    OrgNummer = grossist.OrgNummer,
                    IdBaksystem = grossist.IdBaksystem,
                    Kategori = grossist.Kategori,
                    ID_Grossist = grossist.ID_Grossist,
                    ePostAdresse = grossist.ePostAdresse
                }
            };
        }

        /// <summary>
        /// Returns one DeliveryNoteRef per entry the service lists, in the service's order; an
        /// empty list from the service yields an empty collection.
        /// </summary>
        public async Task<ICollection<DeliveryNoteRef>> GetDeliveryNotesAsync()
        {
            try
            {
                // A fresh client on each call, configured by the named endpoint configuration but
                // pointed at the address given to the constructor.
                var wholeSalerServiceSoapClient =
                    new WholeSalerServiceSoapClient(
                        WholeSalerServiceSoapClient.EndpointConfiguration.WholeSalerServiceSoap,
                        _serviceEndpoint);
                var tcs = new TaskCompletionSource<ICollection<DeliveryNoteRef>>();
                // Subscribed before GetDeliveryNotesAsync is invoked so the handler is attached
                // when the completion arrives; a service error is placed on the task unchanged and
                // then rethrown by the await.
                wholeSalerServiceSoapClient.GetDeliveryNotesCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        tcs.SetException(args.Error);
                        return;
                    }

                    // Each returned entry becomes one DeliveryNoteRef. A null Result throws inside
                    // the handler and that exception is put on the task.
                    try
                    {
                        var deliveryNotes = args.Result.Select(item => new DeliveryNoteRef(item)).ToList();

                        tcs.SetResult(deliveryNotes);
                    }
                    catch (Exception e)
                    {
                        tcs.SetException(e);
                    }
                };

                // Starts the call and returns at once; the result arrives only through the
                // Completed handler above.
                wholeSalerServiceSoapClient.GetDeliveryNotesAsync(_instillinger, _grossistftp);

                return await tcs.Task;
            }
            catch (TimeoutException e)
            {
                // Both catch blocks defer to one helper, so every method reports failures with the
                // same exception type and reasons.
                throw SoapHelper.HandleCommunicationException(e);
            }
            catch (CommunicationException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
        }

        /// <summary>
        /// Fetches one delivery note by the name the service uses for it and flattens it into a
        /// DeliveryNoteModel with its item lines.
        /// </summary>
        public async Task<Models.DeliveryNoteModel> GetDeliveryNote(string name)
        {
            try
            {
                var wholeSalerServiceSoapClient =
                    new WholeSalerServiceSoapClient(
                        WholeSalerServiceSoapClient.EndpointConfiguration.WholeSalerServiceSoap,
                        _serviceEndpoint);
                var tcs = new TaskCompletionSource<Models.DeliveryNoteModel>();
                wholeSalerServiceSoapClient.GetDeliveryNoteCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        tcs.SetException(args.Error);
                        return;
                    }

                    Models.DeliveryNoteModel deliveryNote;
                    // Mapping runs in its own try so that a null Result, a null MottakList or any
                    // other failure faults the task instead of escaping the event handler; the
                    // return keeps SetResult from running after SetException.
                    try
                    {
                    // Missing values get defaults: a null Dato becomes DateTime.MinValue, and a
                    // null Antall, MVASats or BestillingsEnhet becomes 0. LinjeNummer is turned
                    // into a string after defaulting, so 7 gives "7" and null gives "0".
                    deliveryNote = new Models.DeliveryNoteModel
                    {
                        Date = args.Result.Dato ?? DateTime.MinValue,
                        OrderNumber = args.Result.OrdreNr,
                        StoreNumber = args.Result.LagerNr,
                        WholesalerId = args.Result.GrossistID,
                        WholesalerReference = args.Result.GrossistReferanse,
                        Items =
                            args.Result.MottakList.Select(m => new Models.DeliveryNoteItem
                            {
                                ItemNumber = m.VareNummer,
                                Description = m.Beskrivelse,
                                Amount = m.Antall ?? 0,
                                Vat = m.MVASats ?? 0,
                                OrderUnit = m.BestillingsEnhet ?? 0,
                                LineNumber = (m.LinjeNummer ?? 0).ToString(),
                                MeasurementUnit = m.Enhet
                            }).ToList()
                    };
                    }
                    catch (Exception e)
                    {
                        tcs.SetException(e);
                        return;
                    }

                    tcs.SetResult(deliveryNote);
                };

                // The name argument selects which delivery note the service returns.
                wholeSalerServiceSoapClient.GetDeliveryNoteAsync(_instillinger, _grossistftp, name);

                return await tcs.Task;
            }
            catch (TimeoutException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
            catch (CommunicationException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
        }

        /// <summary>
        /// Converts the order into the service's Bestilling with all its lines and sends it; the
        /// task completes with no value once the service acknowledges the call.
        /// </summary>
        public async Task SendOrder(PurchaseOrderRequest.OrderInfo orderInfo)
        {
            // Enum.Parse needs orderInfo.TransportCode to be a TransportCodes member name with
            // matching case, or a numeric string. Anything else throws ArgumentException, and null
            // throws ArgumentNullException; either happens before the try block, so it is not
            // wrapped as a SupplierClientException. Every entry in Varer becomes one
            // BestillingVare, in the same order.
            var bestilling = new Bestilling
            {
                Navn = orderInfo.Navn,
                IdBestilling = orderInfo.IdBestilling,
                BaksystemIdOrdre = orderInfo.BaksystemIdOrdre,
                PakkseddelMottatt = orderInfo.PakkseddelMottatt,
                GrossistProsjektTekst = orderInfo.GrossistProsjektTekst,
                SendeMetode = orderInfo.SendeMetode,
                BestiltDato = orderInfo.BestiltDato,
                UnikID = orderInfo.UnikID,
                BaksystemIdLager = orderInfo.BaksystemIdLager,
                Sendt = orderInfo.Sendt,
                Saksbehandler = orderInfo.Saksbehandler,
                LevGrossist = orderInfo.LevGrossist,
                TransportCode = (TransportCodes)Enum.Parse(typeof(TransportCodes), orderInfo.TransportCode),
                FraBehovMedOrdre = orderInfo.FraBehovMedOrdre,
                LevNavn = orderInfo.LevNavn,
                IdOrdre = orderInfo.IdOrdre,
                LevAdr1 = orderInfo.LevAdr1,
                AlleMottatt = orderInfo.AlleMottatt,
                LevAdr2 = orderInfo.LevAdr2,
                LevMerkes = orderInfo.LevMerkes,
                LevDato = orderInfo.LevDato,
                LevPostSted = orderInfo.LevPostSted,
                TransportMelding = orderInfo.TransportMelding,
                Referanse = orderInfo.Referanse,
                LevPostNr = orderInfo.LevPostNr,
                Varer = orderInfo.Varer.Select(item => new BestillingVare
                {
                    IdBestilling = item.IdBestilling,
                    MVASats = item.MVASats,
                    Enhet = item.Enhet,
                    Mottatt = item.Mottatt,
                    OriginalVareNummer = item.OriginalVareNummer,
                    Lagersted = item.Lagersted,
                    AntallPakkseddel = item.AntallPakkseddel,
                    Antallbruk = item.Antallbruk,
                    KostPris = item.KostPris,
                    VareNummer = item.VareNummer,
                    VareNummer2 = item.VareNummer2,
                    Pris = item.Pris,
                    RestAntall = item.RestAntall,
                    Antall = item.Antall,
                    Beskrivelse = item.Beskrivelse,
                    VareGruppe = item.VareGruppe,
                    URL = item.URL,
                    LinjeNummer = item.LinjeNummer,
                    BestillingsEnhet = item.BestillingsEnhet
                }).ToArray()
            };

            // The project is optional: when it is null, bestilling.GrossistProsjekt is left
            // unassigned rather than being sent as an empty object.
            var grossistProsjekt = orderInfo.GrossistProsjekt;
            if (grossistProsjekt != null)
            {
                bestilling.GrossistProsjekt = new Grossistprosjekt
                {
                    Navn = grossistProsjekt.Navn,
                    IdBaksystem = grossistProsjekt.IdBaksystem,
                    KundeNr = grossistProsjekt.KundeNr,
                    Gatenummer = grossistProsjekt.Gatenummer,
                    Adresse2 = grossistProsjekt.Adresse2,
                    Adresse1 = grossistProsjekt.Adresse1,
                    FR_Grossist = grossistProsjekt.FR_Grossist,
                    PostSted = grossistProsjekt.PostSted,
                    PostNummer = grossistProsjekt.Postnummer,
                    IdFraGrossist = grossistProsjekt.IdFraGrossist,
                    Hovedavtale = grossistProsjekt.Hovedavtale,
                    IdGrossistProsjekt = grossistProsjekt.IdGrossistProsjekt,
                };
            }

            // The warehouse gets the same optional handling, and Navn is always sent as an empty
            // string whatever the input holds.
            var grossistLager = orderInfo.GrossistLager;
            if (grossistLager != null)
            {
                bestilling.GrossistLager = new GrossistLager
                {
                    Navn = "",
                    IdBaksystem = grossistLager.IdBaksystem,
                    KundeNr = grossistLager.KundeNr,
                    Gatenummer = grossistLager.Gatenummer,
                    Adresse2 = grossistLager.Adresse2,
                    FR_Grossist = grossistLager.FR_Grossist,
                    PostSted = grossistLager.PostSted,
                    LagerType = grossistLager.LagerType,
                    Adresse1 = grossistLager.Adresse1,
                    IdGrossistLager = grossistLager.IdGrossistLager,
                    PostNummer = grossistLager.PostNummer,
                    IdFraGrossist = grossistLager.IdFraGrossist
                };
            }

            try
            {
                // The bool result only signals completion; its value is never read.
                var tcs = new TaskCompletionSource<bool>();
                var wholeSalerServiceSoapClient =
                    new WholeSalerServiceSoapClient(
                        WholeSalerServiceSoapClient.EndpointConfiguration.WholeSalerServiceSoap,
                        _serviceEndpoint);
                // Attached before SendOrderAsync so it sees the completion; success carries no
                // payload, so only Error is checked.
                wholeSalerServiceSoapClient.SendOrderCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        tcs.SetException(args.Error);
                        return;
                    }

                    tcs.SetResult(true);
                };

                wholeSalerServiceSoapClient.SendOrderAsync(_instillinger, _grossistftp, bestilling);

                // Awaiting rethrows an error set by the handler, which lets the catch blocks below
                // convert service-side timeouts and communication errors.
                await tcs.Task;
            }
            catch (TimeoutException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
            catch (CommunicationException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
        }

        /// <summary>
        /// Asks the service to delete the delivery note identified by name; the request carries the
        /// same settings and connection objects as the other calls.
        /// </summary>
        public async Task DeleteDeliveryNote(string name, int supplierConnectionId)
        {
            try
            {
                var tcs = new TaskCompletionSource<bool>();
                var wholeSalerServiceSoapClient =
                    new WholeSalerServiceSoapClient(
                        WholeSalerServiceSoapClient.EndpointConfiguration.WholeSalerServiceSoap,
                        _serviceEndpoint);
                // Same completion pattern as SendOrder: a service error faults the task, otherwise
                // the task completes with a placeholder true.
                wholeSalerServiceSoapClient.DeleteDeliveryNoteCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        tcs.SetException(args.Error);
                        return;
                    }

                    tcs.SetResult(true);
                };

                wholeSalerServiceSoapClient.DeleteDeliveryNoteAsync(_instillinger, _grossistftp, name);

                // Errors from the service surface here, and timeout or communication errors are
                // converted in the catch blocks.
                await tcs.Task;
            }
            catch (TimeoutException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
            catch (CommunicationException e)
            {
                throw SoapHelper.HandleCommunicationException(e);
            }
        }
    }
}

/*
 * Holds the data exchanged with supplier services: a stock status query and its answer, delivery
 * note names, and a purchase order built for XML serialization. Two internal clients answer calls
 * without any remote work: one returns an empty status answer, and the other throws a
 * SupplierClientException with reason ConnectionFails from every method. PurchaseOrderRequest
 * builds its whole object tree in constructors. PrepareStringValues then walks that tree, and each
 * class replaces its own null string properties with empty strings through the shared reflection
 * helper before serialization.
 */
using NorbeVio.Bll.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public class CheckSupplierStatusRequest
    {
        /// <summary>
        /// ArticleList has no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public List<Article> ArticleList { get; set; }

        public int WareHouseNr { get; set; }
        public DateTime WantedDeliveryDate { get; set; }
        public DateTime OrderDate { get; set; }
        public DateTime DeliveryDate { get; set; }
        public int DeliveryCollected { get; set; }
        public string DeliveryPostalCode { get; set; }

        /// <summary>
        /// This Article is a different type from CheckSupplierStatusResponse.Article despite the
        /// same short name. Inside each outer class, Article means that class's own nested type.
        /// </summary>
        public class Article
        {
            public string ArticleNumber { get; set; }
            public int Quantity { get; set; }
            public bool ShouldReturnAlternate { get; set; }
            public DateTime DeliveryDate { get; set; }
        }
    }

    public class CheckSupplierStatusResponse
    {
        /// <summary>
        /// This is null unless set. The dummy client assigns an empty list, so its callers see zero
        /// articles rather than null.
        /// </summary>
        public List<Article> ArticleList { get; set; }

        /// <summary>
        /// AlternateArticle holds only the ArticleShort shape, so an alternate cannot carry
        /// warehouse quantities or an alternate of its own.
        /// </summary>
        public class Article : ArticleShort
        {
            public string WareHouseNumber { get; set; }
            public int ArticleQuantity { get; set; }
            public int AvailableQuantity { get; set; }
            public int OrderQuantity { get; set; }
            public string WareHouseName { get; set; }

            public int QuantityWanted { get; set; }

            /// <summary>
            /// The new modifier hides ArticleShort.QuantityForDelivery behind a second, separate
            /// property. Code holding an Article through an ArticleShort reference reads and writes
            /// the base value, not this one, so the two can differ. For example, after setting
            /// article.QuantityForDelivery = 5, ((ArticleShort)article).QuantityForDelivery is
            /// still 0.
            /// </summary>
            public new int QuantityForDelivery { get; set; }

            public ArticleShort AlternateArticle { get; set; }
            public bool UnknownArticle { get; set; }
        }

        public class ArticleShort
        {
            public string ArticleNumber { get; set; }
            public string ArticleName { get; set; }
            public decimal StockLevel { get; set; }
            public int SalesPackage { get; set; }
            public string External { get; set; }
            public int LeadTime { get; set; }
            public DateTime DeliveryDate { get; set; }
            public int QuantityForDelivery { get; set; }
        }
    }

    public class DeliveryNoteRef
    {
        /// <summary>
        /// The name is set here and stays writable afterwards.
        /// </summary>
        public DeliveryNoteRef(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>
    /// Returns an already completed task holding a response with an empty, non-null ArticleList.
    /// The query is never read, so every request gets the same answer.
    /// </summary>
    internal class SupplierCheckStatusDummyClient : ISupplierCheckStatusClient
    {
        public Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery)
        {
            return Task.FromResult(new CheckSupplierStatusResponse { ArticleList = new List<CheckSupplierStatusResponse.Article>() });
        }
    }

    /// <summary>
    /// None of these methods is async, so each throws at the call itself rather than returning a
    /// faulted task, and the exception surfaces before any await. The reason is always
    /// ConnectionFails, so callers that handle connection failures handle these calls the same way.
    /// </summary>
    internal class NotImplementedClient : ISupplierQueryClient, IPurchaseOrderClient
    {
        public Task<CheckSupplierStatusResponse> CheckSupplierStatus(CheckSupplierStatusRequest stockQuery)
        {
            throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Not supported yet.");
        }

        public Task<ICollection<DeliveryNoteRef>> GetDeliveryNotesAsync()
        {
            throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Not supported yet.");
        }

        public Task SendOrder(PurchaseOrderRequest.OrderInfo orderInfo)
        {
            throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Not supported yet.");
        }

        public Task<DeliveryNoteModel> GetDeliveryNote(string name)
        {
            throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Not supported yet.");
        }

        public Task DeleteDeliveryNote(string name)
        {
            throw new SupplierClientException(SupplierClientException.ExceptionReason.ConnectionFails, "Not supported yet.");
        }
    }

    /// <summary>
    /// XmlSerializer writes this under the root element SendOrder in the given namespace.
    /// XmlElement renames the first three members. Labels has no attribute, so it is written under
    /// its property name.
    /// </summary>
    [XmlRoot("SendOrder", Namespace = "http://www.wholesale-orders.example/WholesalerService")]
    public class PurchaseOrderRequest
    {
        [XmlElement("instillinger")]
        public InstillingerInfo Instillinger { get; set; }

        [XmlElement("grossistftp")]
        public GrossistFtpInfo GrossistFtp { get; set; }

        [XmlElement("order")]
        public OrderInfo Order { get; set; }

        public LabelsInfo Labels { get; set; }

        /// <summary>
        /// Creates every nested object so that PrepareStringValues and serialization meet no null
        /// branch. If one of them is later replaced with null, PrepareStringValues throws a
        /// NullReferenceException.
        /// </summary>
        public PurchaseOrderRequest()
        {
            Instillinger = new InstillingerInfo();
            Labels = new LabelsInfo();
            GrossistFtp = new GrossistFtpInfo();
            Order = new OrderInfo();
        }

        /// <summary>
        /// Call this before serializing. XmlSerializer leaves out members that are null, so turning
        /// null strings into empty ones keeps every string element in the output as an empty
        /// element. The root has no string properties of its own, so the first call changes
        /// nothing; the work happens in the nested calls.
        /// </summary>
        public void PrepareStringValues()
        {
            FixNullStrings(this);
            Labels.PrepareStringValues();
            Order.PrepareStringValues();
            GrossistFtp.PrepareStringValues();
            Instillinger.PrepareStringValues();
        }

        /// <summary>
        /// Looks only at the object's own public, writable string properties and does not recurse.
        /// That is why each nested class calls it on itself and then passes the call on to its
        /// children. A property that already has a value, even an empty string, is left unchanged.
        /// </summary>
        private static void FixNullStrings(object obj)
        {
            foreach (var prop in obj.GetType().GetProperties().Where(p => p.CanWrite && p.PropertyType == typeof(string)))
            {
                if (prop.GetValue(obj) == null)
                {
                    prop.SetValue(obj, string.Empty);
                }
            }
        }

        public class OrderInfo
        {
            public int IdBestilling { get; set; }
            public string Navn { get; set; }
            public int IdOrdre { get; set; }
            public string BaksystemIdOrdre { get; set; }
            public string BaksystemIdLager { get; set; }
            public int Saksbehandler { get; set; }
            public int Sendt { get; set; }
            public int SendeMetode { get; set; }
            public int AlleMottatt { get; set; }
            public DateTime BestiltDato { get; set; }
            public int FraBehovMedOrdre { get; set; }
            public string LevGrossist { get; set; }
            public string LevNavn { get; set; }
            public string LevAdr1 { get; set; }
            public string LevAdr2 { get; set; }
            public string LevPostNr { get; set; }
            public string LevPostSted { get; set; }
            public string LevMerkes { get; set; }
            public string LevMelding { get; set; }

            [XmlIgnore]
            public DateTime LevDato { get; set; }

            /// <summary>
            /// XmlSerializer writes only public properties that have both a getter and a setter, so
            /// this setter exists even though it throws. Serializing works, but deserializing XML
            /// that contains LevDato fails. The value keeps only year, month and day and drops the
            /// time. FixNullStrings sees this as a writable string, but the getter never returns
            /// null, so the throwing setter is never reached.
            /// </summary>
            [XmlElement("LevDato")]
            public string LevDatoFormatted
            {
                get
                {
                    return LevDato.ToString("yyyy-MM-dd");
                }
                set { throw new NotSupportedException(); }
            }

            public int Opprinelse { get; set; }
            public string Referanse { get; set; }
            public string UnikID { get; set; }
            public bool PakkseddelMottatt { get; set; }
            public string TransportMelding { get; set; }
            public string TransportCode { get; set; }
            public string TransportCodeLocalized { get; set; }
            public string CustomerNumber { get; set; }
            public string KB1 { get; set; }
            public string KB2 { get; set; }
            public string Fase { get; set; }
            public GrossistProsjektInfo GrossistProsjekt { get; set; }
            public string GrossistProsjektTekst { get; set; }
            public GrossistLagerInfo GrossistLager { get; set; }

            /// <summary>
            /// Written as a Varer element holding one BestillingVare element per item. The
            /// constructor starts the array with one empty item, so a new order serializes one
            /// blank line unless Varer is replaced.
            /// </summary>
            [XmlArray("Varer")]
            [XmlArrayItem("BestillingVare")]
            public BestillingVare[] Varer { get; set; }

            public OrderInfo()
            {
                GrossistProsjekt = new GrossistProsjektInfo();
                GrossistLager = new GrossistLagerInfo();
                Varer = new[] { new BestillingVare() };
            }

            /// <summary>
            /// GrossistProsjekt and GrossistLager may be null. Varer and every item in it must not
            /// be, or the loop throws a NullReferenceException.
            /// </summary>
            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
                GrossistProsjekt?.PrepareStringValues();
                GrossistLager?.PrepareStringValues();
                foreach (var varer in Varer)
                {
                    varer.PrepareStringValues();
                }
            }
        }

        public class BestillingVare
        {
            public int IdBestilling { get; set; }
            public string VareNummer { get; set; }
            public int FR_Grossist { get; set; }
            public string Beskrivelse { get; set; }
            public string Enhet { get; set; }
            public string Enhet2 { get; set; }
            public double Pris { get; set; }
            public double MVASats { get; set; }
            public double Antall { get; set; }
            public int Mottatt { get; set; }
            public double Antallbruk { get; set; }
            public int Lagersted { get; set; }
            public double RestAntall { get; set; }
            public double BestillingsEnhet { get; set; }
            public string VareNummer2 { get; set; }
            public string VareGruppe { get; set; }
            public double KostPris { get; set; }
            public string URL { get; set; }
            public int LinjeNummer { get; set; }
            public double AntallPakkseddel { get; set; }
            public string OriginalVareNummer { get; set; }

            /// <summary>
            /// Only null strings are filled in; numeric fields keep whatever they hold, zero by
            /// default.
            /// </summary>
            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
            }
        }

        public class GrossistLagerInfo
        {
            public int IdGrossistLager { get; set; }
            public int FR_Grossist { get; set; }
            public string IdBaksystem { get; set; }
            public string IdFraGrossist { get; set; }
            public int LagerType { get; set; }
            public string Adresse1 { get; set; }
            public string Gatenummer { get; set; }
            public string Adresse2 { get; set; }
            public string PostNummer { get; set; }
            public string PostSted { get; set; }
            public string KundeNr { get; set; }
            public string Navn { get; set; }

            /// <summary>
            /// The warehouse and project parts have no nested objects, so fixing their own strings
            /// is all their PrepareStringValues does.
            /// </summary>
            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
            }
        }

        public class GrossistProsjektInfo
        {
            public int IdGrossistProsjekt { get; set; }
            public int FR_Grossist { get; set; }
            public string IdBaksystem { get; set; }
            public string IdFraGrossist { get; set; }
            public string Navn { get; set; }
            public bool Hovedavtale { get; set; }
            public string KundeNr { get; set; }
            public string Adresse1 { get; set; }
            public string Gatenummer { get; set; }
            public string Adresse2 { get; set; }
            public string Postnummer { get; set; }
            public string PostSted { get; set; }

            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
            }
        }

        public class GrossistFtpInfo
        {
            public int IdGrossistFTP { get; set; }
            public string Navn { get; set; }
            public string KundeNr { get; set; }
            public string BrukerID { get; set; }
            public string Passord { get; set; }
            public string Katalog { get; set; }
            public int FR_Filformat { get; set; }
            public string KatalogPakkseddel { get; set; }
            public string VSKundeNr { get; set; }
            public string VSBrukerID { get; set; }
            public string VSPassord { get; set; }
            public string VSKommando { get; set; }
            public int FR_Filformat_VS { get; set; }
            public int FR_Filformat_Pakkseddel { get; set; }
            public bool PakkseddelTillatt { get; set; }
            public string Filprefiks { get; set; }
            public bool KundeNrTilProsjekt { get; set; }
            public int KundeRefInnhold { get; set; }
            public bool PakkseddelMottaBestillt { get; set; }
            public bool BestillingVisBudbil { get; set; }
            public GrossistInfo Grossist { get; set; }
            public string VSServerIP { get; set; }
            public string ServerIP { get; set; }


            public GrossistFtpInfo()
            {
                Grossist = new GrossistInfo();
            }

            /// <summary>
            /// Grossist is called without a null check. The constructor supplies an instance, but
            /// assigning null later makes this throw.
            /// </summary>
            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
                Grossist.PrepareStringValues();
            }
        }

        public class GrossistInfo
        {
            public int ID_Grossist { get; set; }
            public int VareNrType { get; set; }
            public string Navn { get; set; }
            public string IdBaksystem { get; set; }
            public string Kategori { get; set; }
            public string OrgNummer { get; set; }
            public string ePostAdresse { get; set; }

            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
            }
        }

        public class InstillingerInfo
        {
            public string FirmaNavn { get; set; }
            public string OrgNummer { get; set; }
            public string InstallasjonsGUID { get; set; }
            public string AvdAdresse1 { get; set; }
            public string AvdGateNummer { get; set; }
            public string AvdAdresse2 { get; set; }
            public string AvdPostnr { get; set; }
            public string AvdPoststed { get; set; }
            public string AnsattGUID { get; set; }
            public string AnsattNavn { get; set; }
            public string AnsattTlf { get; set; }
            public string AnsattEmail { get; set; }
            public string AnsattAvdNavn { get; set; }
            public string LanguageCode { get; set; }
            public string LanguageCode2 { get; set; }

            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
            }
        }

        public class LabelsInfo
        {
            public string PurchaseOrderFrom { get; set; }
            public string Department { get; set; }
            public string CustomerNumber { get; set; }
            public string OrderedBy { get; set; }
            public string PersonInCharge { get; set; }
            public string PersonInChargeValue { get; set; }
            public string OrderNumber { get; set; }
            public string OrderNumberValue { get; set; }
            public string DeliveryInformation { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
            public string LabelMarking { get; set; }
            public string Project { get; set; }
            public string DeliveryDate { get; set; }
            public string DeliveryDateValue { get; set; }
            public string ArticleNumber { get; set; }
            public string Description { get; set; }
            public string Quantity { get; set; }
            public string Unit { get; set; }
            public string CurrentDate { get; set; }

            /// <summary>
            /// Every label field is a string, so after this call none of them is null.
            /// </summary>
            public void PrepareStringValues()
            {
                PurchaseOrderRequest.FixNullStrings(this);
            }
        }
    }
}

using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Business rules for job notes on orders and quotes: sorted listing, soft or hard delete, save
    /// with splitting of long text, and entity/model mapping.
    /// </summary>
    public class DescriptionManager : IDescriptionManager
    {
        public const char SplitSeparator = ' ';
        private readonly IDescriptionRepository _descriptionRepository;
        private readonly IDescriptionListViewRepository _descriptionListViewRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        protected ISettingsManager SettingsManager { get; }

        public DescriptionManager(IDescriptionRepository descriptionRepository, ISettingsManager settingsManager,
                                  IOrderRepository orderRepository, IDescriptionListViewRepository descriptionListViewRepository,
                                  IQuoteOrderRepository quoteOrderRepository)
        {
            _descriptionRepository = descriptionRepository;
            _descriptionListViewRepository = descriptionListViewRepository;
            SettingsManager = settingsManager;
            _orderRepository = orderRepository;
            _quoteOrderRepository = quoteOrderRepository;
        }

        /// <summary>
        /// Gets the descriptions for the order and sorts them based on criteria
        /// </summary>
        /// <param name="orderId">the order id</param>
        /// <param name="sortingId">the sorting id</param>
        /// <param name="sortingOrder">the sorting order</param>
        /// <returns>a sorted enumerable</returns>
        public IEnumerable<VDescriptionList> GetDescriptionsForOrder(int orderId, SortingFieldId sortingId, SortingOrder sortingOrder)
        {
            //Query the descriptions and sort them
            var query = _descriptionListViewRepository.Get(desc => desc.OrdreNummer == orderId);
            return GetDescriptionList(query, sortingId, sortingOrder);
        }

        /// <summary>
        /// Gets the descriptions for the quotes and sorts them based on criteria
        /// </summary>
        /// <param name="quoteId"></param>
        /// <param name="sortingId">the sorting id</param>
        /// <param name="sortingOrder">the sorting order</param>
        /// <returns>a sorted enumerable</returns>
        public IEnumerable<VDescriptionList> GetDescriptionsForQuotes(int quoteId, SortingFieldId sortingId, SortingOrder sortingOrder)
        {
            //Query the descriptions and sort them
            var query = _descriptionListViewRepository.Get(desc => desc.FR_QuoteOrder == quoteId);
            return GetDescriptionList(query, sortingId, sortingOrder);
        }

        /// <summary>
        /// Only date and text sorting are supported; any other sort id returns the query unsorted.
        /// </summary>
        private IEnumerable<VDescriptionList> GetDescriptionList(IEnumerable<VDescriptionList> query, SortingFieldId sortingId,
                                                      SortingOrder sortingOrder)
        {
            var sortExpressions = new List<OrderByExpression<VDescriptionList>>();

            var ascending = SortingOrder.Ascending.Equals(sortingOrder);
            switch (sortingId)
            {
                case SortingFieldId.DescriptionList_Date:
                    sortExpressions.Add(new OrderByExpression<VDescriptionList>(o => o.Dato, ascending));
                    break;
                case SortingFieldId.DescriptionList_Text:
                    sortExpressions.Add(new OrderByExpression<VDescriptionList>(o => o.Tekst, ascending));
                    break;
            }

            foreach (var sortExpression in sortExpressions)
            {
                // The key selector is compiled and applied in memory, so the sort runs on the
                // enumerable, not in the repository query.
                var keySelector = ((Expression<Func<VDescriptionList, object>>)sortExpression.Expression).Compile();
                query = sortExpression.Ascending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
            }

            return query;
        }

        public void Delete(int descriptionModelIdBeskr)
        {
            // FindById runs before the id check, so the lookup happens for both branches.
            var description = _descriptionRepository.FindById(descriptionModelIdBeskr);
            int orderId = description.OrdreNummer;
            // Negative ids are treated as newly added notes and removed outright; other notes are
            // only flagged as deleted and their order marked changed.
            if (descriptionModelIdBeskr < 0)
            {
                //Delete newly added descriptions directly without a marker
                _descriptionRepository.Remove(description);
            }
            else
            {
                description.Slettet = 1;
                description.EndretDatoDate = DateTime.Now;
                //we need to mark the parent entity as modified
                if (orderId > 0)
                {
                    _orderRepository.MarkOrderAsChanged(orderId);
                }
                else if (description.FR_QuoteOrder > 0)
                {
                    _quoteOrderRepository.MarkQuoteAsChanged(description.FR_QuoteOrder);
                }
                _descriptionRepository.Update(description);
            }
        }
        public static void MapToModel(Beskrivelse entity, DescriptionModel model)
        {
            model.DescriptionId = entity.IdBeskr;
            model.OrderNumber = entity.OrdreNummer;
            model.Date = entity.DatoDate;
            model.Text = entity.Tekst;
            // Integer flags map to bool as "greater than zero".
            model.Internal = entity.Intern > 0;
            model.Personal = entity.FR_Ansatt > 0;
            model.QuoteOrderId = entity.FR_QuoteOrder;
            model.InstallationId = entity.FR_Installation;
            model.Kb1 = entity.KB1;
            model.Kb2 = entity.KB2;
            model.Phase = entity.Fase;
        }

        public static void MapToEntity(DescriptionModel model, Beskrivelse entity, Settings settings)
        {
            entity.IdBeskr = model.DescriptionId;
            entity.OrdreNummer = model.OrderNumber;
            // The date is only recalculated when the day changes, so editing other fields keeps
            // the stored time.
            if (entity.DatoDate.Date != model.Date.Date)
            {
                // date only chosen => if we add time, sorting is better
                entity.DatoDate = CalculateDate(model.Date);
            }
            entity.Tekst = model.Text;
            entity.Intern = model.Internal ? 1 : 0;
            // Personal notes record the current employee id from settings; non-personal notes
            // store 0.
            entity.FR_Ansatt = model.Personal ? settings.IdAns : 0;
            entity.FR_QuoteOrder = model.QuoteOrderId;
            // Null text fields are stored as empty strings.
            entity.KB1 = model.Kb1 ?? string.Empty;
            entity.KB2 = model.Kb2 ?? string.Empty;
            entity.Fase = model.Phase ?? string.Empty;
            entity.FR_Installation = model.InstallationId;
        }

        public VDescriptionList GetVDescriptionList(int descriptionId)
        {
            return _descriptionListViewRepository.FirstOrDefault(x => x.IdBeskr == descriptionId);
        }

        public DescriptionModel GetFirstDescriptionForOrder(int orderId)
        {
            var firstDescriptionEntity = _descriptionRepository.FirstOrDefault(m => m.OrdreNummer == orderId);
            // Returns null when the order has no notes.
            if (firstDescriptionEntity == null) return null;

            var descriptionModel = new DescriptionModel();
            MapToModel(firstDescriptionEntity, descriptionModel);
            return descriptionModel;
        }

        public DescriptionModel GetFirstDescriptionForQuote(int quoteId)
        {
            var firstDescriptionEntity = _descriptionRepository.FirstOrDefault(m => m.FR_QuoteOrder == quoteId);
            if (firstDescriptionEntity == null) return null;

            var descriptionModel = new DescriptionModel();
            MapToModel(firstDescriptionEntity, descriptionModel);
            return descriptionModel;
        }

        public DescriptionModel GetDescription(int descriptionId)
        {
            // Unlike the first-note lookups, a missing id is not checked before mapping.
            var retDB = _descriptionRepository.FindById(descriptionId);
            var description = new DescriptionModel();
            MapToModel(retDB, description);
            return description;
        }

        /// <summary>
        /// Saves a Context note by splitting it up if its too long.
        /// </summary>
        /// <param name="descriptionModel">description model to save</param>
        public IEnumerable<int> SaveDescription(DescriptionModel descriptionModel)
        {
            AssertDescription(descriptionModel);
            var settings = SettingsManager.GetSettings();

            var isDescriptionLimitActive = settings.EnBeskrivelse;
            var descriptionTextMaxLength = settings.BeskrivelseLengde;

            var installationId = descriptionModel.InstallationId;
            if (installationId == 0)
            {
                // A note with no installation inherits the installation of its order; a quote note
                // keeps 0.
                installationId = descriptionModel.OrderNumber > 0 ? _orderRepository.GetOrder(descriptionModel.OrderNumber).FRInstallation : 0;
            }

            // When the limit is active the text can never exceed maxLength, so splitting only
            // happens when the limit is off.
            if (isDescriptionLimitActive && descriptionModel.Text.Length > descriptionTextMaxLength)
            {
                throw new ArgumentOutOfRangeException("Text");
            }

            var descriptionIds = new List<int>();

            //Save the description
            if (descriptionModel.DescriptionId == 0)
            {
                int seconds = 0;
                // SplitText runs even when the limit is inactive; a maxLength from settings of
                // zero or less keeps the text in one piece.
                foreach (var text in SplitText(descriptionModel.Text, descriptionTextMaxLength))
                {
                    var description = new Beskrivelse();
                    MapToEntity(descriptionModel, description, settings);
                    description.Tekst = text;
                    // Each piece gets one more second than the one before, so pieces sorted by
                    // date keep their original order.
                    description.DatoDate = description.DatoDate.AddSeconds(seconds++);
                    description.EndretDatoDate = DateTime.Now;
                    // The id is taken before Create, once per piece, so every piece gets its own
                    // id.
                    description.IdBeskr = _descriptionRepository.GetNextId();
                    description.FR_Installation = installationId;
                    _descriptionRepository.Create(description);

                    //last added description, sets the new id
                    descriptionModel.DescriptionId = description.IdBeskr;
                    descriptionIds.Add(description.IdBeskr);
                }
            }
            else
            {
                // An existing note is updated in place and never split, whatever its length.
                var description = _descriptionRepository.FindById(descriptionModel.DescriptionId);
                MapToEntity(descriptionModel, description, settings);
                description.EndretDatoDate = DateTime.Now;
                _descriptionRepository.Update(description);
                descriptionIds.Add(descriptionModel.DescriptionId);
            }

            // The parent is marked changed after the save; AssertDescription guarantees exactly
            // one of order or quote is set.
            if (descriptionModel.OrderNumber > 0)
            {
                _orderRepository.MarkOrderAsChanged(descriptionModel.OrderNumber);
            }
            else if (descriptionModel.QuoteOrderId > 0)
            {
                _quoteOrderRepository.MarkQuoteAsChanged(descriptionModel.QuoteOrderId);
            }

            return descriptionIds;
        }

        public void AssertDescription(DescriptionModel descriptionModel)
        {
            if (descriptionModel == null)
            {
                throw new ArgumentNullException("descriptionModel");
            }
            // Exactly one parent is allowed: both zero or both set is rejected.
            if ((descriptionModel.OrderNumber == 0 && descriptionModel.QuoteOrderId == 0) || (descriptionModel.OrderNumber != 0 && descriptionModel.QuoteOrderId != 0))
            {
                throw new ArgumentException("Description Id Inconsistency");
            }

        }

        /// <summary>
        /// A midnight time is read as a date-only pick and gets the current time of day added; any
        /// other time is kept unchanged.
        /// </summary>
        private static DateTime CalculateDate(DateTime date)
        {
            //change only if the hour is set to '00' and the minute/seconds are 0 (erfand dass standardzeit ist)
            if (date.Hour != 0 || date.Minute != 0 || date.Second != 0)
            {
                // Geändert von der Ergänzung wir nur die Zeit hinzugefügt wenn die Zeit nicht bereits angegeben wurde.
                return date;
            }
            var now = DateTime.Now;
            date = new DateTime(date.Year, date.Month, date.Day, now.Hour, now.Minute, now.Second);

            return date;
        }

        /// <summary>
        /// Splits text to pieces with max. characters 
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="maxLength">Maxlength of String.</param>
        /// <returns>list of strings</returns>
        /// <remarks>
        /// checks for lastindexof(' ‘) and splits not harshly in the middle of a word in case of space character.
        /// </remarks>
        public List<string> SplitText(string text, int maxLength)
        {
            var result = new List<string>();
            var startIndex = 0;
            // Each pass emits one piece of at most maxLength chars; the split space itself is
            // dropped. Example: "aaa bbb ccc" with maxLength 5 gives "aaa", "bbb", "ccc". A
            // maxLength of zero or less returns the whole text as one piece.
            while (maxLength > 0 && startIndex + maxLength < text.Length) // while the needed length is not reached of the string
            {
                // start to a maximum of 100 chars before and checks from that point for space charachter
                var splitCharIndex = text.Substring(startIndex, maxLength).LastIndexOf(SplitSeparator);
                if (splitCharIndex > -1)
                {
                    result.Add(text.Substring(startIndex, splitCharIndex)); // add between x chars max 100
                    startIndex = startIndex + splitCharIndex + 1;
                    // Keeps the final Substring(startIndex) call in range; with this clamp the
                    // last piece is the final character rather than an empty string.
                    if (startIndex >= text.Length)
                    {
                        // Adding something like -> " " + 100 chars + "" should not be occurred => decrease with substring length
                        startIndex = text.Length - 1;
                    }
                }
                else
                {
                    // No space in the window, so the word is cut hard at maxLength.
                    result.Add(text.Substring(startIndex, maxLength));
                    // append this fragment to the list
                    startIndex = startIndex + maxLength;
                }
            }
            // add the last fragment
            result.Add(text.Substring(startIndex));

            return result;
        }

    }
}

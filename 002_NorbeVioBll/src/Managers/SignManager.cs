/*
 * Saves and reads back user and customer signatures for orders, checklists and quotes, with the
 * SignatureType of each request choosing the kind. SaveSignature passes a SignatureModel to the
 * matching update helper. That helper copies the bytes, the date and, for customers, the name and
 * the no-signature reason id onto the record, then saves it. For orders and checklists it also
 * flags the owning order as changed. GetSignatureModel works the other way: it builds a model only
 * when the stored record shows a signature, then stamps the requested type on it. The fixed reason
 * list maps stored ids back to localized picker entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    public class SignManager : ISignManager
    {
        private readonly IOrderRepository _orderRepository;
        /// <summary>
        /// Not readonly because SetChecklistRepository can replace it, and every later checklist
        /// read and save uses whichever repository was set last.
        /// </summary>
        private IChecklistRepository _checklistRepository;
        private readonly IQuoteOrderManager _quoteOrderManager;
        private readonly IChecklistTypeRepository _checklistTypeRepository;
        private readonly IChecklistListViewRepository _checklistListViewRepository;

        /// <summary>
        /// The ids 1 to 3 are what gets written to the reason fields; 0 is stored when no reason is
        /// chosen and matches no entry here.
        /// </summary>
        private readonly List<NoSignatureReasonModel> _noSignatureReasonsForPicker = new List<NoSignatureReasonModel>
        {
            new NoSignatureReasonModel(SharedStrings.Signature_NoSignReasonLater, 1),
            new NoSignatureReasonModel(SharedStrings.Signature_NoSignReasonNotPresent, 2),
            new NoSignatureReasonModel(SharedStrings.Signature_NoSignReasonRefused, 3)
        };

        public SignManager(IOrderRepository orderRepository,
                           IChecklistRepository checklistRepository,
                           IQuoteOrderManager quoteOrderManager,
                           IChecklistTypeRepository checklistTypeRepository,
                           IChecklistListViewRepository checklistListViewRepository)
        {
            _orderRepository = orderRepository;
            _checklistRepository = checklistRepository;
            _quoteOrderManager = quoteOrderManager;
            _checklistTypeRepository = checklistTypeRepository;
            _checklistListViewRepository = checklistListViewRepository;
        }

        /// <summary>
        /// Swaps the repository used by UpdateChecklistBySignatureModel and
        /// GetChecklistSignatureModel from this call on.
        /// </summary>
        public void SetChecklistRepository(IChecklistRepository checklistRepository)
        {
            _checklistRepository = checklistRepository;
        }

        public List<NoSignatureReasonModel> GetNoSignatureReasonsForPicker()
        {
            // Returns the shared list itself, so a caller that changes it also changes the reason
            // lookups made when reading signatures back.
            return _noSignatureReasonsForPicker;
        }

        public void SaveSignature(SignatureModel model)
        {
            // A SignatureType outside these five values passes every branch and nothing is saved.
            if (model.SignatureType == SignatureType.Order_User || model.SignatureType == SignatureType.Order_Customer)
            {
                UpdateOrderBySignatureModel(model);
            }
            else if (model.SignatureType == SignatureType.Checklist_User || model.SignatureType == SignatureType.Checklist_Customer)
            {
                UpdateChecklistBySignatureModel(model);
            }
            else if (model.SignatureType == SignatureType.Quote_Customer)
            {
                UpdateQuoteBySignatureModel(model);
            }
        }

        private void UpdateChecklistBySignatureModel(SignatureModel model)
        {
            var checklist = _checklistRepository.FindById(model.EntityId);

            // The two checks are separate ifs, but a model carries one type, so only one side of
            // the checklist is written per call.
            if (model.SignatureType == SignatureType.Checklist_User)
            {
                checklist.Signatur = model.SignatureBytes;
                checklist.SignatureDateUser = model.SigningDate;
            }

            if (model.SignatureType == SignatureType.Checklist_Customer)
            {
                checklist.SignaturKunde = model.SignatureBytes;
                checklist.SignaturNavnKunde = model.CustomerName;
                // A missing reason becomes 0, so saving a drawn signature clears any earlier
                // reason; choosing "refused" stores 3.
                checklist.Kundesignaturnonereason = model.NoSignatureReason?.Id ?? 0;
                checklist.SignatureDateCustomer = model.SigningDate;
            }

            // Endret is set to 1 on every save, so the flag is written in the same update as the
            // signature.
            checklist.Endret = 1;

            _checklistRepository.Update(checklist);

            // The parent order is flagged through the checklist's own Ordrenummer, not through the
            // checklist id held in EntityId.
            _orderRepository.MarkOrderAsChanged(checklist.Ordrenummer);
        }

        private void UpdateOrderBySignatureModel(SignatureModel model)
        {
            var order = _orderRepository.GetOrder(model.EntityId);

            if (model.SignatureType == SignatureType.Order_User)
            {
                order.Signatur = model.SignatureBytes;
                order.SignatureDateUser = model.SigningDate;
            }

            if (model.SignatureType == SignatureType.Order_Customer)
            {
                order.SignaturKunde = model.SignatureBytes;
                order.SignaturNavnKunde = model.CustomerName;
                // Same rule as for checklists: no reason stores 0, and a chosen reason stores its
                // id.
                order.KundeSignaturNoneReason = model.NoSignatureReason == null ? 0 : model.NoSignatureReason.Id;
                order.SignatureDateCustomer = model.SigningDate;
            }

            _orderRepository.Update(order);

            // Here EntityId is the order id itself, so the same id is both updated and flagged.
            _orderRepository.MarkOrderAsChanged(model.EntityId);
        }

        /// <summary>
        /// Returns null when the record is missing, has no signature on the requested side, or the
        /// type has no case below.
        /// </summary>
        public SignatureModel GetSignatureModel(int contextEntityId, SignatureType contextSignatureType)
        {
            SignatureModel returnValue = null;

            switch (contextSignatureType)
            {
                case SignatureType.Checklist_Customer:
                    returnValue = GetChecklistSignatureModel(contextEntityId, false);
                    break;
                case SignatureType.Checklist_User:
                    returnValue = GetChecklistSignatureModel(contextEntityId, true);
                    break;
                case SignatureType.Order_Customer:
                    returnValue = GetOrderSignatureModel(contextEntityId, false);
                    break;
                case SignatureType.Order_User:
                    returnValue = GetOrderSignatureModel(contextEntityId, true);
                    break;
                case SignatureType.Quote_Customer:
                    returnValue = GetQuoteSignatureModel(contextEntityId);
                    break;
            }

            // The type is applied here rather than in each helper, and it overwrites whatever type
            // the quote's stored model carried.
            if (returnValue != null)
            {
                returnValue.SignatureType = contextSignatureType;
            }

            return returnValue;
        }

        private SignatureModel GetQuoteSignatureModel(int contextEntityId)
        {
            var model = _quoteOrderManager.GetQuoteOrder(contextEntityId);

            // Hands back the quote's stored CustomerSignature object as is; when it is null,
            // GetSignatureModel also returns null.
            return model.CustomerSignature;
        }

        private SignatureModel GetOrderSignatureModel(int contextEntityId, bool usersSignature)
        {
            Ordre order = _orderRepository.FindById(contextEntityId);
            if (order != null)
            {
                // The user side counts as signed only when it has a date. The customer side also
                // counts as signed with just a non-zero reason: reason 3 with no date still yields
                // a model.
                var hasSignatureUser = order.SignatureDateUser != null && usersSignature;
                var hasSignatureCustomer = (order.SignatureDateCustomer != null ||
                                            order.KundeSignaturNoneReason != 0) && usersSignature == false;

                if (hasSignatureUser || hasSignatureCustomer)
                {
                    // For the user side the date is always set here, so the DateTime.Now fallback
                    // is not reached. For a customer with only a reason, GetValueOrDefault gives
                    // DateTime.MinValue. The reason is looked up for both sides; id 0 finds
                    // nothing and gives null.
                    return new SignatureModel
                    {
                        SignatureBytes = usersSignature ? order.Signatur : order.SignaturKunde,
                        SigningDate = hasSignatureUser ? order.SignatureDateUser ?? DateTime.Now : order.SignatureDateCustomer.GetValueOrDefault(),
                        NoSignatureReason = _noSignatureReasonsForPicker.FirstOrDefault(model => model.Id == order.KundeSignaturNoneReason),
                        CustomerName = order.SignaturNavnKunde,
                        EntityId = contextEntityId
                    };
                }
            }

            return null;
        }

        private SignatureModel GetChecklistSignatureModel(int contextEntityId, bool usersSignature)
        {
            // Mirrors GetOrderSignatureModel field for field, reading from the checklist
            // repository currently set.
            SluttReg checklist = _checklistRepository.FindById(contextEntityId);
            if (checklist != null)
            {
                var hasSignatureUser = checklist.SignatureDateUser != null && usersSignature;
                var hasSignatureCustomer = (checklist.SignatureDateCustomer != null ||
                                            checklist.Kundesignaturnonereason != 0) && usersSignature == false;

                if (hasSignatureUser || hasSignatureCustomer)
                {
                    // Bytes come from Signatur for the user and SignaturKunde for the customer;
                    // the date and reason follow the same rules as for orders.
                    return new SignatureModel
                    {
                        SignatureBytes = usersSignature ? checklist.Signatur : checklist.SignaturKunde,
                        SigningDate = hasSignatureUser ? checklist.SignatureDateUser ?? DateTime.Now : checklist.SignatureDateCustomer.GetValueOrDefault(),
                        NoSignatureReason = _noSignatureReasonsForPicker.FirstOrDefault(model => model.Id == checklist.Kundesignaturnonereason),
                        CustomerName = checklist.SignaturNavnKunde,
                        EntityId = contextEntityId
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Prefers the label text stored on the checklist's type and falls back to a localized
        /// format filled with the checklist's display name.
        /// </summary>
        public string GetChecklistSignatureLabel(int checklistId, bool usersSignature)
        {
            try
            {
                var checklist = _checklistListViewRepository.FindById(checklistId);
                // The list-view record supplies the type id through FR_SluttKontrollType; the
                // label text is kept on the type, not on the checklist.
                var checklistType = _checklistTypeRepository.FindById(checklist.FR_SluttKontrollType);
                if (usersSignature)
                {
                    // Null and empty type text are treated alike, so an empty SignaturTekstBruker
                    // still gets the formatted default.
                    return string.IsNullOrEmpty(checklistType.SignaturTekstBruker)
                        ? string.Format(SharedStrings.Signature_SignatureLabelChecklistUser, checklist.ChecklistDisplayName)
                        : checklistType.SignaturTekstBruker;
                }
                else
                {
                    return string.IsNullOrEmpty(checklistType.SignaturTekstKunde)
                        ? string.Format(SharedStrings.Signature_SignatureLabelChecklistCustomer, checklist.ChecklistDisplayName)
                        : checklistType.SignaturTekstKunde;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a lookup that throws or a null record dereferenced above,
                // gives an empty label instead of an exception.
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the order and checklist paths, this updates no order-changed flag; the quote
        /// manager's save is the only write.
        /// </summary>
        private void UpdateQuoteBySignatureModel(SignatureModel model)
        {
            var id = model.EntityId;

            var quoteOrder = _quoteOrderManager.GetQuoteOrder(id);

            // The caller's model object is stored as the quote's customer signature, so
            // GetQuoteSignatureModel later returns that same stored model.
            quoteOrder.CustomerSignature = model;
            quoteOrder.SignatureDate = model.SigningDate;

            _quoteOrderManager.SaveQuoteOrderModel(quoteOrder);
        }
    }
}

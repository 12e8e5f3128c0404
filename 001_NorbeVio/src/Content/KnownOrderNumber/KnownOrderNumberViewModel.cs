/*
 * A screen where the user enters an order number to check it against the back end. The Verify
 * command sends the entered text through the sync manager. A successful reply's text is
 * deserialized as XML into a verification model and passed, with the entered number, to the result
 * screen. If the call does not succeed, or the try block throws, the failure is logged and an
 * error dialog is shown. On initialization the title is set and, when LastUsedId is nonzero, the
 * matching baksystem id is fetched from the order manager.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Interfaces;
using System.Xml.Serialization;
using System.IO;
using NorbeVio.Bll.Models;
using NorbeVio.Content.KnownOrderNumberResult;
using NorbeVio.Sync;
using System;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Validation;

namespace NorbeVio.Content.KnownOrderNumber
{
    /// <summary>
    /// KnownOrderNumber view model.
    /// </summary>
    public class KnownOrderNumberViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ISyncManager _syncManager;
        private readonly IOrderManager _orderManager;

        private int _lastUsedId;
        private string _lastUsedIdBaksystem;
        private bool _hasLastUsedId;

        #region Properties

        public int LastUsedId
        {
            get { return _lastUsedId; }
            set { SetField(ref _lastUsedId, value); }
        }

        public string LastUsedIdBaksystem
        {
            get { return _lastUsedIdBaksystem; }
            set { SetField(ref _lastUsedIdBaksystem, value); }
        }

        public bool HasLastUsedId
        {
            get { return _hasLastUsedId; }
            set { SetField(ref _hasLastUsedId, value); }
        }

        public Validatable<string> OrderNumberText { get; }
        public ICommand VerifyCommand { get; }

        #endregion

        public KnownOrderNumberViewModel(MenuController menuController, ISyncManager syncManager, IOrderManager orderManager)
            : base(menuController)
        {
            _syncManager = syncManager;
            _orderManager = orderManager;
            // The order number text carries a null-or-empty rule.
            OrderNumberText = new Validatable<string>().AddRule(new IsNotNullOrEmptyRule<string>());
            VerifyCommand = new CustomCommand(Verify);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            Title = SharedStrings.KnownOrderNumber_Title;

            // Zero means there is no last-used id, so the baksystem lookup is skipped.
            if (LastUsedId != 0)
            {
                LastUsedIdBaksystem = _orderManager.GetIdBaksystem(LastUsedId);
            }
        }

        private async Task Verify()
        {
            IsBusy = true;

            var result = await _syncManager.VerifyOrderNumber(OrderNumberText.Value);

            // The busy flag covers only the network call and is cleared before the reply is
            // parsed.
            IsBusy = false;

            if (result.GetSyncResultCode().Equals(SyncResultEnum.Success))
            {
                try
                {
                    VerificationXmlModel verification;
                    // Parsing runs inside the try, so malformed XML from an otherwise successful
                    // reply falls through to the error path below.
                    XmlSerializer xmlserializer = new XmlSerializer(typeof(VerificationXmlModel));
                    using (TextReader reader = new StringReader(result.ResultText))
                    {
                        verification = (VerificationXmlModel)xmlserializer.Deserialize(reader);
                    }

                    var navigationData = new KnownOrderNumberResultViewModel.NavigationData(verification, OrderNumberText.Value);
                    await Navigation.NavigateToAsync<KnownOrderNumberResultViewModel, KnownOrderNumberResultViewModel.NavigationData>(navigationData);
                    // Returning here skips the error dialog; execution reaches the code after the
                    // if only on a non-success code or an exception inside the try.
                    return;
                }
                catch (Exception e)
                {
                    // The exception is logged only at debug level and not rethrown.
                    Logger.Debug("Xml deserialization failed with exception: " + e.Message + " \nStackTrace:\n " + e.StackTrace);
                }
            }

            // A null formatted error becomes empty, so the log line and the check below treat both
            // cases alike.
            var errorText = result.GetFormattedErrorText() ?? string.Empty;

            Logger.Info(string.Format("VerifyOrderNumber failed (OrderId : {0}, Error : {1}, {2}",
                                      OrderNumberText, errorText, result.ErrorText ?? ""));

            // When the result supplies no formatted error text, the generic sync-failure message
            // is shown instead.
            if (string.IsNullOrEmpty(errorText))
            {
                errorText = SharedStrings.Sync_FailedMessage;
            }

            await Dialog.ShowMessage(errorText);
        }
    }
}

/*
 * The details screen for a service task item, built on the shared item details base.
 * Initialization sets the title from the installation, primes the discrepancy view model from the
 * item model and, in history mode, builds history rows. The picture command either opens the
 * stored picture or takes a new photo, then navigates to a picture screen. That screen's result
 * returns through ReactivateAsync, which updates the model's picture fields. State changes and
 * discrepancy picks are linked so that leaving the Discrepancy state resets the discrepancy, and
 * any pick refreshes the text and list item size.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Content.ChecklistItemDetails.States;
using NorbeVio.Content.CommonItemContent;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.CommonItemDetails
{
    public class CommonItemServiceTaskDetailsViewModel : CommonItemDetailsViewModel,
        IAcceptsResult<DocumentViewBaseViewModel.ScreenResult>
    {
        private readonly IInstallationManager _installationManager;
        private readonly IFileRepository _fileRepository;

        public ICommand PictureCommand { get; set; }

        public CommonItemServiceTaskDetailsViewModel(ITakePictureService takePictureService,
            IFileManager fileManager,
            IInstallationManager installationManager,
            IFileRepository fileRepository) : base(takePictureService, fileManager)
        {
            _installationManager = installationManager;
            _fileRepository = fileRepository;
            // The async lambda is awaited inside the command, so picture handling runs to
            // completion in order.
            PictureCommand = new CustomCommand(async () => await OnPictureCommand());

            // This is subscribed for the instance's lifetime and removed again in OnUnsubscribe.
            DiscrepancyViewModel.DiscrepancyChanged += OnItemDiscrepancyChanged;
        }


        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();

            // Context is expected to be NavigationDataServiceTask. The title falls back to the
            // shared "Service Tasks" string when the installation is missing or has no equipment
            // name.
            var installation = _installationManager.GetInstallationById(((NavigationDataServiceTask)Context).InstallationId);
            Title = installation?.EquipmentName ?? LocalizedStrings.SharedStrings.Service_Tasks;

            DiscrepancyViewModel.Init(Context.CommonItemContent.Model);

            if (IsHistoryMode)
            {
                var historicalInfos = new List<HistoricalInfo>();
                var navParams = (NavigationDataServiceTask)Context;

                foreach (var serviceTaskItemModel in navParams.HistoryItems)
                {
                    // Each history entry is wrapped with the current item's discrepancy list so
                    // that its StateText can resolve the discrepancy name.
                    var commonItem = new CommonItemContentItemModel(serviceTaskItemModel, Context.CommonItemContent.Model.ServiceTaskDiscrepancyItems);

                    historicalInfos.Add(new HistoricalInfo
                    {
                        Date = serviceTaskItemModel.Date,
                        Value = commonItem.StateText,
                        MeasuringValue = serviceTaskItemModel.MeasuringValue,
                        MeasuringValueUnit = serviceTaskItemModel.Units,
                        Comment = serviceTaskItemModel.Comment
                    });
                }

                this.HistoryItems = historicalInfos;
            }

            // This is cleared only after the title, discrepancies and history are set up.
            _initialization = false;

            // All work above is synchronous, so a completed task is returned.
            return Task.FromResult(false);
        }

        private async Task OnPictureCommand()
        {
            var theContext = Context.CommonItemContent;
            DocumentViewBaseViewModel.NavigationData navState;

            // An existing picture is opened for viewing; otherwise a new photo is taken.
            if (theContext.Model.ServiceTaskHasPicture)
            {
                if (theContext.Model.ServiceTaskPicture == null)
                {
                    // The picture bytes are loaded lazily by matching the stored path and cached
                    // on the model. They stay null if no file matches.
                    theContext.Model.ServiceTaskPicture = _fileRepository.FirstOrDefault(f => f.FilePath == theContext.Model.ServiceTaskPicturePath)
                        ?.Content;
                }

                if (theContext.Model.ServiceTaskPicture != null)
                {
                    navState = new DocumentViewBaseViewModel.NavigationData(theContext.Model.ServiceTaskPicture);
                }
                else
                {
                    // The picture is flagged but its content can't be found, so no navigation
                    // happens.
                    return;
                }
            }
            else
            {
                var imageByte = await _takePictureService.TakePhoto();
                if (imageByte != null)
                {
                    // A fresh photo is marked as changed, unlike an existing picture opened for
                    // viewing.
                    navState = new DocumentViewBaseViewModel.NavigationData(imageByte.Image) { IsChanged = true };
                }
                else
                {
                    // The photo was not taken, for example because the camera was cancelled, so
                    // nothing is opened.
                    return;
                }
            }

            await Navigation.NavigateToAsync<DocumentPictureContentViewModel, DocumentViewBaseViewModel.NavigationData>(navState);
        }

        /// <summary>
        /// This receives the picture screen's result. Delete clears the picture and flags it as
        /// changed. Save applies new content only when the screen reports a change. A null result,
        /// or one with neither flag, leaves the model untouched but still refreshes bindings.
        /// </summary>
        public Task ReactivateAsync(NorbeVio.Content.DocumentEdit.DocumentViewBaseViewModel.ScreenResult screenResult)
        {
            var commonItem = Context.CommonItemContent;

            if (screenResult?.DeleteItem == true)
            {
                commonItem.Model.ServiceTaskPicture = null;
                commonItem.Model.ServiceTaskHasPicture = false;
                commonItem.Model.ServiceTaskPictureChanged = true;
            }
            else if (screenResult?.SaveItem == true && screenResult.IsChanged)
            {
                commonItem.Model.ServiceTaskPicture = screenResult.Content;
                commonItem.Model.ServiceTaskPictureChanged = true;
                commonItem.Model.ServiceTaskHasPicture = true;
            }
            OnPropertyChanged(nameof(HasPicture));

            Item.RaiseAllPropertiesChanged();

            return Task.FromResult(false);
        }

        /// <summary>
        /// This adds the installation for the title and the history rows. JsonIgnore keeps the
        /// history list out of JSON serialization of the navigation data.
        /// </summary>
        public class NavigationDataServiceTask : CommonItemDetailsViewModel.NavigationData
        {
            public int InstallationId { get; set; }

            [JsonIgnore]
            public List<ServiceTaskItemModel> HistoryItems { get; set; }
        }


        /// <summary>
        /// Service tasks always show the picture area.
        /// </summary>
        public override bool ServiceTaskPictureVisible
        {
            get
            {
                return true;
            }
        }


        public override int InfoMaxLength
        {
            get
            {
                return NorbeVio.Bll.Constants.MaxLength.DescriptionText;
            }
        }

        /// <summary>
        /// For an OkDiscrepancy item, selecting any state other than Discrepancy resets the
        /// discrepancy to the default id 0 and refreshes its text and list size. This happens
        /// before the base handler runs.
        /// </summary>
        protected override void OnItemStateChanged(object sender, bool goToNextItem)
        {

            if (Context.CommonItemContent.Type == ChecklistItemType.OkDiscrepancy &&
                StateViewModel is RadioChecklistItemStateViewModel radioViewModel)
            {
                var selectedItem = radioViewModel.SelectedStateModel;

                // This also covers no selected state, because a null state is not the Discrepancy
                // value.
                if (selectedItem?.State != (int)Bll.Enums.ServiceTaskState.Discrepancy)
                {
                    DiscrepancyViewModel.SetDefault();
                    Item.UpdateDiscrepancyText();
                    UpdateMasterListItemSize();
                }
            }

            // The requirement depends on the new state, so it is re-evaluated on every change.
            OnPropertyChanged(nameof(IsDiscrepancyRequired));
            base.OnItemStateChanged(sender, goToNextItem);
        }

        /// <summary>
        /// This runs when the user picks a discrepancy. The state view model and item text are
        /// reloaded so the list shows the new discrepancy.
        /// </summary>
        private void OnItemDiscrepancyChanged(object sender, int discrepancyId)
        {
            _stateViewModel.ReloadDiscrepancy();
            Item.UpdateDiscrepancyText();
            UpdateMasterListItemSize();
        }

        protected override void OnUnsubscribe()
        {
            base.OnUnsubscribe();
            // This detaches the handler added in the constructor, so the discrepancy view model no
            // longer calls back into this instance.
            DiscrepancyViewModel.DiscrepancyChanged -= OnItemDiscrepancyChanged;
        }
    }
}

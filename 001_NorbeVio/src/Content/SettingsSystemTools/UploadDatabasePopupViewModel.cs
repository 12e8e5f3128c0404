/*
 * Backs the upload-database popup by setting the navigation bar title, hiding its hamburger button
 * and holding a toggle and a text value for binding. Both commands close the popup through the
 * dialog service, and only OkCommand then passes the entered value to the callback from the
 * navigation parameters.
 */
using System;
using System.Windows.Input;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.SettingsSystemTools
{
    public class UploadDatabasePopupViewModel : NavigationContentViewModel<UploadDatabasePopupParameters>
    {
        private bool _useTicketNumber;
        private string _ticketNumber;

        public UploadDatabasePopupViewModel(MenuController menuController) : base(menuController)
        {
            NavigationBarVM.Title = SharedStrings.Settings_UploadDatabase;
            NavigationBarVM.ForceHideHamburger = true;

            CloseCommand = new CustomCommand(async () =>
            {
                await this.Dialog.ClosePopupAsync();
            });
        }

        public ICommand CloseCommand { get; }

        public bool UseTicketNumber
        {
            get => _useTicketNumber;
            set => SetField(ref _useTicketNumber, value);
        }

        public string TicketNumber
        {
            get => _ticketNumber;
            set => SetField(ref _ticketNumber, value);
        }

        public ICommand OkCommand
        {
            get
            {
                // A new command object is built each time this property is read, while
                // CloseCommand is created once in the constructor.
                return new CustomCommand(async () =>
                {
                    await this.Dialog.ClosePopupAsync();

                    // The popup is closed before the callback runs. The ticket field is passed
                    // only when UseTicketNumber is on; otherwise null is passed.
                    if (this.Context.OkCallback != null)
                        await this.Context.OkCallback.Invoke(_useTicketNumber ? _ticketNumber : null);
                });
            }
        }
    }
}

/*
 * Materials count popup that shows an article's number, description, its new and old quantities
 * and their sum. OnInitializeAsync copies these values from the parameters object in Context into
 * bindable properties. ClosePopupCommand closes the popup through Dialog.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.MaterialList
{
    public class MaterialsCountPopupViewModel : ContentViewModel<MaterialsCountPopupParameters>
    {
        private double _oldQuantity;
        private double _newQuantity;
        private string _description;
        private string _articleNumber;

        public double OldQuantity
        {
            get => _oldQuantity;
            set => SetField(ref _oldQuantity, value);
        }

        public double NewQuantity
        {
            get => _newQuantity;
            set => SetField(ref _newQuantity, value);
        }

        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }

        public string ArticleNumber
        {
            get => _articleNumber;
            set => SetField(ref _articleNumber, value);
        }

        public ICommand ClosePopupCommand { get; }

        /// <summary>
        /// Summed on every read and has no setter, so the shown quantity setters raise no change
        /// for it; with NewQuantity 3 and OldQuantity 2 it reads 5.
        /// </summary>
        public double TotalQuantity => _newQuantity + _oldQuantity;

        public MaterialsCountPopupViewModel()
        {
            ClosePopupCommand = new CustomCommand(ClosePopupCommandHandler);
        }

        protected override Task OnInitializeAsync()
        {
            ArticleNumber = Context.ArticleNumber;
            Description = Context.Description;
            NewQuantity = Context.NewQuantity;
            OldQuantity = Context.OldQuantity;

            // Raised once, after both quantities are copied, so bindings re-read the sum.
            OnPropertyChanged(nameof(TotalQuantity));

            // No awaited work happens here, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private async Task ClosePopupCommandHandler()
        {
            await Dialog.ClosePopupAsync();
        }
    }
}

/*
 * Item view for a circuits list that takes its owning SfListView through a bindable property and
 * passes it on to the drag indicator in its XAML, and also exposes a bindable command for moved
 * items.
 */
using System.Windows.Input;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentCircuitsListItemView : ContentView
    {
        /// <summary>
        /// No default value is given, so this starts as null. Each change is pushed to the drag
        /// indicator by the callback below.
        /// </summary>
        public static readonly BindableProperty ParentListViewProperty = BindableProperty.Create(propertyName: nameof(ParentListView),
           returnType: typeof(SfListView),
           declaringType: typeof(DocumentCircuitsListItemView),
           propertyChanged: ParentListViewPropertyChanged);

        public static readonly BindableProperty ItemMovedCommandProperty = BindableProperty.Create(nameof(ItemMovedCommand),
            typeof(ICommand),
            typeof(DocumentCircuitsListItemView),
            default(ICommand)
        );

        public SfListView ParentListView
        {
            get => (SfListView)GetValue(ParentListViewProperty);
            set => SetValue(ParentListViewProperty, value);
        }

        public ICommand ItemMovedCommand
        {
            get => (ICommand)GetValue(ItemMovedCommandProperty);
            set => SetValue(ItemMovedCommandProperty, value);
        }

        public DocumentCircuitsListItemView()
        {
            // Builds the XAML tree, which creates DragIndicatorView. The property-changed callback
            // dereferences that element.
            InitializeComponent();
        }

        /// <summary>
        /// Static callback required by BindableProperty. It casts the sender back to this view and
        /// copies the new list view, including null when the property is cleared, to the drag
        /// indicator.
        /// </summary>
        private static void ParentListViewPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((DocumentCircuitsListItemView)bindable).DragIndicatorView.ListView = (SfListView)newValue;
        }
    }
}

/*
 * Hosts an image editor for a document picture and passes its result to a bindable SaveCommand.
 * Buttons bound to the exposed commands drive the XAML-declared Editor, and IsEditMode shows or
 * hides the editor's built-in toolbar. On confirm, SaveCommand receives the encoded image bytes
 * through the editor's save event when the picture was edited, or null when it was not, so the
 * consumer can tell the two cases apart.
 */
using System.IO;
using System.Windows.Input;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.DocumentEdit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentPictureContentView : Grid
    {
        #region BindableProperties

        /// <summary>
        /// The default of false matches the toolbar being hidden in the constructor. The change
        /// callback keeps Editor in step whenever a binding flips the value.
        /// </summary>
        public static readonly BindableProperty IsEditModeProperty = BindableProperty.Create(nameof(IsEditMode),
            typeof(bool),
            typeof(DocumentPictureContentView), false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((DocumentPictureContentView) bindable).IsEditModeChanged((bool) oldValue, (bool) newValue);
            });

        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create(nameof(SaveCommand),
            typeof(ICommand),
            typeof(DocumentPictureContentView), default(ICommand),
            BindingMode.OneWay);

        #endregion

        #region Commands
        /// <summary>
        /// These are get-only and assigned before InitializeComponent, so XAML bindings read
        /// non-null commands without needing change notifications.
        /// </summary>
        public ICommand OkCommand { get; }

        public ICommand RotateCommand { get; }
        public ICommand UndoCommand { get; }
        public ICommand RedoCommand { get; }
        public ICommand ResetCommand { get; }

        #endregion

        #region Properties

        public bool IsEditMode
        {
            get => (bool) GetValue(IsEditModeProperty);
            set => SetValue(IsEditModeProperty, value);
        }

        public ICommand SaveCommand
        {
            get => (ICommand) GetValue(SaveCommandProperty);
            set => SetValue(SaveCommandProperty, value);
        }

        #endregion

        #region Ctor

        public DocumentPictureContentView()
        {
            OkCommand = new CustomCommand(OkCommandHandler);
            RotateCommand = new CustomCommand(RotateCommandHandler);
            UndoCommand = new CustomCommand(UndoCommandHandler);
            RedoCommand = new CustomCommand(RedoCommandHandler);
            ResetCommand = new CustomCommand(ResetCommandHandler);

            // Editor exists only after this call, so the toolbar and event setup below must follow
            // it.
            InitializeComponent();

            Editor.ToolbarSettings.IsVisible = false;
            Editor.ImageSaving += Editor_ImageSaving;
        }

        private void IsEditModeChanged(bool oldValue, bool newValue)
        {
            Editor.ToolbarSettings.IsVisible = newValue;
            // This runs for both true and false, so these built-in items never appear, and undo,
            // redo, reset and saving go only through this view's own commands.
            Editor.SetToolbarItemVisibility("save,reset,undo,redo", false);
        }
        #endregion

        #region Commands Handlers

        private System.Threading.Tasks.Task ResetCommandHandler()
        {
            Editor.Reset();

            return System.Threading.Tasks.Task.CompletedTask;
        }

        private System.Threading.Tasks.Task RedoCommandHandler()
        {
            Editor.Redo();

            return System.Threading.Tasks.Task.CompletedTask;
        }

        private System.Threading.Tasks.Task UndoCommandHandler()
        {
            Editor.Undo();

            return System.Threading.Tasks.Task.CompletedTask;
        }

        private System.Threading.Tasks.Task RotateCommandHandler()
        {
            Editor.Rotate();

            return System.Threading.Tasks.Task.CompletedTask;
        }

        private System.Threading.Tasks.Task OkCommandHandler()
        {
            // For example, an untouched picture gives SaveCommand null. A rotated one goes through
            // Save, which raises ImageSaving and ends with SaveCommand receiving the bytes.
            if (Editor.IsImageEdited)
            {
                Editor.Save();
            }
            else
            {
                SaveCommand?.Execute(null);
            }

            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion

        #region Handlers

        private void Editor_ImageSaving(object sender, ImageSavingEventArgs args)
        {
            // Cancels the editor's own save, so the only output is the byte array passed to
            // SaveCommand.
            args.Cancel = true;
            // Disposing the reader also closes args.Stream, so the bytes are copied into an array
            // and handed on inside this block.
            using (BinaryReader streamReader = new BinaryReader(args.Stream))
            {
                var data = streamReader.ReadBytes((int)streamReader.BaseStream.Length);
                SaveCommand?.Execute(data);
            }
        }

        #endregion
    }
}

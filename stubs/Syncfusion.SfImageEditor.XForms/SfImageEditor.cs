// Stand-in for Syncfusion.SfImageEditor.XForms (Syncfusion's image editor): the members the UI (001) uses.
// It keeps the image and a list of the edits asked for (rotate, undo, redo, reset) and prints them; on Save it
// hands the image's bytes, unchanged since nothing is drawn, to ImageSaving.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    /// <summary>
    /// Where the editor reads its localized texts from.
    /// </summary>
    public static class ImageEditorResourceManager
    {
        public static System.Resources.ResourceManager Manager { get; set; }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }

        public bool Cancel { get; set; }
    }

    public class ToolbarSettings
    {
        public bool IsVisible { get; set; } = true;
    }

    public class SfImageEditor : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor),
                propertyChanged: (b, o, n) => ((SfImageEditor)b).Reset());

        private readonly List<string> _edits = new List<string>();
        private readonly Stack<string> _undone = new Stack<string>();

        public event EventHandler<ImageSavingEventArgs> ImageSaving;

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();

        public bool IsImageEdited => _edits.Count > 0;

        /// <summary>
        /// The body is empty in this stub, so no toolbar item is hidden or shown. Syncfusion's
        /// editor changes the visibility of the named toolbar items.
        /// </summary>
        public void SetToolbarItemVisibility(string itemNames, bool isVisible)
        {
        }

        public void Rotate() => Edit("rotate");

        public void Undo()
        {
            if (_edits.Count == 0)
                return;
            _undone.Push(_edits[_edits.Count - 1]);
            _edits.RemoveAt(_edits.Count - 1);
            Console.WriteLine("Image editor stand-in: undo");
        }

        public void Redo()
        {
            if (_undone.Count > 0)
                _edits.Add(_undone.Pop());
        }

        public void Reset()
        {
            _edits.Clear();
            _undone.Clear();
        }

        /// <summary>
        /// A Cancel set by an ImageSaving handler is ignored here. In Syncfusion's editor it stops
        /// the editor's own saving of the image.
        /// </summary>
        public void Save()
        {
            Console.WriteLine("Image editor stand-in: saving with edits [" + string.Join(", ", _edits) + "] (not applied)");
            using (var stream = new MemoryStream())
            {
                if (Source is StreamImageSource streamSource)
                {
                    using (var source = streamSource.Stream(CancellationToken.None).GetAwaiter().GetResult())
                        source?.CopyTo(stream);
                }

                stream.Position = 0;
                ImageSaving?.Invoke(this, new ImageSavingEventArgs(stream));
            }
        }

        private void Edit(string edit)
        {
            _edits.Add(edit);
            _undone.Clear();
            Console.WriteLine("Image editor stand-in: " + edit);
        }
    }
}

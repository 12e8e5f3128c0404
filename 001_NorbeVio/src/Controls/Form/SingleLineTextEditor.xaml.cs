/*
 * A single-line text input view that keeps its label, placeholder, text, commands, length limit,
 * password flag, validity state, dictionary helper, icon and button settings in bindable
 * properties. Label, Placeholder, Text, the two text commands, MaxLength and IsPassword bind
 * two-way by default, and the rest bind one-way. Whenever the binding context changes and
 * MaxLength is not positive, a dialog lists the element's parents chain and bound contexts chain,
 * unless ShowMaxLengthMessageBox has been switched off. The dictionary button handler asks
 * DictionarySupport for text and writes any non-null result back into Text.
 */
using NorbeVio.Core.Enums;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NorbeVio.Core.Extensions.ElementExtensions;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleLineTextEditor : ContentView
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            propertyName: "Label",
            returnType: typeof(string),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(
            propertyName: "Placeholder",
            returnType: typeof(string),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        /// <summary>
        /// Two-way by default, so text typed into the view, or set by the dictionary handler, is
        /// pushed back to the bound source.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(
            propertyName: "TextChangedCommand",
            returnType: typeof(ICommand),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        public static BindableProperty EnterKeyCommandProperty = BindableProperty.Create(
            propertyName: "EnterKeyCommand",
            returnType: typeof(ICommand),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        /// <summary>
        /// Defaults to 0, and any value of 0 or below triggers the missing-MaxLength dialog in
        /// OnBindingContextChanged. The same value is passed as maxLength to BuildText.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
            propertyName: "MaxLength",
            returnType: typeof(int),
            defaultValue: 0,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(
            propertyName: "IsPassword",
            returnType: typeof(bool),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            declaringType: typeof(SingleLineTextEditor));

        /// <summary>
        /// One-way, so the bound source sets this value and the view never writes it back.
        /// </summary>
        public static readonly BindableProperty IsInvalidProperty = BindableProperty.Create(
            propertyName: "IsInvalid",
            returnType: typeof(bool),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor));

        /// <summary>
        /// OnDictionaryButtonTapped calls BuildText on this object with the current DictionaryType,
        /// Text and MaxLength.
        /// </summary>
        public static readonly BindableProperty DictionarySupportProperty = BindableProperty.Create(
            propertyName: "DictionarySupport",
            returnType: typeof(IDictionarySupport),
            defaultValue: default(IDictionarySupport),
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor));

        public static readonly BindableProperty DictionaryTypeProperty = BindableProperty.Create(
            propertyName: "DictionaryType",
            returnType: typeof(DictionaryType),
            defaultValue: DictionaryType.None,
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor));

        /// <summary>
        /// The change callback exists so that the computed HasIconSource property, which has no
        /// bindable property of its own, still raises a change notification.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(
            propertyName: "IconSource",
            returnType: typeof(string),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor),
            propertyChanged: (bindable, oldVal, newVal) =>{
                // The callback receives the object whose value changed, so the cast reaches the
                // instance whose icon was set.
                SingleLineTextEditor instance = (SingleLineTextEditor)bindable;
                instance.OnIconSourceChanged();
            });

        public static readonly BindableProperty HasButtonProperty = BindableProperty.Create(
            propertyName: "HasButton",
            returnType: typeof(bool),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor));


        public static readonly BindableProperty ButtonIconSourceProperty = BindableProperty.Create(
            propertyName: "ButtonIconSource",
            returnType: typeof(string),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor));

        public static readonly BindableProperty ButtonCommandProperty = BindableProperty.Create(
            propertyName: "ButtonCommand",
            returnType: typeof(ICommand),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay,
            declaringType: typeof(SingleLineTextEditor));


        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }

        public ICommand EnterKeyCommand
        {
            get { return (ICommand)GetValue(EnterKeyCommandProperty); }
            set { SetValue(EnterKeyCommandProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }
        public bool IsPassword
        {
            get { return (bool)GetValue(IsPasswordProperty); }
            set { SetValue(IsPasswordProperty, value); }
        }

        public bool IsInvalid
        {
            get { return (bool)GetValue(IsInvalidProperty); }
            set { SetValue(IsInvalidProperty, value); }
        }

        public IDictionarySupport DictionarySupport
        {
            get { return (IDictionarySupport)GetValue(DictionarySupportProperty); }
            set { SetValue(DictionarySupportProperty, value); }
        }

        public DictionaryType DictionaryType
        {
            get { return (DictionaryType)GetValue(DictionaryTypeProperty); }
            set { SetValue(DictionaryTypeProperty, value); }
        }

        /// <summary>
        /// Computed from IconSource: null or "" gives false, and any other string gives true. It
        /// has no stored value, so it refreshes only through OnIconSourceChanged.
        /// </summary>
        public bool HasIconSource
        {
            get { return !string.IsNullOrEmpty(IconSource); }
        }

        public string IconSource
        {
            get { return (string)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        void OnIconSourceChanged()
        {
            // Without this notification, bindings to HasIconSource would keep the value they read
            // first.
            OnPropertyChanged(nameof(HasIconSource));
        }

        public bool HasButton
        {
            get { return (bool)GetValue(HasButtonProperty); }
            set { SetValue(HasButtonProperty, value); }
        }

        public string ButtonIconSource
        {
            get { return (string)GetValue(ButtonIconSourceProperty); }
            set { SetValue(ButtonIconSourceProperty, value); }
        }

        public ICommand ButtonCommand
        {
            get { return (ICommand)GetValue(ButtonCommandProperty); }
            set { SetValue(ButtonCommandProperty, value); }
        }

        /// <summary>
        /// A plain property rather than a bindable one. The constructor sets it to true, and
        /// setting it to false suppresses the missing-MaxLength dialog.
        /// </summary>
        public bool ShowMaxLengthMessageBox { get; set; }

        public SingleLineTextEditor ()
        {
            // Builds the layout, including the Editor element that Focus forwards to.
            InitializeComponent ();
            ShowMaxLengthMessageBox=true;
            // The handler runs on every binding-context change, not just the first, so the dialog
            // can appear more than once for the same view.
            BindingContextChanged += OnBindingContextChanged;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            // With the default MaxLength of 0 and the flag left at true, this branch runs and the
            // dialog is shown.
            if(ShowMaxLengthMessageBox && MaxLength<=0)
            {

                // The chain of bound contexts is joined one entry per line and forms the lower
                // part of the message.
                var obj=this.RetrieveBoundContextsChain();
                var message=string.Join(Environment.NewLine,obj);

                // The parents chain is joined the same way and is placed above the contexts in the
                // message.
                var pars=this.RetrieveParentsChain();
                var messa=string.Join(Environment.NewLine, pars);

                var p = this.RetrieveDialog();
                // The message is the parents chain, a blank line, then the contexts chain.
                // GetType() is the runtime type, so a subclass shows its own name in the title,
                // for example "Missing SingleLineTextEditor MaxLength".
                p.ShowMessage(messa+Environment.NewLine+Environment.NewLine+message, "Missing "+GetType().Name+" MaxLength", "OK");
            }
        }

        /// <summary>
        /// Moves input focus to the inner Editor element rather than to this container view.
        /// </summary>
        public void Focus()
        {
            Editor.Focus();
        }

        /// <summary>
        /// An async event handler: the await returns control to the UI while BuildText runs, and
        /// the rest of the method continues once a result arrives.
        /// </summary>
        private async void OnDictionaryButtonTapped(object sender, EventArgs e)
        {
            string selected=await DictionarySupport.BuildText(DictionaryType,Text,maxLength:MaxLength);
            // A null result leaves Text unchanged. Any other string, including an empty one,
            // replaces it and flows to the bound source through the two-way Text binding.
            if (selected != null)
            {
                Text = selected;
            }
        }
    }
}

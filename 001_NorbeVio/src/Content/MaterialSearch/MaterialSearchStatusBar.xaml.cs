/*
 * Shows an article count with a matching word form, and a total amount, in a status bar grid.
 * Setting ArticlesCount fires OnCountPropertyChanged, which rewrites the count label and shows the
 * send button and value label only while the count is positive. TotalAmount has no change
 * callback, so changes to it run no code here.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;

using NorbeVio.Core;
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.MaterialSearch
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class MaterialSearchStatusBar : Grid
   {
      /// <summary>
      /// Two-way by default, so a bound source can also receive values written to this property.
      /// </summary>
      public static readonly BindableProperty ArticlesCountProperty = BindableProperty.Create(propertyName: "ArticlesCount",
                                                                                        returnType: typeof(Int32),
                                                                                        declaringType: typeof(MaterialSearchSearchBar),
                                                                                        defaultValue: 0,
                                                                                        defaultBindingMode: BindingMode.TwoWay,
                                                                                        propertyChanged: OnCountPropertyChanged);

      public static readonly BindableProperty TotalAmountProperty = BindableProperty.Create(propertyName: "TotalAmount",
                                                                                        returnType: typeof(Double),
                                                                                        declaringType: typeof(MaterialSearchSearchBar),
                                                                                        defaultValue: 0.0,
                                                                                        defaultBindingMode: BindingMode.TwoWay,
                                                                                        propertyChanged: null);
      /// <summary>
      /// Each status bar keeps its own resolver, which picks a word form for a given number.
      /// </summary>
      private readonly ILingvoNumericResolver _lingvoResolver = new LingvoNumericResolver();

      public MaterialSearchStatusBar()
      {
         this.InitializeComponent();

         // The change callback does not run for the default value of 0, so the label is filled
         // here to read 0 with the plural word until a count is set.
         CountLabel.Text = 0 + " " + SharedStrings.ArticleList_ListItemName_Pl;
      }

      private static void OnCountPropertyChanged(BindableObject bindable, Object oldValue, Object newValue)
      {
         MaterialSearchStatusBar sb = (MaterialSearchStatusBar)bindable;
         // The property is typed Int32, so the new value can be unboxed directly.
         Int32 count = (Int32)newValue;

         // At a count of 0 or below, the button and value label are hidden; at 1 or more they are
         // shown.
         sb.SendButton.IsVisible = count > 0;
         sb.ValueLabel.IsVisible = count > 0;

         // The resolver chooses between the singular and plural strings for this count, so a count
         // of 3 gives "3 " followed by the chosen form.
         String articleName = sb._lingvoResolver.Resolve(count,
                                                         SharedStrings.ArticleList_ListItemName_Si,
                                                         SharedStrings.ArticleList_ListItemName_Pl);
         sb.CountLabel.Text = $"{count} {articleName}";
      }

      public Int32 ArticlesCount
      {
         get { return (Int32)GetValue(ArticlesCountProperty); }
         set { this.SetValue(ArticlesCountProperty, value); }
      }

      public Double TotalAmount
      {
         get { return (Double)GetValue(TotalAmountProperty); }
         set { this.SetValue(TotalAmountProperty, value); }
      }
   }
}

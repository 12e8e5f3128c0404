/*
 * Code-behind for a Grid whose layout is declared in XAML and compiled ahead of time by the
 * XamlCompilation attribute; the constructor only loads that markup.
 */
using System.Runtime.CompilerServices;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.InstallationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationDetailsCommentEditor : Grid
    {
        #region Constructors

        public InstallationDetailsCommentEditor()
        {
            // Builds the child elements from the markup, so it must run before any named element
            // is used.
            InitializeComponent();
        }

        #endregion
    }
}

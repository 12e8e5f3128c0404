/*
 * Wraps one package line so the package list can show its entity fields and track a quantity. Both
 * the original and actual quantity start from the entity's Antall, and editability follows the
 * owning package view's read-only flag.
 */
using System;

using NorbeVio.Bll.Models;
using NorbeVio.Content.MaterialSearch.Base;

namespace NorbeVio.Content.MaterialSearch.ItemPackage
{
    internal class PackageItemViewModel : BaseMaterialSearchItemCheckboxViewModel
    {
        public string Description => Inner.Entity.Beskrivelse;
        public string ArticleNumber => Inner.Entity.VareNummer;
        public string ArticleNumber2 => Inner.Entity.VareNummer2;
        public string Units => Inner.Entity.Enhet;
        public double Price => Inner.Entity.Pris;
        public double CostPrice => Inner.Entity.KostPris;
        public double MvaStats => Inner.Entity.MVASats;
        public PackageItem Inner { get; }

        public bool IsItemEditable => !(Parent as PackageViewModel).ReadOnly;

        public PackageItemViewModel(PackageItem model, 
            PackageViewModel parent, 
            Action changeAddButtonVisibilityAction) 
            : base(model, parent, changeAddButtonVisibilityAction)
        {
            Inner = model;
            OriginalQuantity = model.Entity.Antall;
            ActualQuantity = model.Entity.Antall;
            // A line starts checked only when the package already holds a non-zero amount. For
            // example, Antall 3 starts checked and Antall 0 starts unchecked.
            IsChecked = OriginalQuantity != 0;
        }
    }
}

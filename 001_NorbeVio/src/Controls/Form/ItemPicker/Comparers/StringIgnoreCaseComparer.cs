/*
 * Orders objects by a string property looked up by name through the GetProperty extension,
 * comparing ordinally and ignoring case.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Core.Extensions;

namespace NorbeVio.Controls.Form.ItemPicker.Comparers
{
    public class StringIgnoreCaseComparer : IComparer<object>
    {
        #region Private fields

        private readonly string _propertyName;

        #endregion

        #region Constructors

        public StringIgnoreCaseComparer(string propertyName)
        {
            _propertyName = propertyName;
        }

        #endregion

        #region Interface implementation

        public int Compare(object x, object y)
        {
            // The casts throw if the property value is not a string. Null values are allowed, and
            // the comparer sorts null before any string. "apple" sorts before "Banana" because
            // case is ignored.
            string firstValue = (string)x.GetProperty(_propertyName);
            string secondValue = (string)y.GetProperty(_propertyName);
            return StringComparer.OrdinalIgnoreCase.Compare(firstValue, secondValue);
        }

        #endregion
    }
}

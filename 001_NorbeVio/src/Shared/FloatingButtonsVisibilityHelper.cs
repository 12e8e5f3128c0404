/*
 * Caps how many floating buttons are shown: SetVisibility runs visibilitySetter and counts a true
 * result until NumberOfButtons (default 2) are counted, then runs falseSetter instead. Reset
 * starts a new count.
 */
using System;

namespace NorbeVio.Shared
{
    public class FloatingButtonsVisibilityHelper
    {
        public int NumberOfButtons { get; set; } = 2;
        private int _buttonsVisible;

        public void Reset()
        {
            _buttonsVisible = 0;
        }

        public void SetVisibility(Func<bool> visibilitySetter, Func<bool> falseSetter)
        {
            if (_buttonsVisible < NumberOfButtons)
            {
                if (visibilitySetter.Invoke())
                {
                    _buttonsVisible++;
                }
            }
            else
            {
                falseSetter.Invoke();
            }
        }
    }
}

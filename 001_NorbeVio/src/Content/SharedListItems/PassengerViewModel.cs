/*
 * Pairs a passenger's name and distance with a caller-supplied remove command for display in a
 * shared list, with the distance unit text passed in by the caller.
 */
using System.Windows.Input;

namespace NorbeVio.Content.SharedListItems
{
    public class PassengerViewModel
    {
        private readonly string _distanceUnitText;

        public string Name { get; }
        public double Kilometers { get; }
        /// <summary>
        /// Computed on every read from ToString, so bound views show exactly the formatted string
        /// below.
        /// </summary>
        public string Text => ToString();
        public ICommand RemoveCommand { get; }

        public PassengerViewModel(string distanceUnitText, string name, double kilometers, ICommand removeCommand)
        {
            _distanceUnitText = distanceUnitText;
            RemoveCommand = removeCommand;
            Name = name;
            Kilometers = kilometers;
        }

        public override string ToString()
        {
            // Numbers use current-culture default formatting, for example name "A", 12.5 and unit
            // "km" give "A (12.5 km)".
            return $"{Name} ({Kilometers} {_distanceUnitText})";
        }
    }
}

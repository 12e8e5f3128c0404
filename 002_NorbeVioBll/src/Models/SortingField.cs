/*
 * Immutable pairing of a sort field identifier with its display name, both fixed at construction.
 */
namespace NorbeVio.Bll.Models
{
    using Enums;

    public class SortingField
    {
        public string Name { get; }

        public SortingFieldId Id { get; }

        public SortingField(SortingFieldId id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}

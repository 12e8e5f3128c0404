/*
 * One item group with id, name, text and whether it has child groups, all set through the
 * constructor.
 */
namespace NorbeVio.Bll.Models
{
    public class ItemGroupModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public bool HasChildren { get; set; }

        public ItemGroupModel(int id, string name, string text, bool hasChildren)
        {
            Id = id;
            Name = name;
            Text = text;
            HasChildren = hasChildren;
        }
    }
}

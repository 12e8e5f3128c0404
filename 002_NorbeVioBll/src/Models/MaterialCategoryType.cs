/*
 * Carries a material category's id, name and integer type, all set together by the constructor.
 */
using System;

namespace NorbeVio.Bll.Models
{
    public class MaterialCategoryType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }

        public MaterialCategoryType(int id, string name, int type)
        {
            Id = id;
            Name = name;
            Type = type;
        }
    }
}

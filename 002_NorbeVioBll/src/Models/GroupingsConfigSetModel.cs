/*
 * Bundles the configurations of the three grouping fields with a flag saying whether values are
 * required.
 */
namespace NorbeVio.Bll.Models
{
    public class GroupingsConfigSetModel
    {
        public GroupingConfigModel Grouping1Config { get; set; }
        public GroupingConfigModel Grouping2Config { get; set; }
        public GroupingConfigModel Grouping3Config { get; set; }
        public bool ValuesAreRequired { get; set; }

        /// <summary>
        /// Creating all three configs up front lets Clone run without null checks, unless a caller
        /// later assigns null.
        /// </summary>
        public GroupingsConfigSetModel()
        {
            Grouping1Config = new GroupingConfigModel();
            Grouping2Config = new GroupingConfigModel();
            Grouping3Config = new GroupingConfigModel();
        }

        /// <summary>
        /// Each of the three configs is deep-copied through GroupingConfigModel.Clone.
        /// </summary>
        public GroupingsConfigSetModel Clone()
        {
            return new GroupingsConfigSetModel
            {
                ValuesAreRequired = ValuesAreRequired,
                Grouping1Config = Grouping1Config.Clone(),
                Grouping2Config = Grouping2Config.Clone(),
                Grouping3Config = Grouping3Config.Clone()
            };
        }
    }
}

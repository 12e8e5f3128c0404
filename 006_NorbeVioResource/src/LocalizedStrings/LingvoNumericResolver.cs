/*
 * Formats a singular or plural pattern chosen by a count, and formats it with the count alone when
 * no values are passed.
 */
namespace NorbeVio.Resource.LocalizedStrings
{
    public class LingvoNumericResolver : ILingvoNumericResolver
    {
        protected virtual int GetNumeircForm(int number)
        {
            // Only exactly 1 gives form 0, the singular; 0, 2 and negative counts give 1, the
            // plural.
            return number == 1 ? 0 : 1;
        }

        public string Resolve(int discriminator, string singularFormat, string pluralFormat, params object[] values)
        {
            if (values.Length == 0)
            {
                values = new object[]{discriminator};
            }
            
            return string.Format(this.GetNumeircForm(discriminator) == 0 ? singularFormat : pluralFormat, values);
        }
    }
}

/*
 * Declares one parameterless void method through which an implementer applies its own defaults.
 */
namespace NorbeVio.Dal.Interfaces.Base
{
    public interface ISetDefaultValuesWhenNull
    {
        void SetDefaultValuesWhenNull();
    }
}

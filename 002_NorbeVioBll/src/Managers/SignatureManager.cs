/*
 * Implements ISignatureManager, with HasAnythingToSign set to false by the constructor.
 */
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Bll.Managers
{
    internal class SignatureManager : ISignatureManager
    {
        public bool HasAnythingToSign { get; }

        public SignatureManager() => HasAnythingToSign = false;
    }
}

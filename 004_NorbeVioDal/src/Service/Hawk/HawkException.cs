/*
 * Exception thrown by the Hawk code for missing inputs and unknown URI schemes.
 */
using System;

namespace NorbeVio.Dal.Service.Hawk
{
    public class HawkException : Exception
    {
        public HawkException(string message)
            : base(message)
        {
        }
    }
}

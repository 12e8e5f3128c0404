/*
 * Exception type that carries only what Exception does; its three constructors pass straight to
 * the matching base constructors.
 */
using System;

namespace NorbeVio.Services.Geocoding
{
    public class GeolocationNotAvailableException : Exception
    {
        public GeolocationNotAvailableException()
        {
        }

        public GeolocationNotAvailableException(string message) : base(message)
        {
        }

        public GeolocationNotAvailableException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

/*
 * Exposes a read-only IsValid flag together with an IsValidChanged event.
 */
using System;

namespace NorbeVio.Core.Validation
{
    public interface IValidity
    {
        bool IsValid { get; }
        event EventHandler IsValidChanged;
    }
}

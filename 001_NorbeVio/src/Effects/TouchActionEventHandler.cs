/*
 * Delegate for touch action events that carry TouchActionEventArgs.
 */
namespace NorbeVio.Effects
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}

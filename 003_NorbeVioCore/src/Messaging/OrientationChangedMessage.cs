/*
 * IMessage carrying a device orientation, set in the constructor but still writable afterwards.
 */
using NorbeVio.Core.Navigation;

namespace NorbeVio.Core.Messaging
{
	public class OrientationChangedMessage : IMessage
	{
		public DeviceOrientation Orientation { get; set; }

		public OrientationChangedMessage(DeviceOrientation orientation)
		{
			Orientation = orientation;
		}
	}
}

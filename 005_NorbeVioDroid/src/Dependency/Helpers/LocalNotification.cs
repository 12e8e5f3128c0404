/*
 * Data for one notification, serialized to XML when scheduled and read back on delivery.
 */
using System;

namespace NorbeVio.Droid.Dependency.Helpers
{
    public class LocalNotification
    {
        public string Title { get; set; }

        public string Body { get; set; }

        public int Id { get; set; }

        public int IconId { get; set; }

        public DateTime NotifyTime { get; set; }
    }
}

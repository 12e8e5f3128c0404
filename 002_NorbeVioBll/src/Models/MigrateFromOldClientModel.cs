/*
 * Carries database and settings file paths plus an exception captured while loading data.
 */
using System;

namespace NorbeVio.Bll.Models
{
    public class MigrateFromOldClientModel
    {
        public string filePathDatabase { get; set; }
        public string filePathSettings { get; set; }
        public Exception exceptionWhileLoadingData { get; set; }
    }
}

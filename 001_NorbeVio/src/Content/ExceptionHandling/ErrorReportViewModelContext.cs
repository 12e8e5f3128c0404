/*
 * Carries the error message for the report screen and a required callback that the screen's cancel
 * command awaits.
 */
using NorbeVio.Core.Logging;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Content.ExceptionHandling
{
    public class ErrorReportViewModelContext
    {
        public ErrorReportViewModelContext(Func<Task> callBack)
        {
            CallBack = callBack ?? throw new Exception("callBack parameter should not be null. Navigation should be hanlded there");
        }

        public ErrorMessage Message { get; set; }

        public Func<Task> CallBack { get; }
    }
}

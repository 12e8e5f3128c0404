/*
 * Base for handlers that format log records and write them to a stream through a StreamWriter,
 * counting the encoded bytes in Written so subclasses can judge size. SetStream installs a stream
 * and resets that count. Close flushes and releases both writer and stream and clears the fields,
 * after which Publish writes nothing until a new stream is set. Exceptions are routed to
 * ReportException.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace NorbeVio.Core.Logging
{
    public abstract class LogStreamHandler : ILogHandler, IDisposable
    {
        private bool _isEnabled = true;
        protected LogFormatter Formatter = new LogFormatter();

        protected Stream Output;
        protected StreamWriter Writer;

        protected int Written { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }

            set
            {
                // Disabling closes the output first. Enabling again does not reopen it, so a
                // subclass has to call SetStream, as LogFileHandler does when Output is null.
                if (value == false)
                {
                    Close();
                }

                _isEnabled = value;
            }
        }

        protected LogStreamHandler()
        {
        }

        protected LogStreamHandler(Stream outputStream)
        {
            SetStream(outputStream);
        }

        protected void SetStream(Stream outputStream)
        {
            this.Output = outputStream;
            this.Writer = new StreamWriter(Output);
            this.Written = 0;
        }

        public virtual void Publish(LogRecord logRecord)
        {
			if (!IsEnabled)
			{
				return;
			}

            // A null writer, as before SetStream or after Close, or a null record makes this a
            // no-op.
            if (Writer != null && logRecord != null)
            {
                try
                {
                    string message = Formatter.Format(logRecord);

                    // quick and dirty way of disabling debug logging
                    if (logRecord.Type != RecordType.Debug)
                    {
                        Writer.Write(message);
                        // Counts bytes in the writer's encoding, not characters, so under UTF-8 a
                        // ü adds 2. Debug records add nothing, since they are not written.
                        Written += Writer.Encoding.GetByteCount(message);
                    }
                }
                catch (Exception ex)
                {
                    ReportException(ex);
                }
            }
        }

        public virtual void Close()
        {
            if (Writer != null)
            {
                try
                {
// flush content
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'StreamWriter.Dispose()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
                    Writer.Flush();
                    Writer.Dispose();
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'StreamWriter.Dispose()' is unsupported on: 'ios', 'maccatalyst', 'tvos'
                }
                catch (Exception ex)
                {
                    ReportException(ex);
                }
            }

            // Both fields are cleared even when flush or dispose throws, so the handler always
            // reads as closed afterwards.
            Writer = null;

            if (Output != null)
            {
                try
                {
                    Output.Dispose();
                }
                catch (Exception ex)
                {
                    ReportException(ex);
                }
            }

            Output = null;
        }

        public void Flush()
        {
            if (Writer != null)
            {
                try
                {
                    Writer.Flush();
                }
                catch (Exception ex)
                {
                    ReportException(ex);
                }
            }
        }

        protected void ReportException(Exception ex)
        {
            // we don't really have to do anything here, but we can broadcast this
            // to whoever subscribe to us (e.g. have a central log device for that)
        }

        /// <summary>
        /// Calls to this are removed from builds without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        protected void Trace(string message)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}

/*
 * Buffers indented log text in a static string and appends it to a Debug.log file in the app's
 * local folder. CreateInstance builds the shared instance on its first call and only then enables
 * logging, so messages logged before that call are dropped. The LogMessage overloads format their
 * arguments and funnel into DoLogMessage, which prefixes the indent and appends a newline.
 * WriteLog later flushes the buffer to the file that the constructor opens asynchronously.
 */
using System;
using Windows.Storage;

namespace Obrefen.Printers.Extensions.MetroDCA.Utility
{
    public class Logger
    {
        protected static Logger _instance;
        /// <summary>
        /// Stays false until CreateInstance first runs; DoLogMessage checks it before buffering
        /// anything.
        /// </summary>
        protected static bool _isLoggingAllowed = false;
        protected static string _logContents;
        /// <summary>
        /// Static, so indentation is shared by every caller; DecreaseIndent keeps it from going
        /// below zero.
        /// </summary>
        protected static int indentLevel = 0;
        protected StorageFile file;

        protected Logger()
        {
            Initialize();
        }

        protected async void Initialize()
        {
            //If localFolder has no file it make by itself
            var folder = ApplicationData.Current.LocalFolder;
            // OpenIfExists reuses an existing Debug.log, so each write appends to text already in
            // the file instead of replacing it.
            file = await folder.CreateFileAsync("Debug.log", CreationCollisionOption.OpenIfExists);
        }

        public static Logger CreateInstance()
        {
            // Only the first call constructs the logger; later calls return that same instance.
            if (_instance == null)
            {
                _instance = new Logger();
                _isLoggingAllowed = true;
            }
            return _instance;
        }

        public async void WriteLog()
        {
            try
            {
                string pending = _logContents;
                await FileIO.AppendTextAsync(file, pending);
                // The written text is removed from the buffer only after a successful append, so
                // text logged meanwhile stays. A failed write keeps the text for the next call.
                _logContents = pending != null && _logContents != null && _logContents.StartsWith(pending, StringComparison.Ordinal)
                    ? _logContents.Substring(pending.Length) : _logContents;
            }
            catch (Exception)
            {
            }
        }

        private void DoLogMessage(String msg)
        {
            if (_isLoggingAllowed)
            {
                String indentStr = "";
                for (int i = 0; i < indentLevel; i++)
                {
                    // Example: with indentLevel 2 the prefix is eight spaces, so message "x" is
                    // buffered as eight spaces, then x, then a newline.
                    indentStr += "    ";
                }

                String outMsg = String.Format("{0}{1}{2}", indentStr, msg, "\n");
                _logContents += outMsg;
            }
        }

        public void LogMessage(String msg)
        {
            DoLogMessage(msg);
        }

        public string GetLogContents()
        {
            return _logContents;
        }

        public void ClearLog()
        {
            // Leaves an empty string rather than null, so a later flush has text to compare
            // against.
            _logContents = "";
        }

        public void LogMessage(String sFormat, Object obj1)
        {
            LogMessage(String.Format(sFormat, new object[] { obj1 }));
        }

        public void LogMessage(String sFormat, Object obj1, Object obj2)
        {
            LogMessage(String.Format(sFormat, new object[] { obj1, obj2 }));
        }

        public void LogMessage(String sFormat, Object obj1, Object obj2, Object obj3)
        {
            LogMessage(String.Format(sFormat, new object[] { obj1, obj2, obj3 }));
        }

        public void LogMessage(String sFormat, Object[] objs)
        {
            LogMessage(String.Format(sFormat, objs));
        }

        public void IncreaseIndent()
        {
            indentLevel++;
        }

        public void DecreaseIndent()
        {
            if (indentLevel > 0)
                indentLevel--;
        }
    }
}

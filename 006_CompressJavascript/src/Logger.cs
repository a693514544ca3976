/*
 * Writes each formatted message both to a log file beside the executable and to the console. Each
 * construction deletes and recreates that file, so it holds only the latest run, and Dispose
 * flushes and closes it.
 */
using System;
using System.IO;

namespace CompressJavascript {

    public class Logger : IDisposable {

        private readonly StreamWriter writer;

        public Logger() {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CompressJavascript.log");
            if (File.Exists(path))
                File.Delete(path);

            writer = new StreamWriter(path);
            Log("compression started");
        }

        public void Log(string message, params object[] args) {

            // The message is a string.Format pattern, so literal braces in it must be doubled or
            // formatting throws.
            var content = string.Format(message, args);
            writer.WriteLine(content);

            Console.WriteLine(content);
        }

        #region IDisposable Members

        public void Dispose() {
            writer.Flush();
            writer.Close();
            writer.Dispose();
        }
        #endregion
    }
}

/*
 * Minifies every .js file under the executable's folder tree into a sibling .min.js, then builds a
 * .min.js for each .combine file by concatenating the scripts it lists. Both passes recurse
 * depth-first through subfolders and share one static logger that Main creates and disposes around
 * them. Compression runs first, so a combine list may name .min.js files that the first pass just
 * produced.
 */
using System;
using System.IO;
using System.Text;
using Yahoo.Yui.Compressor;

namespace CompressJavascript {
    internal class Program {

        private static Logger logger;

        private static void Main(string[] args) {
            var folder = AppDomain.CurrentDomain.BaseDirectory;

            using (logger = new Logger()) {
                CompressFolderJavascript(folder);
                CombineFolderJavascript(folder);
            }
        }

        private static void CompressFolderJavascript(string folder) {

            var files = Directory.GetFiles(folder, "*.js");

            for (var i = 0; i < files.Length; i++) {

                var file = files[i];
                // Skips existing outputs; without this, 'a.min.js' would be minified again into
                // 'a.min.min.js' on every later run.
                if (file.EndsWith(".min.js", StringComparison.InvariantCultureIgnoreCase))
                    continue;


                // The output goes in the same folder as the source, so 'app.js' gives
                // 'app.min.js'.
                var fileMin = Path.Combine(folder, Path.GetFileNameWithoutExtension(file) + ".min.js");
                if (File.Exists(fileMin))
                    File.Delete(fileMin);

                logger.Log("minifiying: '{0}'", file);
                try {
                    File.WriteAllText(fileMin, new JavaScriptCompressor(File.ReadAllText(file)).Compress());
                }
                catch (Exception e) {
                    logger.Log("EXCEPTION: {0}", e.Message);
                    // Ends the process on the first file that fails to minify; Exit skips the
                    // using block, so the log is closed here first.
                    logger.Dispose();
                    Environment.Exit(1);
                }
            }

            // recurse folders.
            var folders = Directory.GetDirectories(folder);
            for (var i = 0; i < folders.Length; i++) {
                CompressFolderJavascript(folders[i]);
            }
        }

        private static void CombineFolderJavascript(string folder) {
            var files = Directory.GetFiles(folder, "*.combine");
            for (var i = 0; i < files.Length; i++) {
                var file = files[i];
                var combinedContent = new StringBuilder();


                using (var reader = new StreamReader(file)) {
                    var scriptName = reader.ReadLine();
                    // Reading stops at end of file or at the first blank line, so any names listed
                    // after a blank line are ignored.
                    while (!string.IsNullOrEmpty(scriptName)) {
                        // get filepath
                        var scriptFile = Path.IsPathRooted(scriptName) ? scriptName : Path.Combine(folder, scriptName);
                        if (File.Exists(scriptFile)) {
                            // Contents are appended as they are, with no separator between files
                            // and no minification at this step.
                            combinedContent.Append(File.ReadAllText(scriptFile));
                            logger.Log("combining: '{0}'", scriptFile);
                        }
                        else
                            logger.Log("not found (ignored): '{0}'", scriptFile);

                        scriptName = reader.ReadLine();
                    }
                }

                // 'site.combine' produces 'site.min.js', which replaces any output of the same
                // name from the compression pass, such as a minified 'site.js'.
                var fileMin = Path.Combine(folder, string.Format("{0}.min.js", Path.GetFileNameWithoutExtension(file)));
                if (File.Exists(fileMin))
                    File.Delete(fileMin);

                File.WriteAllText(fileMin, combinedContent.ToString());

                logger.Log("combined: {0} -> {1}", file, Path.GetFileName(fileMin));
            }

            // recurse folders.
            var folders = Directory.GetDirectories(folder);
            for (var i = 0; i < folders.Length; i++) {
                CombineFolderJavascript(folders[i]);
            }
        }
    }
}

/*
 * Runs the CompressCSS and CompressJavascript tools as separate dotnet processes inside a
 * throwaway site folder. It then checks the files they write, what they print and their exit
 * codes. Each test lays out its input with Write, then Run copies the tool and its libraries into
 * the folder and starts it there. xUnit creates a new instance per test and calls Dispose
 * afterwards, so every test gets a fresh folder and leaves none behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each tool is copied from the build output into a temporary folder laid out as a user's site
    /// and run there as a process, since it works on the folder that holds it.
    /// </summary>
    public class ToolTests : IDisposable
    {
        private readonly string site = Directory.CreateTempSubdirectory("site").FullName;

        public void Dispose()
        {
            Directory.Delete(site, true);
        }

        [Fact]
        public void CompressCSS_writes_each_visible_theme_its_minified_list()
        {
            Write(@"themes/blue/base.css", "body { color : red ; }");
            Write(@"themes/blue/after.css", "h2 { margin : 0px ; }");
            Write(@"themes/.hidden/base.css", "h1 { margin : 0px ; }");
            Directory.CreateDirectory(Path.Combine(site, "themes", "empty"));
            Write("shared.css", "p { padding : 1px ; }");
            // The list is read only up to the blank line, so after.css is never combined although
            // blue has it. Bare names are looked up in each theme, while .\shared.css comes from
            // the site root.
            Write("site.combine", "base.css\n.\\shared.css\nmissing.css\n\nafter.css\n");

            var output = Run("CompressCSS", 0);

            // A missing entry is printed with its full path and skipped, and the run still exits
            // 0.
            Assert.Contains("not found (ignored): '" + Path.Combine(site, "themes", "blue", "missing.css") + "'", output);
            // Minifying drops the spaces and the last semicolon and shortens red to #f00.
            Assert.Equal("body{color:#f00}p{padding:1px}", File.ReadAllText(Path.Combine(site, "themes", "blue", "site.css")));
            Assert.Equal("p{padding:1px}", File.ReadAllText(Path.Combine(site, "themes", "empty", "site.css")));
            // A theme folder whose name starts with a dot gets no output.
            Assert.False(File.Exists(Path.Combine(site, "themes", ".hidden", "site.css")));
        }

        [Fact]
        public void CompressCSS_writes_no_file_for_a_theme_where_nothing_listed_exists()
        {
            Directory.CreateDirectory(Path.Combine(site, "themes", "empty"));
            Write("site.combine", "missing.css\n");

            // When nothing listed exists, the tool prints a notice, writes no site.css and still
            // exits 0.
            Assert.Contains("Css is empty.", Run("CompressCSS", 0));
            Assert.False(File.Exists(Path.Combine(site, "themes", "empty", "site.css")));
        }

        [Fact]
        public void CompressJavascript_minifies_combines_and_stops_on_a_broken_script()
        {
            // Each .js file is minified into a sibling .min.js. A file already ending in .min.js
            // is left untouched and never minified again.
            Write("lib/add.js", "function add(first, second) {\n    return first + second;\n}\n");
            Write("lib/old.min.js", "var old = 1; // kept as it is\n");
            Write("main.js", "var   total = 2;\n");
            // The list names .min.js outputs, so the bundle joins minified code, and its result
            // takes the list's name as bundle.min.js.
            Write("bundle.combine", "lib/add.min.js\nmissing.min.js\nmain.min.js\n");

            var output = Run("CompressJavascript", 0);

            Assert.Equal("function add(n,t){return n+t}", File.ReadAllText(Path.Combine(site, "lib", "add.min.js")));
            Assert.Equal("var old = 1; // kept as it is\n", File.ReadAllText(Path.Combine(site, "lib", "old.min.js")));
            Assert.False(File.Exists(Path.Combine(site, "lib", "old.min.min.js")));
            Assert.Contains("not found (ignored): '" + Path.Combine(site, "missing.min.js") + "'", output);
            Assert.Equal("function add(n,t){return n+t}var total=2", File.ReadAllText(Path.Combine(site, "bundle.min.js")));

            // A script that cannot be parsed makes the next run exit 1 and write an EXCEPTION line
            // to a log named after the tool.
            Write("lib/broken.js", "function ((");

            Run("CompressJavascript", 1);

            Assert.Contains("EXCEPTION: ", File.ReadAllText(Path.Combine(site, "CompressJavascript.log")));
        }

        private void Write(string path, string contents)
        {
            var fullPath = Path.Combine(site, path);

            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllText(fullPath, contents);
        }

        private string Run(string tool, int expectedExitCode)
        {
            // The tool works on the folder that holds it, so its dll, runtime and dependency files
            // and both compressor libraries are copied in. Overwriting allows a second Run in the
            // same test.
            foreach (var file in new[] { tool + ".dll", tool + ".runtimeconfig.json", tool + ".deps.json", "Yahoo.Yui.Compressor.dll", "NUglify.dll" })
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(site, file), true);
            }

            var start = new ProcessStartInfo("dotnet", Path.Combine(site, tool + ".dll")) { RedirectStandardOutput = true };

            using (var process = Process.Start(start))
            {
                // Standard output is read to the end before waiting for exit, so a full pipe
                // cannot stall the child process.
                var output = process.StandardOutput.ReadToEnd();

                process.WaitForExit();
                Assert.Equal(expectedExitCode, process.ExitCode);

                return output;
            }
        }
    }
}

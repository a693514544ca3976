// Stand-in for the Yahoo.Yui.Compressor package, which no registry reached here serves: only the
// members that CompressCSS and CompressJavascript call, handing the minifying on to NUglify.
using System;
using System.Linq;
using NUglify;

namespace Yahoo.Yui.Compressor
{
    public static class CssCompressor
    {
        public static string Compress(string css)
        {
            return Uglify.Css(css).Code;
        }
    }

    public class JavaScriptCompressor
    {
        private readonly string script;

        public JavaScriptCompressor(string script)
        {
            this.script = script;
        }

        /// <summary>
        /// Throws when the script has errors, naming each of them.
        /// </summary>
        public string Compress()
        {
            var result = Uglify.Js(script);

            if (result.HasErrors)
            {
                throw new InvalidOperationException(string.Join(" ", result.Errors.Where(error => error.IsError)));
            }

            return result.Code;
        }
    }
}

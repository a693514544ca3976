/*
 * Builds one minified stylesheet per theme from each list file next to the executable. Every
 * "*.combine" file in the base directory is paired with every non-hidden subfolder of "themes".
 * The list is read line by line and each entry is resolved to a path. Files that exist are
 * concatenated, and the YUI-compressed result is written as the list's name plus ".css" into that
 * theme folder.
 */
using System;
using System.IO;
using System.Text;
using Yahoo.Yui.Compressor;

namespace CompressCSS {
    class Program {
        static void Main(string[] args) {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            string themeRootPath = Path.Combine(root, "themes");
            if (!Directory.Exists (themeRootPath)) {
                Console.WriteLine("Theme folder '{0}' does not exist.", themeRootPath);
            } else {
                // Lists form the outer loop and themes the inner one, so each list file is
                // reopened and re-read once per theme.
                foreach (string sourceFilePath in Directory.GetFiles(root, "*.combine")) {
                    foreach (string themeDir in Directory.GetDirectories(themeRootPath)) {
                        
                        var dirInfo = new DirectoryInfo(themeDir);
                        if ((dirInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden) {
                            // Folder is hidden.
                            continue;
                        }

                        string destinationFileName = string.Format("{0}.css", Path.GetFileNameWithoutExtension(sourceFilePath));
                        StringBuilder combinedCss = new StringBuilder();
                        using (StreamReader sr = new StreamReader(sourceFilePath)) {
                            string filePath = sr.ReadLine();
                            // Reading stops at end of file or at the first empty line, so entries
                            // after a blank line are never used.
                            while (!string.IsNullOrEmpty(filePath)) {
                                string combinePath;

                                // Entries starting with ".\" keep only their file name and resolve
                                // to the base directory, so ".\css\a.css" becomes root/a.css.
                                if (filePath.StartsWith (@".\")) {
                                    combinePath = Path.Combine(root, Path.GetFileName(filePath.Replace('\\', Path.DirectorySeparatorChar)));
                                
                                }
                                else if (Path.IsPathRooted(filePath)) {
                                    combinePath = filePath;
                                }
                                else {
                                    // Any other relative entry resolves inside the current theme
                                    // folder, letting one list serve every theme.
                                    combinePath = Path.Combine(themeDir, filePath);
                                }

                                if (File.Exists(combinePath) ) {
                                    // Files are appended back to back with no separator between
                                    // them.
                                    combinedCss.Append(File.ReadAllText(combinePath));
                                    Console.WriteLine("combined: '{0}'", combinePath);
                                }
                                else {
                                    Console.WriteLine("not found (ignored): '{0}'", combinePath);
                                }
                                
                                filePath = sr.ReadLine();
                            }

                        }

                        string destinationFilePath = Path.Combine(themeDir, destinationFileName);
                        string contents = combinedCss.ToString();
                        // When nothing was combined no file is written, so an earlier output file
                        // stays as it was.
                        if (!string.IsNullOrEmpty(contents)) {
                            File.WriteAllText(destinationFilePath, CssCompressor.Compress(contents));
                            Console.WriteLine("Compressed combined css to '{0}'.", destinationFilePath);
                        }
                        else {
                            Console.WriteLine("Css is empty.  Did not write '{0}'.", destinationFilePath);
                        }
                    }
                }
            }
        }
    }
}

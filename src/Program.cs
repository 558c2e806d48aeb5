/*
 * Command-line tool that takes a file name, token and value as flag/value pairs, reads the whole
 * file into memory, replaces every occurrence of the token and writes the result back over the
 * same file. LoadArguments must run first, because ReplaceToken reads only the three static fields
 * it fills in.
 */
using System;
using System.IO;
using System.Linq;

namespace ReplaceToken
{
    class Program
    {
        /// <summary>
        /// Each field stays null when its flag is absent.
        /// </summary>
        static string m_filename;
        static string m_token;
        static string m_value;

        static void Main(string[] args)
        {
            System.Console.WriteLine("");
            System.Console.WriteLine("ReplaceToken : Replaces all instances of a token in a text based file.");
            System.Console.WriteLine("");

            // Any exception from parsing or file access ends the run here with its message on
            // stderr and exit code 1, so "Completed successfully." appears only when the replacement finished.
            try
            {
                LoadArguments(args);
                ReplaceToken();
                System.Console.WriteLine("Completed successfully.");
            }
            catch (Exception e)
            {
                System.Console.Error.WriteLine(e.Message);
                Environment.ExitCode = 1;
            }
        }

        private static void LoadArguments(string[] args)
        {
            // Values are visited too; they fall through the switch unless they equal a flag.
            for (int i = 0; i < args.Count(); i++)
            {
                switch (args[i])
                {
                    case "/?":
                    case "-?":
                        // Parsing continues after help, so without -f, File.ReadAllText gets null
                        // and throws, and Main exits with code 1.
                        Help();
                        break;

                    case "/f":
                    case "-f":
                        // A flag given as the last argument has no following entry, so this index
                        // throws.
                        m_filename = args[i + 1];
                        break;

                    case "/t":
                    case "-t":
                        m_token = args[i + 1];
                        break;

                    case "/v":
                    case "-v":
                        m_value = args[i + 1];
                        break;
                }
                
            }
        }

        private static void ReplaceToken()
        {
            var file = File.ReadAllText(m_filename);

            // Replacement is ordinal and left to right without overlap, e.g. "aaa" with token "aa"
            // and value "b" becomes "ba"; a null value deletes the token.
            file = file.Replace(m_token, m_value);

            File.WriteAllText(m_filename, file);
        }

        private static void Help()
        {
            System.Console.WriteLine("Usage        : ReplaceToken -f filename -t token -v value");
            System.Console.WriteLine("");
            System.Console.WriteLine("             -f  Name of the file in which to replace the token.");
            System.Console.WriteLine("             -t  Token to the replace in the file.");
            System.Console.WriteLine("             -v  Value to replace to token with in the file.");
            System.Console.WriteLine("");
        }
    }
}

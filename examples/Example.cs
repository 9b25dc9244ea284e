/*
 * Reads SMTP settings and a list of alert settings from the JSON files named by the first two
 * command-line arguments, then prints each back to the console as JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using LocalServer;

namespace Example
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var smtp = JsonSerializer.Deserialize<SmtpSettings>(File.ReadAllText(args[0]));
            var alerts = JsonSerializer.Deserialize<List<AlertSettings>>(File.ReadAllText(args[1]));
            Console.WriteLine(JsonSerializer.Serialize(smtp));
            Console.WriteLine(JsonSerializer.Serialize(alerts));
        }
    }
}

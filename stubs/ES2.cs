// Stand-in for ES2 (Easy Save 2): Exists, Load and Save of single values by key, kept as "key=value" lines in
// one file so that a restart sees them. The file is ES2_FILE from the environment, else es2.txt in the
// working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ES2
{
    public static string path = Environment.GetEnvironmentVariable("ES2_FILE") ?? "es2.txt";

    static Dictionary<string, string> Read() => !File.Exists(path) ? new()
        : File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);

    public static bool Exists(string identifier) => Read().ContainsKey(identifier);

    public static T Load<T>(string identifier) =>
        (T)Convert.ChangeType(Read()[identifier], typeof(T), CultureInfo.InvariantCulture);

    public static void Save<T>(T data, string identifier)
    {
        var saved = Read();
        saved[identifier] = Convert.ToString(data, CultureInfo.InvariantCulture);
        File.WriteAllLines(path, saved.Select(p => p.Key + "=" + p.Value));
    }
}

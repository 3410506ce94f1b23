/*
 * Finds the repository root by walking up from the test binaries to the folder holding
 * WMessage.sln. Builds fresh SQLite files in the temp folder from the program's SQL scripts for
 * the tests.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace WMessage.Tests
{
    /// <summary>
    /// Paths in the repository, and throwaway databases made from the SQL the program ships.
    /// </summary>
    internal static class Depo
    {
        public static string Kok { get; } = KokuBul();

        public static string Kaynak => Path.Combine(Kok, "002_WMessage", "src");

        public static SqliteConnection SemadanVeritabani(string script)
        {
            // A new GUID on each call gives each database its own file.
            var dosya = Path.Combine(Path.GetTempPath(), $"wmessage-test-{Guid.NewGuid():N}.db");
            var connection = new SqliteConnection($"Data Source={dosya};Pooling=False");
            connection.Open();
            using (var command = new SqliteCommand(File.ReadAllText(Path.Combine(Kaynak, "Database", script)), connection))
            {
                command.ExecuteNonQuery();
            }
            // The script has run, and the connection is handed back closed; callers open it
            // themselves or pass it to a service.
            connection.Close();
            return connection;
        }

        private static string KokuBul()
        {
            var dizin = new DirectoryInfo(AppContext.BaseDirectory);
            // Stops at the first ancestor holding WMessage.sln; passing the filesystem root leaves
            // dizin null, which throws below.
            while (dizin != null && !File.Exists(Path.Combine(dizin.FullName, "WMessage.sln")))
            {
                dizin = dizin.Parent;
            }
            return dizin?.FullName ?? throw new InvalidOperationException("WMessage.sln bulunamadı.");
        }
    }
}

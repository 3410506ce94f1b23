/*
 * Runs checks against throwaway databases built from the shipped ayar.sql and rapor.sql scripts.
 * One check runs the settings script a second time and expects one default row in each settings
 * table. The other expects that deleting durumRapor's sqlite_sequence row before clearing the
 * table makes the next AUTOINCREMENT id start at 1 again.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using Xunit;

namespace WMessage.Tests
{
    public class DatabaseSchemaTests
    {
        /// <summary>
        /// Returns the first column of the first row; SQLite integers come back as long, hence the
        /// 1L expectations.
        /// </summary>
        private static object Tek(SqliteConnection connection, string sql) => new SqliteCommand(sql, connection).ExecuteScalar();

        [Fact]
        public void AyarBetigiIkinciCalistirmadaVarsayilanSatirlariCogaltmaz()
        {
            using var connection = Depo.SemadanVeritabani("ayar.sql");
            connection.Open();
            // App runs the script on every start.
            new SqliteCommand(File.ReadAllText(Path.Combine(Depo.Kaynak, "Database", "ayar.sql")), connection).ExecuteNonQuery();

            Assert.Equal(1L, Tek(connection, "SELECT COUNT(*) FROM smsayar"));
            Assert.Equal(1L, Tek(connection, "SELECT COUNT(*) FROM genelayar"));
            Assert.Equal("csv;0", Tek(connection, "SELECT gelenveri || ayrac || RemindMe FROM genelayar WHERE id = 1"));
        }

        [Fact]
        public void RaporSifirlamaSayaciniBaslangicaDondurur()
        {
            using var connection = Depo.SemadanVeritabani("rapor.sql");
            connection.Open();
            // Two inserts leave sqlite_sequence holding 2 for durumRapor, so the delete below has
            // exactly one row to remove.
            new SqliteCommand("INSERT INTO durumRapor (numara) VALUES ('1'), ('2')", connection).ExecuteNonQuery();

            // Ayarlar's reset: the AUTOINCREMENT counter row, then the reports.
            Assert.Equal(1, new SqliteCommand("delete from sqlite_sequence where name='durumRapor'", connection).ExecuteNonQuery());
            new SqliteCommand("delete from durumRapor", connection).ExecuteNonQuery();
            new SqliteCommand("INSERT INTO durumRapor (numara) VALUES ('3')", connection).ExecuteNonQuery();

            // Without the sequence reset this third row would get id 3 after the earlier ids 1 and
            // 2.
            Assert.Equal(1L, Tek(connection, "SELECT id FROM durumRapor"));
        }
    }
}

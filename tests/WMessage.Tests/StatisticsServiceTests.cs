/*
 * Checks StatisticsService on fresh settings and report databases. Per-category counts come from
 * the templates saved in each category. Per-day counts take only rows whose status is
 * "Gönderildi", grouped by the date part of gonderimZamani.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using WMessage.Utilities;
using Xunit;

namespace WMessage.Tests
{
    public class StatisticsServiceTests
    {
        [Fact]
        public async Task SablonuOlmayanKategoriSifirSayilir()
        {
            // Templates and categories live in the settings database and reports in the report
            // database, so the service is given both connections.
            using var ayar = Depo.SemadanVeritabani("ayar.sql");
            using var rapor = Depo.SemadanVeritabani("rapor.sql");
            var templates = new TemplateService(ayar);
            var dolu = new TemplateCategory { Name = "Dolu" };
            await templates.SaveCategoryAsync(dolu);
            // An empty category must still appear with 0, and the result must hold no "Hata" key.
            await templates.SaveCategoryAsync(new TemplateCategory { Name = "Bos" });
            await templates.SaveTemplateAsync(new MessageTemplate { Name = "a", Content = "a", CategoryId = dolu.CategoryId });
            await templates.SaveTemplateAsync(new MessageTemplate { Name = "b", Content = "b", CategoryId = dolu.CategoryId });

            var stats = await new StatisticsService(ayar, rapor).GetMessageStatsByCategory();

            Assert.Equal(2, stats["Dolu"]);
            Assert.Equal(0, stats["Bos"]);
            Assert.False(stats.ContainsKey("Hata"));
        }

        [Fact]
        public async Task YalnizGonderilenSatirlarGunGunSayilir()
        {
            using var ayar = Depo.SemadanVeritabani("ayar.sql");
            using var rapor = Depo.SemadanVeritabani("rapor.sql");
            var birinci = new DateTime(2026, 12, 1, 9, 30, 0);
            var ikinci = new DateTime(2026, 12, 2, 14, 0, 0);
            rapor.Open();
            // Three sent rows over two days plus one with another status: the first day should
            // count 2 and the second 1. The two sent rows on the first day lie two hours apart, so
            // they show grouping by date, not by timestamp.
            foreach (var (zaman, durum) in new[] { (birinci, "Gönderildi"), (birinci.AddHours(2), "Gönderildi"),
                         (birinci, "Numara Geçersiz"), (ikinci, "Gönderildi") })
            {
                var command = new SqliteCommand(
                    "INSERT INTO durumRapor (numara, mesaj, gonderimZamani, gonderimDurumu, gonderimTuru) VALUES ('+905551112233', 'm', @zaman, @durum, 'WhatsApp')", rapor);
                // The time is stored as DateTime.ToString() text in the current culture, which the
                // service must read back to take its date part.
                command.Parameters.AddWithValue("@zaman", zaman.ToString());
                command.Parameters.AddWithValue("@durum", durum);
                command.ExecuteNonQuery();
            }
            // Closed again before the service runs, the same state Depo hands connections out in.
            rapor.Close();

            var stats = await new StatisticsService(ayar, rapor).GetMessageStatsByDate();

            // Only two keys: the "Numara Geçersiz" row adds neither a day nor a count.
            Assert.Equal(2, stats.Count);
            Assert.Equal(2, stats[birinci.Date]);
            Assert.Equal(1, stats[ikinci.Date]);
        }
    }
}

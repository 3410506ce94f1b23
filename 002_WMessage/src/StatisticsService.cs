/*
 * Builds count statistics from two SQLite connections: templates per category from the first, and
 * sent messages per day from the second. Each method opens its connection if needed and closes it
 * in its finally block, so the connection is left closed when the method returns. Any exception is
 * caught and written to debug output, so callers get an empty or partly filled dictionary instead
 * of an exception.
 */
using Microsoft.Data.Sqlite;
using System.Data;
using System.Data.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

public class StatisticsService
{
    private readonly SqliteConnection _ayarConnection;
    private readonly SqliteConnection _raporConnection;

    public StatisticsService(SqliteConnection ayarConnection, SqliteConnection raporConnection)
    {
        _ayarConnection = ayarConnection;
        _raporConnection = raporConnection;
    }

    public async Task<Dictionary<string, int>> GetMessageStatsByCategory()
    {
        var stats = new Dictionary<string, int>();
        try
        {
            // The finally block closes the connection even when it was already open on entry.
            if (_ayarConnection.State != ConnectionState.Open)
                await _ayarConnection.OpenAsync();

            // The LEFT JOIN from categories keeps categories with no templates, and they get 0
            // because COUNT skips null TemplateIds. Templates whose CategoryId matches no category
            // are not counted. Two categories with the same name give two rows.
            var command = new SqliteCommand(@"
                SELECT 
                    COALESCE(c.Name, 'Kategorisiz') as Name, 
                    COUNT(m.TemplateId) as Count
                FROM TemplateCategories c
                LEFT JOIN MessageTemplates m ON c.CategoryId = m.CategoryId
                GROUP BY c.CategoryId, c.Name
                ORDER BY c.Name", _ayarConnection);

            using var reader = await command.ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                string name = reader.GetString(reader.GetOrdinal("Name"));
                int count = reader.GetInt32(reader.GetOrdinal("Count"));
                // The indexer overwrites instead of adding, so the later of two rows with the same
                // name wins.
                stats[name] = count;
            }
        }
        catch (Exception ex)
        {
            // Rows read before the failure stay in the result, next to this marker entry.
            stats["Hata"] = 0;
            Debug.WriteLine($"GetMessageStatsByCategory error: {ex.Message}");
        }
        finally
        {
            if (_ayarConnection.State == ConnectionState.Open)
                await _ayarConnection.CloseAsync();
        }

        return stats;
    }

    public async Task<Dictionary<DateTime, int>> GetMessageStatsByDate()
    {
        var stats = new Dictionary<DateTime, int>();
        try
        {
            if (_raporConnection.State != ConnectionState.Open)
                await _raporConnection.OpenAsync();

            // Keeps the text before the first space of gonderimZamani. A value with no space gives
            // an empty string, because instr returns 0.
            var command = new SqliteCommand(@"
                SELECT 
                    substr(gonderimZamani, 1, instr(gonderimZamani, ' ')-1) as Date,
                    COUNT(*) as Count
                FROM durumRapor
                WHERE gonderimDurumu = 'Gönderildi'
                GROUP BY Date
                ORDER BY Date DESC", _raporConnection);

            using var reader = await command.ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                // An empty or unparsable date string makes Parse throw, which ends the loop.
                var date = DateTime.Parse(reader.GetString(reader.GetOrdinal("Date")));
                int count = reader.GetInt32(reader.GetOrdinal("Count"));
                stats[date] = count;
            }
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"GetMessageStatsByDate error: {ex.Message}");
        }
        finally
        {
            if (_raporConnection.State == ConnectionState.Open)
                await _raporConnection.CloseAsync();
        }

        return stats;
    }
}

using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using WMessage.Utilities;
using Xunit;

namespace WMessage.Tests
{
    public class TemplateServiceTests
    {
        [Fact]
        public async Task KategoriVeEtiketliSablonKaydedilipOkunur()
        {
            using var connection = Depo.SemadanVeritabani("ayar.sql");
            var service = new TemplateService(connection);

            var kategori = new TemplateCategory { Name = "Kampanya", Description = "Indirim duyurulari" };
            await service.SaveCategoryAsync(kategori);
            var sablon = new MessageTemplate { Name = "Yaz", Content = "Merhaba {diğer}", CategoryId = kategori.CategoryId, IsFavorite = true };
            sablon.TemplateId = await service.SaveTemplateAsync(sablon);
            foreach (var etiket in new[] { "yaz", "indirim" })
            {
                await service.SaveTemplateTagMappingAsync(sablon.TemplateId, await service.SaveTagAsync(etiket));
            }

            var kategoriler = await service.GetCategoriesAsync();
            var okunan = Assert.Single(kategoriler);
            Assert.Equal(("Kampanya", "Indirim duyurulari"), (okunan.Name, okunan.Description));
            Assert.Equal(kategori.CategoryId, okunan.CategoryId);
            Assert.NotEqual(default, okunan.CreatedDate);

            connection.Open();
            var command = new SqliteCommand(@"
                SELECT m.Name, m.Content, m.CategoryId, m.IsFavorite, m.CreatedDate, group_concat(t.Name)
                FROM MessageTemplates m
                JOIN TemplateTagMappings tm ON tm.TemplateId = m.TemplateId
                JOIN TemplateTags t ON t.TagId = tm.TagId
                WHERE m.TemplateId = @id
                GROUP BY m.TemplateId", connection);
            command.Parameters.AddWithValue("@id", sablon.TemplateId);
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal("Yaz", reader.GetString(0));
            Assert.Equal("Merhaba {diğer}", reader.GetString(1));
            Assert.Equal(kategori.CategoryId, reader.GetInt32(2));
            Assert.True(reader.GetBoolean(3));
            Assert.False(reader.IsDBNull(4));
            Assert.Equal(new[] { "indirim", "yaz" }, reader.GetString(5).Split(',').OrderBy(t => t));
        }

        [Fact]
        public async Task AyniEtiketIkinciKezKaydedilinceAyniNumarayiVerir()
        {
            using var connection = Depo.SemadanVeritabani("ayar.sql");
            var service = new TemplateService(connection);

            var ilk = await service.SaveTagAsync("kampanya");
            var ikinci = await service.SaveTagAsync("kampanya");
            var baska = await service.SaveTagAsync("duyuru");

            Assert.Equal(ilk, ikinci);
            Assert.NotEqual(ilk, baska);
        }

        [Fact]
        public async Task GuncellenenSablonVeKategoriYeniDegerleriTasir()
        {
            using var connection = Depo.SemadanVeritabani("ayar.sql");
            var service = new TemplateService(connection);
            var kategori = new TemplateCategory { Name = "Eski" };
            await service.SaveCategoryAsync(kategori);
            var sablon = new MessageTemplate { Name = "Bir", Content = "a", CategoryId = kategori.CategoryId };
            sablon.TemplateId = await service.SaveTemplateAsync(sablon);

            kategori.Name = "Yeni";
            await service.UpdateCategoryAsync(kategori);
            sablon.Content = "b";
            await service.UpdateTemplateAsync(sablon);

            Assert.Equal("Yeni", Assert.Single(await service.GetCategoriesAsync()).Name);
            Assert.NotNull(sablon.UpdatedDate);
            connection.Open();
            var command = new SqliteCommand("SELECT Content, UpdatedDate IS NOT NULL FROM MessageTemplates", connection);
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal(("b", true), (reader.GetString(0), reader.GetBoolean(1)));
        }
    }
}

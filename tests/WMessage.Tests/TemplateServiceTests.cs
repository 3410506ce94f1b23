/*
 * Exercises TemplateService on a fresh settings database. A category, a favourite template and two
 * tags are saved and read back with category, tags and creation dates filled. Saving a repeated
 * tag name returns the same id. A changed category name and template content show up on the next
 * read, with UpdatedDate set.
 */
using System.Linq;
using System.Threading.Tasks;
using WMessage.Utilities;
using Xunit;

namespace WMessage.Tests
{
    public class TemplateServiceTests
    {
        [Fact]
        public async Task KategoriVeEtiketliSablonKaydedilipKategorisiVeEtiketleriyleOkunur()
        {
            using var connection = Depo.SemadanVeritabani("ayar.sql");
            var service = new TemplateService(connection);

            var kategori = new TemplateCategory { Name = "Kampanya", Description = "Indirim duyurulari" };
            // SaveCategoryAsync writes the new id back into kategori.CategoryId, which the
            // template below uses; SaveTemplateAsync returns its id instead, so it is assigned by
            // hand.
            await service.SaveCategoryAsync(kategori);
            // Braces and the letter "ğ" in the content check that placeholder text and Turkish
            // letters come back unchanged.
            var sablon = new MessageTemplate { Name = "Yaz", Content = "Merhaba {diğer}", CategoryId = kategori.CategoryId, IsFavorite = true };
            sablon.TemplateId = await service.SaveTemplateAsync(sablon);
            foreach (var etiket in new[] { "yaz", "indirim" })
            {
                // SaveTagAsync returns the tag's id, which the mapping call links to the template.
                await service.SaveTemplateTagMappingAsync(sablon.TemplateId, await service.SaveTagAsync(etiket));
            }

            var kategoriler = await service.GetCategoriesAsync();
            var okunan = Assert.Single(kategoriler);
            Assert.Equal(("Kampanya", "Indirim duyurulari"), (okunan.Name, okunan.Description));
            Assert.Equal(kategori.CategoryId, okunan.CategoryId);
            // The test never sets CreatedDate, so a non-default value shows the service or the
            // database filled it.
            Assert.NotEqual(default, okunan.CreatedDate);

            var okunanSablon = Assert.Single(await service.GetTemplatesAsync());
            Assert.Equal((sablon.TemplateId, "Yaz", "Merhaba {diğer}", true), (okunanSablon.TemplateId, okunanSablon.Name, okunanSablon.Content, okunanSablon.IsFavorite));
            Assert.NotEqual(default, okunanSablon.CreatedDate);
            Assert.Equal("Kampanya", okunanSablon.Category.Name);
            // The expected order is the reverse of saving but matches alphabetical order, so tags
            // must not come back in insertion order.
            Assert.Equal(new[] { "indirim", "yaz" }, okunanSablon.Tags.Select(t => t.Name));
        }

        [Fact]
        public async Task AyniEtiketIkinciKezKaydedilinceAyniNumarayiVerir()
        {
            using var connection = Depo.SemadanVeritabani("ayar.sql");
            var service = new TemplateService(connection);

            // A repeated name must give back the first id rather than a new one; a different name
            // must get a different id.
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

            // The same objects, with their ids already set, are passed to the update methods.
            kategori.Name = "Yeni";
            await service.UpdateCategoryAsync(kategori);
            sablon.Content = "b";
            await service.UpdateTemplateAsync(sablon);

            Assert.Equal("Yeni", Assert.Single(await service.GetCategoriesAsync()).Name);
            var okunan = Assert.Single(await service.GetTemplatesAsync());
            Assert.Equal("b", okunan.Content);
            // UpdatedDate is never set by the test, so a non-null value shows the update stamped
            // it.
            Assert.NotNull(okunan.UpdatedDate);
        }
    }
}

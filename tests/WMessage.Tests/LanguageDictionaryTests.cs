/*
 * Checks that tr-TR and en-US define the same x:Key set. Also checks that every key the program
 * asks for exists in tr-TR: GetString literals in .cs files, three Duyuru keys, and StaticResource
 * names that no other XAML file defines.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace WMessage.Tests
{
    public class LanguageDictionaryTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Takes x:Key attributes from elements at any depth; elements without one are dropped.
        /// </summary>
        private static string[] Anahtarlar(string dosya) =>
            XDocument.Load(dosya).Descendants().Select(e => (string)e.Attribute(Xaml + "Key")).Where(k => k != null).ToArray();

        private static string[] SozlukAnahtarlari(string kultur) =>
            Anahtarlar(Path.Combine(Depo.Kaynak, "Languages", $"{kultur}.xaml"));

        [Fact]
        public void IkiSozlukAyniAnahtarlariTasir()
        {
            // Sorting makes the order irrelevant, but duplicates still count, since the sequences
            // are compared element by element.
            Assert.Equal(SozlukAnahtarlari("tr-TR").OrderBy(k => k), SozlukAnahtarlari("en-US").OrderBy(k => k));
        }

        [Fact]
        public void KaynaklarinIstedigiHerAnahtarSozlukteVar()
        {
            var sozluk = SozlukAnahtarlari("tr-TR").ToHashSet();
            // Files under any obj folder are skipped, so only the source tree adds requested keys.
            var dosyalar = Directory.GetFiles(Depo.Kaynak, "*.*", SearchOption.AllDirectories)
                .Where(f => !f.Contains($"{Path.DirectorySeparatorChar}obj{Path.DirectorySeparatorChar}")).ToArray();

            var istenen = dosyalar.Where(f => f.EndsWith(".cs"))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetString\\(\"([^\"]+)\"\\)").Select(m => m.Groups[1].Value))
                .Concat(new[] { "Duyuru1", "Duyuru2", "Duyuru3" });
            // StaticResource keys that no other XAML file of the program defines come from the dictionary.
            var xamlDosyalari = dosyalar.Where(f => f.EndsWith(".xaml") && !f.Contains("Languages")).ToArray();
            var tanimli = xamlDosyalari.SelectMany(Anahtarlar).ToHashSet();
            // The pattern takes the text after "StaticResource " up to a brace or whitespace, so
            // {StaticResource Key1} yields Key1.
            var statik = xamlDosyalari
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "StaticResource ([^}\\s]+)").Select(m => m.Groups[1].Value))
                .Where(k => !tanimli.Contains(k));

            Assert.Equal(new string[0], istenen.Concat(statik).Distinct().Where(k => !sozluk.Contains(k)).ToArray());
        }
    }
}

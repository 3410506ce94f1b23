/*
 * Reads HelpWindow.xaml.cs as text and takes each folder prefix from its LoadMarkdownFiles calls
 * and each topic from its Tag strings. Expects exactly 20 topics, each mapping to a Markdown file
 * in the build output that starts with a level-one heading.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WMessage.Tests
{
    public class HelpDocumentationTests
    {
        [Fact]
        public void YardimAgacindakiHerKonununDosyasiProgramlaGelir()
        {
            var kaynak = File.ReadAllText(Path.Combine(Depo.Kaynak, "Views", "HelpWindow.xaml.cs"));
            // HelpWindow keys each file as "prefix_fileName" by the prefix of its folder.
            var klasorler = Regex.Matches(kaynak, "LoadMarkdownFiles\\(baseDir, \"([^\"]+)\", \"([^\"]+)\"\\)")
                .ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
            // The greedy first group splits a Tag at its last underscore, so "a_b_c" gives prefix
            // "a_b" and file "c".
            var etiketler = Regex.Matches(kaynak, "Tag = \"([^\"]+)_([^\"]+)\"").Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToArray();

            Assert.Equal(20, etiketler.Length);
            var eksik = etiketler
                .Select(e => Path.Combine(AppContext.BaseDirectory, "Documentation", klasorler[e.Item1], e.Item2 + ".md"))
                .Where(dosya => !File.Exists(dosya) || !File.ReadAllText(dosya).StartsWith("# "))
                .ToArray();
            Assert.Equal(new string[0], eksik);
        }
    }
}

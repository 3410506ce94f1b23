// Stand-in for MarkdownSharp (not served here): Transform hands the text on to Markdig.
namespace MarkdownSharp
{
    public class Markdown
    {
        public string Transform(string text)
        {
            return Markdig.Markdown.ToHtml(text ?? string.Empty);
        }
    }
}

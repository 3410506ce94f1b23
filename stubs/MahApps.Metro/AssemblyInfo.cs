// Stand-in for MahApps.Metro and MahApps.Metro.IconPacks (not served here): maps the XAML
// namespaces that WMessage's windows use onto this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]

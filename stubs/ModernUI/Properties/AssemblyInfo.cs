// Part of a stand-in for FirstFloor.ModernUI: assembly-level XAML and theme settings.

using System.Windows;
using System.Windows.Markup;

// Themes/Generic.xaml of this assembly holds the default styles of its controls.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// The XAML prefix mui: (xmlns "http://firstfloorsoftware.com/ModernUI") names the controls, Link and the converter.
[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Controls")]
[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Presentation")]
[assembly: XmlnsDefinition("http://firstfloorsoftware.com/ModernUI", "FirstFloor.ModernUI.Windows.Converters")]

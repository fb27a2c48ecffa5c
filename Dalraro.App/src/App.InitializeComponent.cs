// App.xaml's part of App: InitializeComponent fills the application's resources as App.xaml lists
// them, and the metadata provider lets XAML find WinUI's control types.
using Dalraro.Design;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.XamlTypeInfo;
using System;

namespace Dalraro.App;

public partial class App : IXamlMetadataProvider
{
    private readonly XamlControlsXamlMetaDataProvider _controls = new();

    private void InitializeComponent()
    {
        Resources.MergedDictionaries.Add(new XamlControlsResources());
        DalraroResources.AddTo(Resources);
    }

    public IXamlType GetXamlType(Type type) => _controls.GetXamlType(type);
    public IXamlType GetXamlType(string fullName) => _controls.GetXamlType(fullName);
    public XmlnsDefinition[] GetXmlnsDefinitions() => _controls.GetXmlnsDefinitions();
}

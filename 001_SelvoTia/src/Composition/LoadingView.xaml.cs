using Microsoft.Maui.Controls.Xaml;

namespace SelvoTia.Composition;

[XamlFilePath("Composition/LoadingView.xaml")]
public partial class LoadingView : ContentView
{
	/// <summary>
	/// Layout comes from LoadingView.xaml and is built by InitializeComponent.
	/// </summary>
	public LoadingView()
	{
		InitializeComponent();
	}
}

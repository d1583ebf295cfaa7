// MAUI's implicit usings bring Microsoft.Maui.Controls.Xaml.Extensions; the app's Extensions is the shared one.
global using Extensions = SharedMauiLibrary.Extensions;

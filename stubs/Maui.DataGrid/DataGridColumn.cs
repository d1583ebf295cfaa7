// Stand-in for Maui.DataGrid's DataGridColumn (package Maui.DataGrid), written for SelvoTia.
namespace Maui.DataGrid;

/// <summary>
/// A column of a <see cref="DataGrid"/>: its header view is shown above the rows, with this
/// column's BindingContext, and can't be edited while the column or the grid is read-only.
/// </summary>
[ContentProperty(nameof(Header))]
public class DataGridColumn : BindableObject
{
    public static readonly BindableProperty HeaderProperty =
        BindableProperty.Create(nameof(Header), typeof(View), typeof(DataGridColumn));

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(DataGridColumn), false);

    public View Header
    {
        get => (View)GetValue(HeaderProperty);
        set => SetValue(HeaderProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }
}

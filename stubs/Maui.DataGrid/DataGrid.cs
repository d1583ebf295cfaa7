// Stand-in for Maui.DataGrid's DataGrid (package Maui.DataGrid), written for SelvoTia.
using System.Collections;
using System.Collections.ObjectModel;

namespace Maui.DataGrid;

/// <summary>
/// A header row made of the columns' header views, above one row per item of
/// <see cref="ItemsSource"/> built from <see cref="RowTemplate"/>.
/// </summary>
[ContentProperty(nameof(Columns))]
public class DataGrid : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DataGrid),
            propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((DataGrid)b)._rows, (IEnumerable)n));

    public static readonly BindableProperty RowTemplateProperty =
        BindableProperty.Create(nameof(RowTemplate), typeof(DataTemplate), typeof(DataGrid),
            propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(((DataGrid)b)._rows, (DataTemplate)n));

    public static readonly BindableProperty IsReadOnlyProperty =
        BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(DataGrid), false,
            propertyChanged: (b, o, n) => ((DataGrid)b).UpdateReadOnly());

    readonly Grid _header = new();
    readonly VerticalStackLayout _rows = new();

    public DataGrid()
    {
        Columns.CollectionChanged += (s, e) => BuildHeader();
        var layout = new Grid { RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) } };
        layout.Add(_header, 0, 0);
        layout.Add(new ScrollView { Content = _rows }, 0, 1);
        Content = layout;
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate RowTemplate
    {
        get => (DataTemplate)GetValue(RowTemplateProperty);
        set => SetValue(RowTemplateProperty, value);
    }

    /// <summary>While true no column's header can be edited, whatever the column says.</summary>
    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    public ObservableCollection<DataGridColumn> Columns { get; } = new();

    void BuildHeader()
    {
        _header.Clear();
        _header.ColumnDefinitions.Clear();
        for (int i = 0; i < Columns.Count; i++)
        {
            var column = Columns[i];
            column.PropertyChanged -= ColumnChanged;
            column.PropertyChanged += ColumnChanged;
            // The host takes the column's BindingContext by a binding of its own, so the header
            // keeps it instead of inheriting the grid's.
            var host = new ContentView { Content = column.Header };
            host.SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: column));
            _header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
            _header.Add(host, i, 0);
        }
        UpdateReadOnly();
    }

    void ColumnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == DataGridColumn.HeaderProperty.PropertyName)
            BuildHeader();
        else if (e.PropertyName == DataGridColumn.IsReadOnlyProperty.PropertyName)
            UpdateReadOnly();
    }

    void UpdateReadOnly()
    {
        for (int i = 0; i < _header.Count; i++)
            ((ContentView)_header[i]).IsEnabled = !(IsReadOnly || Columns[i].IsReadOnly);
    }
}

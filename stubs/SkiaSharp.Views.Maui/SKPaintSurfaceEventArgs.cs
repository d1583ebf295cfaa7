// Stand-in for SkiaSharp.Views.Maui's SKPaintSurfaceEventArgs (package SkiaSharp.Views.Maui.Core), written for SelvoTia.
namespace SkiaSharp.Views.Maui;

/// <summary>The surface to paint on and its size and colour format.</summary>
public class SKPaintSurfaceEventArgs : EventArgs
{
    public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
    {
        Surface = surface;
        Info = info;
    }

    public SKSurface Surface { get; }

    public SKImageInfo Info { get; }
}

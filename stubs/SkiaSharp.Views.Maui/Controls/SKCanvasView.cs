// Stand-in for SkiaSharp.Views.Maui's SKCanvasView (package SkiaSharp.Views.Maui.Controls), written for SelvoTia.
namespace SkiaSharp.Views.Maui.Controls;

/// <summary>
/// A view painted by its <see cref="PaintSurface"/> handlers. With no screen, each
/// <see cref="InvalidateSurface"/> paints at once onto a real raster <see cref="SKSurface"/> the size of
/// the view (its laid-out size, else its requested size, else 600 x 600), which is kept so that
/// <see cref="Snapshot"/> can show what was drawn last.
/// </summary>
public class SKCanvasView : View
{
    const int DefaultSize = 600;

    readonly object gate = new();
    SKSurface surface;
    SKImageInfo surfaceInfo;

    public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

    /// <summary>Paints the view again: raises <see cref="PaintSurface"/> on the view's surface.</summary>
    public void InvalidateSurface()
    {
        var info = new SKImageInfo(PixelSize(Width, WidthRequest), PixelSize(Height, HeightRequest));
        lock (gate)
        {
            if (surface == null || surfaceInfo.Width != info.Width || surfaceInfo.Height != info.Height)
            {
                surface?.Dispose();
                surface = SKSurface.Create(info)
                    ?? throw new InvalidOperationException($"SkiaSharp could not create a {info.Width} x {info.Height} surface.");
                surfaceInfo = info;
            }
            PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, surfaceInfo));
            surface.Flush();
        }
    }

    /// <summary>
    /// An image of what the last <see cref="InvalidateSurface"/> drew, owned by the caller;
    /// null before the first paint.
    /// </summary>
    public SKImage Snapshot()
    {
        lock (gate)
            return surface?.Snapshot();
    }

    static int PixelSize(double laidOut, double requested) =>
        laidOut > 0 ? (int)Math.Ceiling(laidOut)
        : requested > 0 ? (int)Math.Ceiling(requested)
        : DefaultSize;
}

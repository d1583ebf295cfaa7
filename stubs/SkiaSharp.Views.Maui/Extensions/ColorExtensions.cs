// Stand-in for SkiaSharp.Views.Maui's colour conversion (package SkiaSharp.Views.Maui.Core), written for SelvoTia.
using Microsoft.Maui.Graphics;

namespace SkiaSharp.Views.Maui.Extensions;

public static class ColorExtensions
{
    /// <summary>The same colour as a SkiaSharp colour (8 bits per channel).</summary>
    public static SKColor ToSKColor(this Color color)
    {
        color.ToRgba(out byte r, out byte g, out byte b, out byte a);
        return new SKColor(r, g, b, a);
    }
}

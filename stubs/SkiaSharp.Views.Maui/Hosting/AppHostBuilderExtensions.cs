// Stand-in for SkiaSharp.Views.Maui's host set-up (package SkiaSharp.Views.Maui.Controls), written for SelvoTia.
namespace SkiaSharp.Views.Maui.Controls.Hosting;

public static class AppHostBuilderExtensions
{
    /// <summary>SKCanvasView needs no handler here: it paints without one, so nothing is registered.</summary>
    public static MauiAppBuilder UseSkiaSharp(this MauiAppBuilder builder) => builder;
}

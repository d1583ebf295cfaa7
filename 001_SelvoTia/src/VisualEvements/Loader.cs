/*
 * Shows a busy indicator of three concentric arcs, drawn with SkiaSharp, that turn at different
 * speeds. The constructor builds one stroke paint per arc, hooks the paint handler and starts a 20
 * ms dispatcher timer. Each tick advances the start angles and requests a redraw, and the paint
 * handler draws every arc from the current angles. The timer stops once the view has no window.
 */
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using SkiaSharp.Views.Maui.Controls;
using SkiaSharp.Views.Maui.Extensions;
using System;
using System.Diagnostics;

namespace SelvoTia.VisualEvements
{
    public class Loader : ContentView
    {
        SKCanvasView canvasView;
        bool isAnimating;
        /// <summary>
        /// By default the outer arc is dark red, the middle one white and the inner one black.
        /// </summary>
        public Loader() : this(SKColors.DarkRed, SKColors.White, SKColors.Black)
        {

        }
        SKPaint firstArcPaint, secondArcPaint, thirdArcPaint;
        public Loader(SKColor first, SKColor second, SKColor third)
        {
            firstArcPaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = first,
                StrokeWidth = 25,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round,
            };

            secondArcPaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = second,
                StrokeWidth = 25,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round,
            };

            thirdArcPaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = third,
                StrokeWidth = 25,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round,
            };
            canvasView = new SKCanvasView();
            canvasView.PaintSurface += CanvasView_PaintSurface;

            Content = canvasView;

            isAnimating = true;
            stopwatch.Start();
            Dispatcher.StartTimer(TimeSpan.FromMilliseconds(20), OnTimerTick);
        }

        Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Angles are in degrees: 0 points right and positive values turn clockwise on the y-down
        /// canvas, so 90 starts each arc at the bottom. The sweeps stay fixed; only the start
        /// angles change.
        /// </summary>
        float firstOvalStartAngle = 90, firstOvalSweepAngle = 100;
        float secondOvalStartAngle = 90, secondOvalSweepAngle = 90;
        float thirdOvalStartAngle = 90, thirdOvalSweepAngle = 80;
        void CanvasView_PaintSurface(object? sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            canvas.Clear();

            // Calculate the oval's bounds
            float horizontalPadding = (info.Width - 500) / 2, verticalPadding = (info.Height - 500) / 2;
            // The padding centres a 500 px square. For a 600 x 800 surface, (600 - 500) / 2 = 50
            // and (800 - 500) / 2 = 150, giving a rect from (50, 150) to (550, 650). The division
            // is done on integers, and a surface under 500 px gives negative padding, so the arcs
            // are clipped.
            SKRect firstOvalRect = new SKRect(horizontalPadding, verticalPadding, info.Width - horizontalPadding, info.Height - verticalPadding);

            // Draw the first oval
            using (SKPath firstPath = new SKPath())
            {
                firstPath.AddArc(firstOvalRect, firstOvalStartAngle, firstOvalSweepAngle);
                canvas.DrawPath(firstPath, firstArcPaint);
            }

            // Calculate the second oval's bounds
            SKRect secondOvalRect = new SKRect(horizontalPadding + 50, verticalPadding + 50, info.Width - horizontalPadding - 50, info.Height - verticalPadding - 50);

            // Draw the second oval
            using (SKPath secondPath = new SKPath())
            {
                // Insets of 50 and 100 px give radii of 250, 200 and 150. With 25 px strokes, that
                // leaves a 25 px gap between neighbouring arcs.
                secondPath.AddArc(secondOvalRect, secondOvalStartAngle, secondOvalSweepAngle);
                canvas.DrawPath(secondPath, secondArcPaint);
            }

            // Calculate the third oval's bounds
            SKRect thirdOvalRect = new SKRect(horizontalPadding + 100, verticalPadding + 100, info.Width - horizontalPadding - 100, info.Height - verticalPadding - 100);

            // Draw the third oval
            using (SKPath thirdPath = new SKPath())
            {
                thirdPath.AddArc(thirdOvalRect, thirdOvalStartAngle, thirdOvalSweepAngle);
                canvas.DrawPath(thirdPath, thirdArcPaint);
            }
        }

        bool OnTimerTick()
        {

            // Per 20 ms tick the arcs advance 5, 3 and 2 degrees, about 250, 150 and 100 degrees
            // per second, so they drift apart and line up again.
            firstOvalStartAngle += 5;
            secondOvalStartAngle += 3;
            thirdOvalStartAngle += 2;
            // Only marks the surface dirty; the drawing happens later in CanvasView_PaintSurface.
            canvasView.InvalidateSurface();

            // A loader no longer in a window (its page left) stops turning.
            return isAnimating = Window != null;
        }
    }
}

/*
 * Loads a named SVG icon from the assembly's embedded resources, draws a solid background circle
 * and then each SVG path element onto a WPF visual on a 32-unit design grid, and rasterizes the
 * result at the requested pixel size. CreateBitmap turns that WPF bitmap into a GDI+ Bitmap by
 * round-tripping it through an in-memory PNG. CreateWindowIcon builds on CreateBitmap to produce a
 * 32-pixel WinForms Icon through a temporary native icon handle.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;

namespace Interior_View_Generator;

public static class RoomDocsIcons
{
    /// <summary>
    /// Frees the native icon handle made by Bitmap.GetHicon, because an Icon created with
    /// Icon.FromHandle does not take ownership of the handle.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr handle);

    public static BitmapSource Create(string name, int size)
    {
        using var source = Assembly.GetExecutingAssembly().GetManifestResourceStream("Interior_View_Generator.Resources.Icons." + name + ".svg")
            ?? throw new InvalidOperationException("Missing RoomDocs icon: " + name);
        var document = XDocument.Load(source);
        var visual = new DrawingVisual();
        using (var context = visual.RenderOpen())
        {
            // Everything below is drawn in 32-unit coordinates; for size 64 the factor is 2, so
            // the circle at (16,16) with radius 15 becomes center (32,32) with radius 30.
            context.PushTransform(new ScaleTransform(size / 32.0, size / 32.0));
            context.DrawEllipse(new SolidColorBrush(Color.FromRgb(17, 17, 17)), null, new Point(16, 16), 15, 15);
            foreach (var element in document.Descendants().Where(e => e.Name.LocalName == "path"))
            {
                // Missing attributes fall back to no fill, a white stroke and a stroke width of
                // 1.8 design units.
                string fill = (string?)element.Attribute("fill") ?? "none";
                string stroke = (string?)element.Attribute("stroke") ?? "#ffffff";
                double width = (double?)element.Attribute("stroke-width") ?? 1.8;
                // ColorConverter accepts both named colors and hex strings; the literal "none"
                // disables the brush or pen entirely.
                Brush? fillBrush = fill == "none" ? null : new SolidColorBrush((Color)ColorConverter.ConvertFromString(fill)!);
                Pen? pen = stroke == "none" ? null : new Pen(new SolidColorBrush((Color)ColorConverter.ConvertFromString(stroke)!), width);
                if (pen != null)
                {
                    // Only an explicit "miter" produces sharp joins; any other value, or no
                    // attribute, gives round joins.
                    pen.LineJoin = (string?)element.Attribute("stroke-linejoin") == "miter" ? PenLineJoin.Miter : PenLineJoin.Round;
                    pen.StartLineCap = pen.EndLineCap = PenLineCap.Round;
                }
                // Geometry.Parse reads WPF path markup, which shares its basic command letters
                // with SVG path data.
                context.DrawGeometry(fillBrush, pen, Geometry.Parse((string)element.Attribute("d")!));
            }
            // Removes the scale pushed above before the drawing context is closed.
            context.Pop();
        }
        // At 96 DPI one device-independent unit is one pixel, so the bitmap is exactly size by
        // size pixels.
        var bitmap = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        // Freezing makes the bitmap immutable, so it can be used from threads other than the one
        // that created it.
        bitmap.Freeze();
        return bitmap;
    }

    public static Bitmap CreateBitmap(string name, int size)
    {
        using var stream = new MemoryStream();
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(Create(name, size)));
        encoder.Save(stream);
        stream.Position = 0;
        // A GDI+ Bitmap built from a stream needs that stream to stay open, so it is copied into a
        // fresh Bitmap that no longer depends on the stream being disposed here.
        using var temporary = new Bitmap(stream);
        return new Bitmap(temporary);
    }

    public static Icon CreateWindowIcon()
    {
        using var bitmap = CreateBitmap("roomdocs", 32);
        IntPtr handle = bitmap.GetHicon();
        // The clone owns its own copy of the icon data, so it stays valid after the handle is
        // destroyed in the finally block.
        try { using var icon = Icon.FromHandle(handle); return (Icon)icon.Clone(); }
        finally { DestroyIcon(handle); }
    }
}

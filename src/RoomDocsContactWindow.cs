/*
 * Builds a fixed-size, borderless, centred contact dialog in code: a dark 72-unit header row holds
 * a logo and a close button, and below it sit help text, a contact line and three buttons. Before
 * any control is created, an embedded XAML resource is read and stripped of self-closing Image
 * tags. It is then parsed, and only its root element's resource dictionary is kept. The email and
 * website buttons both go through Open, which reports failures in a message box instead of
 * throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shell;

namespace Interior_View_Generator;

/// <summary>Modal in-tool cybeNex contact surface.</summary>
public sealed class RoomDocsContactWindow : Window
{
    public RoomDocsContactWindow()
    {
        Title = "cybeNex RoomDocs - Contact";
        Width = 500;
        Height = 360;
        ResizeMode = ResizeMode.NoResize;
        WindowStyle = WindowStyle.None;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        FontFamily = new FontFamily("Segoe UI");
        Foreground = Colour("#202C3B");
        Background = Colour("#F3F5F9");
        // If the resource name does not match, the stream is null and the StreamReader constructor
        // throws.
        using (Stream s = typeof(RoomDocsContactWindow).Assembly.GetManifestResourceStream("Interior_View_Generator.RoomDocs.WpfConcept.xaml"))
        using (StreamReader r = new StreamReader(s))
        {
            // The pattern matches only self-closing tags; [^>]* stops at the first '>', so an
            // Image with a separate closing tag stays.
            string markup = Regex.Replace(r.ReadToEnd(), "<Image\\b[^>]*/>", "");
            // The parsed root must be a FrameworkElement or the cast throws; this replaces the
            // window's dictionary rather than merging into it.
            Resources = ((FrameworkElement)XamlReader.Parse(markup)).Resources;
        }
        // The caption height equals the first row's height, so the whole header is the drag area;
        // a zero resize border matches NoResize.
        WindowChrome.SetWindowChrome(this, new WindowChrome { CaptionHeight = 72, ResizeBorderThickness = new Thickness(0), GlassFrameThickness = new Thickness(0), UseAeroCaptionButtons = false });
        Grid root = new Grid();
        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(72) });
        root.RowDefinitions.Add(new RowDefinition());
        DockPanel header = new DockPanel { Margin = new Thickness(24,18,20,18) };
        Button close = new Button { Content = "×", Width = 30, FontSize = 20, Padding = new Thickness(0), Foreground = Brushes.White, Background = Brushes.Transparent, BorderThickness = new Thickness(0), ToolTip = "Close contact" };
        close.Click += (s, e) => Close();
        DockPanel.SetDock(close, Dock.Right);
        header.Children.Add(close);
        // Without this the caption area takes the mouse input and the close button never receives
        // its click.
        WindowChrome.SetIsHitTestVisibleInChrome(close, true);
        BitmapImage logo = new BitmapImage();
        // OnLoad decodes the image during EndInit, which lets the resource stream be disposed when
        // the using block ends.
        using (Stream s = typeof(RoomDocsContactWindow).Assembly.GetManifestResourceStream("Interior_View_Generator.CybeNexBadge.png"))
        { logo.BeginInit(); logo.CacheOption = BitmapCacheOption.OnLoad; logo.StreamSource = s; logo.EndInit(); }
        StackPanel brand = new StackPanel { Orientation = Orientation.Horizontal };
        brand.Children.Add(new Image { Source = logo, Width = 32, Height = 32, Margin = new Thickness(0,0,10,0) });
        brand.Children.Add(Label("RoomDocs", 18, true, Brushes.White));
        header.Children.Add(brand);
        root.Children.Add(new Border { Background = Colour("#141414"), Child = header });
        StackPanel body = new StackPanel { Margin = new Thickness(24,20,24,20) };
        Grid.SetRow(body, 1);
        body.Children.Add(Label("Contact cybeNex", 22, true));
        TextBlock help = Label("Questions, feedback or a problem with RoomDocs? Include your Revit version and a short description of what happened.", 13);
        help.Margin = new Thickness(0,10,0,14);
        body.Children.Add(help);
        body.Children.Add(Label("support@roomdocs.example", 13, true));
        StackPanel actions = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0,18,0,0) };
        Button mail = new Button { Content = "Email support", Background = Colour("#252525"), Foreground = Brushes.White, Margin = new Thickness(0,0,8,0) };
        mail.Click += (s, e) => Open("mailto:support@roomdocs.example");
        actions.Children.Add(mail);
        Button site = new Button { Content = "roomdocs.example" };
        site.Click += (s, e) => Open("https://roomdocs.example");
        actions.Children.Add(site);
        Button footerClose = new Button { Content = "Close", IsCancel = true, Margin = new Thickness(8,0,0,0) };
        footerClose.Click += (s, e) => Close();
        actions.Children.Add(footerClose);
        body.Children.Add(actions);
        root.Children.Add(body);
        Content = root;
        // Together with IsCancel on the footer button, Escape closes the window wherever focus is;
        // marking it handled stops further routing.
        PreviewKeyDown += (s, e) => { if (e.Key == System.Windows.Input.Key.Escape) { Close(); e.Handled = true; } };
    }
    private static Brush Colour(string value)
    {
        return new SolidColorBrush((Color)ColorConverter.ConvertFromString(value));
    }
    private static TextBlock Label(string text, double size, bool bold = false, Brush colour = null)
    {
        return new TextBlock { Text = text, FontSize = size, FontWeight = bold ? FontWeights.SemiBold : FontWeights.Normal, Foreground = colour ?? Colour("#202C3B"), TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center };
    }
    private void Open(string uri)
    {
        // UseShellExecute hands mailto and web links to the system's default handler; any failure
        // is shown with this window as owner.
        try { Process.Start(new ProcessStartInfo(uri) { UseShellExecute = true }); }
        catch (Exception ex) { MessageBox.Show(this, ex.Message, "Could not open contact link"); }
    }
}

using System.Globalization;
using System.Runtime.InteropServices;
using Dalraro.Design;
using Dalraro.Localization;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.Win32;
using WinRT.Interop;

namespace Dalraro.App.Gallery;

/// <summary>
/// The gallery renderer: each scenario stands up its entry component
/// in a live window, waits for transients to finish, then captures what was drawn
/// to a PNG through its own HWND.
/// </summary>
internal static class GalleryHost
{
    public static async Task RunAsync(LaunchOptions options)
    {
        try
        {
            if (options.ListGallery)
            {
                var text = string.Join(Environment.NewLine,
                    GallerySamples.List.Select(s => $"{s.Name}\t{s.Width}x{s.Height}\t{s.Board}"));
                if (options.Out is not null) await File.WriteAllTextAsync(options.Out, text);
                else Console.WriteLine(text);
                return;
            }

            // A scenario is: name, language, text scale, zoom, destination (the board
            // arm's request envelope; absent, the command line is one).
            var jobs = new List<(string Name, string Language, double Scale, double Zoom, string Path)>();
            if (options.GalleryBatch is not null)
            {
                foreach (var line in await File.ReadAllLinesAsync(options.GalleryBatch))
                {
                    var part = line.Split('|');
                    // Lines with fewer than five '|' fields, blank lines among them, are skipped;
                    // a malformed scale or zoom number throws and ends the whole run.
                    if (part.Length >= 5)
                        jobs.Add((part[0], part[1], double.Parse(part[2], CultureInfo.InvariantCulture),
                            double.Parse(part[3], CultureInfo.InvariantCulture), part[4]));
                }
            }
            else
            {
                // Without a batch file, one job runs in the current language, at text scale 1
                // unless one is given, written to the temp folder unless Out is set.
                jobs.Add((options.Gallery, Strings.Language, options.TextScale ?? 1d, options.Zoom,
                    options.Out ?? Path.Combine(Path.GetTempPath(), "dalraro-gallery-" + options.Gallery + ".png")));
            }

            foreach (var job in jobs)
            {
                Strings.Use(job.Language);
                // A missing theme, dusk and contrast all pin a dark appearance; only contrast sets
                // the second flag.
                Appearance.Pin(new Appearance.Pinned(
                    options.Theme is null or "dusk" or "contrast", options.Theme == "contrast",
                    options.ReduceMotion, options.ReduceTransparency, job.Scale));
                Appearance.TextZoom = job.Zoom;
                await RenderAsync(job.Name, options.Theme, job.Path, options.Native);
                Console.WriteLine(job.Path);
            }
        }
        catch (Exception ex)
        {
            CrashLog.Write(ex);
            // Any failure stops the remaining jobs and exits with code 3.
            Environment.ExitCode = 3;
        }
        finally
        {
            // The app exits whether the run succeeded or failed.
            Application.Current.Exit();
        }
    }

    private static async Task RenderAsync(string name, string? theme, string path, bool native)
    {
        var sample = GallerySamples.Find(name) ?? throw new ArgumentException($"No gallery sample {name}.");
        var window = new Window { Title = "Dalraro gallery · " + sample.Name };
        var root = new Grid();
        if (theme == "contrast")
        {
            // Contrast's palette lives in its own merged dictionary and wins by order;
            // merging it before any control is laid
            // out means nothing resolves through the default themed dictionaries' colours.
            root.Resources.MergedDictionaries.Add(new ResourceDictionary
            { Source = new Uri("ms-appx:///Dalraro.Design/Themes/Tokens.Contrast.g.xaml") });
        }
        // Any theme other than dawn, a missing one included, renders dark.
        root.RequestedTheme = theme == "dawn" ? ElementTheme.Light : ElementTheme.Dark;
        root.Background = theme == "contrast"
            ? new SolidColorBrush(Appearance.Contrast.Window)
            : GallerySamples.Brush("DalraroBgBrush");
        // Flow direction is read after Strings.Use has switched the language, so right-to-left
        // languages mirror the layout.
        root.FlowDirection = Strings.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        root.Children.Add(sample.Build());
        window.Content = root;
        TextTeardown.ClearSelectionOnClose(window);

        var presenter = OverlappedPresenter.Create();
        presenter.SetBorderAndTitleBar(false, false);
        presenter.IsResizable = false;
        window.AppWindow.SetPresenter(presenter);
        // GetDpiForSystem is a 96-based DPI, so 144 gives a scale of 1.5 and a 400x300 sample
        // opens as a 600x450 window of physical pixels.
        var scale = PInvoke.GetDpiForSystem() / 96.0;
        window.AppWindow.MoveAndResize(new Windows.Graphics.RectInt32(40, 40,
            (int)Math.Round(sample.Width * scale), (int)Math.Round(sample.Height * scale)));
        window.Activate();
        // Let the first frame commit and any transient finish before the capture.
        await Task.Delay(900);
        var xamlRoot = root.XamlRoot;
        if (xamlRoot is not null)
        {
            // Refocusing the focused control with pointer state drops a keyboard focus visual from
            // the capture, and the short delay lets that change draw.
            if (FocusManager.GetFocusedElement(xamlRoot) is Control focused)
            {
                focused.Focus(FocusState.Pointer);
                await Task.Delay(100);
            }
        }
        // The capture always receives the DPI scale, but the output is only scaled by it when
        // native is set; otherwise the scale factor passed is 1.
        await WindowCapture.SavePngAsync(WindowNative.GetWindowHandle(window), path, scale, native ? scale : 1d);
        window.Close();
    }
}

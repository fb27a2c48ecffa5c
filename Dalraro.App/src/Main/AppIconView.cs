using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;

namespace Dalraro.App.Main;

// A decorative fixed-size app-icon glyph. Each instance loads its own BitmapImage from the shared icon
// bytes and adds an Image once SetSourceAsync() completes, then hides the placeholder. Apps that are
// not installed get a dashed outline instead.
//
// Decorative, so screen readers skip it (`AccessibilityView.Raw`); the parent Button carries the
// accessible name. The Border placeholder renders only a background until the (async) icon arrives.
internal sealed class AppIconView : Grid
{
    private readonly Border _placeholder = new();

    public AppIconView(IAppCatalog catalog, AppId id, double size, double radius, bool installed)
    {
        Width = Height = size;         // fixed-size icon
        IsHitTestVisible = false;        // the decoration only; the parent Button is the hit target

        AutomationProperties.SetAccessibilityView(this, AccessibilityView.Raw); // the Button names the app

        if (!installed)
        {
            Children.Add(new Rectangle { RadiusX = radius, RadiusY = radius,
                Stroke = ListParts.B("DalraroTextSecondaryBrush"), StrokeThickness = 1.5,
                StrokeDashArray = new Microsoft.UI.Xaml.Media.DoubleCollection { 2, 1.5 } });
            return;
        }

        _placeholder.CornerRadius = new CornerRadius(radius);
        _placeholder.Background = ListParts.B("DalraroListsAppPlaceholderBrush");
        _placeholder.BorderBrush = ListParts.B("DalraroLineBrush");
        // The outline is drawn only in contrast mode, which is read once at construction.
        _placeholder.BorderThickness = new Thickness(Appearance.IsContrast ? 1 : 0);
        Children.Add(_placeholder);

        // The icon is decoded at twice the layout size, rounded up. A size of 20.5 asks for 41
        // pixels, and that value is also part of the cache key.
        _ = LoadAsync(catalog, id, (int)Math.Ceiling(size * 2)); // decoded at 2x
    }

    // Per-process icon cache keyed by app and pixel size. The Task itself is the cache entry, so
    // concurrent loads await the one in-flight resolve. Failures evict (next appearance retries);
    // successful entries stay for the process lifetime.
    private static readonly Dictionary<(AppId, int), Task<byte[]?>> Icons = new();

    private async Task LoadAsync(IAppCatalog catalog, AppId id, int pixels)
    {
        // Icons is a plain Dictionary with no lock, so the lookup and insert rely on every call
        // running on the UI thread. Two icons for the same key then share one Task instead of each
        // starting a resolve.
        if (!Icons.TryGetValue((id, pixels), out var task))
            Icons[(id, pixels)] = task = catalog.IconAsync(id, pixels);

        byte[]? bytes;
        // Only these exception types count as a failed load. Any other exception escapes into the
        // discarded Task and is never observed.
        try { bytes = await task; } catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidOperationException or COMException) { bytes = null; }
        // A null result or a caught exception evicts the entry, so the next view with this key
        // calls IconAsync again. Other awaiters of the same failed Task keep their placeholders.
        if (bytes is null) { Icons.Remove((id, pixels)); return; }

        try
        {
            var image = new BitmapImage { DecodePixelWidth = pixels, DecodePixelType = DecodePixelType.Physical };
            using var stream = new MemoryStream(bytes);               // disposed after SetSourceAsync
            await image.SetSourceAsync(stream.AsRandomAccessStream());
            Children.Add(new Microsoft.UI.Xaml.Controls.Image { Source = image, Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform });
            // The placeholder is collapsed only after the decode succeeds, so a decode failure
            // leaves it visible.
            _placeholder.Visibility = Visibility.Collapsed;
        }
        catch (Exception ex) when (ex is IOException or ArgumentException or COMException) { /* keep the placeholder */ }
    }
}

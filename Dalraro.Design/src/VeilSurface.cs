using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace Dalraro.Design;

/// <summary>
/// Декоративный фон Ленты. Чистое украшение: не перехватывает указатель.
///
/// На лицевом экране под контентом лежит эфирная подложка (радиальный градиент) с тонкой
/// окантовкой, а над верхней кромкой — расплывчатый овал свечения. Тени рисуются только
/// собственными кистями.
/// </summary>
public sealed class VeilSurface : Grid
{
	// Кисти считаются в коде, а не через XAML-ресурсы: свечение пересчитывается с шириной
	// поверхности и с темой.
	private readonly Ellipse _glow;        // эфирное свечение, лежит под контентом, а не поверх
	private readonly Border _edge;         // тонкая окантовка — граница, что читают глазом
	private VeilVariant _variant;

	public VeilSurface()
	{
		_glow = new Ellipse
		{
			IsHitTestVisible = false,
			VerticalAlignment = VerticalAlignment.Top,
			HorizontalAlignment = HorizontalAlignment.Center,
		};

		_edge = new Border { IsHitTestVisible = false, BorderThickness = new Thickness(1) };

		Children.Add(_glow);
		Children.Add(_edge);

		SizeChanged += (_, _) => Paint();
		ActualThemeChanged += (_, _) => Paint();
		Loaded += (_, _) => Paint();
	}

	/// <summary>Вариант подложки. Каждый вариант своей геометрии.</summary>
	public VeilVariant Variant
	{
		get => _variant;
		set { _variant = value; Paint(); }
	}

	/// <summary>
	/// Содержимое выше подложки. Индекс 0 — свечение, 1 — окантовка, поэтому контент идёт третьим
	/// и рисуется поверх света и краёв.
	/// </summary>
	public void SetContent(UIElement content)
	{
		// Drops any earlier content at index 2 and above, so the glow and edge at indices 0 and 1
		// stay in place and only one content element follows them.
		while (Children.Count > 2)
			Children.RemoveAt(2);
		Children.Add(content);
	}

	// --- Холст ---------------------------------------------------------------

	private void Paint()
	{
		bool dark = ActualTheme != ElementTheme.Light;

		// Both layers are hidden first, so each early return below leaves neither the glow nor the
		// edge showing from an earlier paint.
		_edge.Visibility = Visibility.Collapsed;
		_glow.Visibility = Visibility.Collapsed;

		// High contrast is checked before reduced transparency, so the user's contrast window
		// colour wins when both settings are on.
		if (Appearance.IsContrast)
		{
			// Высокий контраст Windows: палитра пользователя — основная, любая своя инвертирует
			// смысл, а нативный фон окна и есть давно выверенный ответ на этот режим.
			Background = new SolidColorBrush(Appearance.Contrast.Window);
			return;
		}

		if (Appearance.ReduceTransparency)
		{
			// Системное «уменьшить прозрачность»: вместо градиента и свечения — плотный сплошной фон.
			Background = new SolidColorBrush(DalraroTokens.Solid.Veil.For(dark).ToColor());
			return;
		}

		switch (_variant)
		{
			case VeilVariant.Room:
				// Зал вокруг навигации: сплошное затемнение, без свечения.
				Background = new SolidColorBrush(DalraroTokens.Colors.RoomScrim.For(dark).ToColor());
				return;
			case VeilVariant.Tab:
				// Обычный лист помимо корня Главной: насыщенный декоративный фон вокруг подчинённого
				// содержимого спорил с ним и создавал «громкое» окно в окне — внешний корневой экран
				// всё равно несёт эфирную подложку, повторять её внутри таба не нужно.
				Background = new SolidColorBrush(DalraroTokens.Colors.Bg.For(dark).ToColor());
				// Returns before the glow code, so the Tab variant stays a flat background with
				// neither glow nor edge.
				return;
			default:
				// VeilVariant.Key — лицевая Главная: эфирная подложка и окантовка.
				var veil = new RadialGradientBrush
				{
					Center = new Point(0.5, 0.30),
					GradientOrigin = new Point(0.5, 0.30),
					RadiusX = 0.5 * Math.Sqrt(2), RadiusY = 0.7 * Math.Sqrt(2),
					MappingMode = BrushMappingMode.RelativeToBoundingBox,
				};
				veil.GradientStops.Add(new GradientStop
				{ Color = DalraroTokens.Colors.VeilCenter.For(dark).ToColor(), Offset = 0.00 });
				veil.GradientStops.Add(new GradientStop
				{ Color = DalraroTokens.Colors.VeilEdge.For(dark).ToColor(), Offset = 0.65 });
				// Repeating VeilEdge at 0.65 and at 1.0 keeps the outer third a flat edge colour
				// instead of a continuing fade.
				veil.GradientStops.Add(new GradientStop
				{ Color = DalraroTokens.Colors.VeilEdge.For(dark).ToColor(), Offset = 1.0 });
				Background = veil;

				_edge.BorderBrush = new SolidColorBrush(DalraroTokens.Colors.VeilWindowEdge.For(dark).ToColor());
				_edge.Visibility = Visibility.Visible;
				break;
		}

		// Свечение: цвет токена, угасающий к прозрачному; диаметр — доля ширины поверхности,
		// центр поднят над верхней кромкой.
		double width = ActualWidth;
		// Before the first layout ActualWidth is 0, so the glow stays collapsed until SizeChanged
		// paints again.
		if (width <= 0)
			return;
		_glow.Width = _glow.Height = Math.Round(width * 0.9);            // 90% ширины поверхности
		// A negative top margin lifts the circle above the top edge; at width 400 the diameter is
		// 360 and it rises 100 above the edge.
		_glow.Margin = new Thickness(0, -Math.Round(width * 0.25), 0, 0); // выше кромки на четверть ширины
		Color c = DalraroTokens.Colors.VeilGlow.For(dark).ToColor();
		_glow.Fill = new RadialGradientBrush
		{
			RadiusX = Math.Sqrt(0.5),
			RadiusY = Math.Sqrt(0.5),
			GradientStops =
				{
					new GradientStop { Color = c, Offset = 0.00 },
					new GradientStop { Color = Color.FromArgb(0, c.R, c.G, c.B), Offset = 0.62 },
				},
		};
		_glow.Visibility = Visibility.Visible;
	}
}

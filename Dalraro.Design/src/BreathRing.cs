/*
 * Draws a circular progress ring: an Ellipse track with a Path arc on top of it. Each property
 * setter and the size, theme and load events call Draw. Draw recolours both shapes, sizes the
 * track and rebuilds the arc from the current Progress. Colours come from the contrast palette
 * when Appearance.IsContrast is set, and from dark or light tokens otherwise.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.UI;

namespace Dalraro.Design;

/// <summary>
/// Кольцо прогресса: дорожка и дуга, закрывающая долю <see cref="Progress"/>.
/// </summary>
/// <remarks>
/// Дуга считается в коде: начинается от верха и идёт по часовой стрелке; при полной доле
/// рисуется целый круг.
/// </remarks>
public sealed class BreathRing : Grid
{
	private readonly Ellipse _track;
	private readonly Path _arc;
	private double _progress;
	private double _trackThickness;
	private double _arcThickness;

	public BreathRing()
	{
		_track = new Ellipse { StrokeThickness = 1, IsHitTestVisible = false };
		_arc = new Path
		{
			StrokeThickness = 1,
			StrokeStartLineCap = PenLineCap.Round,
			StrokeEndLineCap = PenLineCap.Round,
			IsHitTestVisible = false,
		};

		_trackThickness = 1;
		_arcThickness = 1;

		Children.Add(_track);
		// The arc is added after the track, so it paints over it.
		Children.Add(_arc);

		_track.SetValue(Shape.StrokeProperty, null!);

		SizeChanged += (_, _) => Draw();
		ActualThemeChanged += (_, _) => Draw();
		Loaded += (_, _) => Draw();
	}

	/// <summary>Доля 0…1; дуга идёт по часовой стрелке от верха.</summary>
	public double Progress
	{
		get => _progress;
		// Clamping keeps the angle maths in range: 1.5 becomes 1 and -0.2 becomes 0.
		set { _progress = Math.Clamp(value, 0, 1); Draw(); }
	}

	public double TrackThickness
	{
		get => _trackThickness;
		set { _trackThickness = value; Draw(); }
	}

	public double ArcThickness
	{
		get => _arcThickness;
		set { _arcThickness = value; Draw(); }
	}

	private void Draw()
	{
		bool dark = ActualTheme != ElementTheme.Light;
		_track.Stroke = new SolidColorBrush(Appearance.IsContrast ? Appearance.Contrast.WindowText : DalraroTokens.Colors.RingTrack.For(dark).ToColor());
		_arc.Stroke = new SolidColorBrush(Appearance.IsContrast ? Appearance.Contrast.Highlight : DalraroTokens.Colors.AccentText.For(dark).ToColor());
		_track.StrokeThickness = _trackThickness;
		_arc.StrokeThickness = _arcThickness;

		double side = Math.Min(ActualWidth, ActualHeight);
		// Before layout the size is zero, so only colours and thicknesses are applied.
		if (side <= 0)
			return;

		// Example: side 100 with track 2 and arc 6 gives r = 47 and inset 2. The 96-wide track's
		// stroke is then centred 47 from the middle, matching the arc.
		double r = side / 2 - Math.Max(_trackThickness, _arcThickness) / 2;
		double inset = (Math.Max(_trackThickness, _arcThickness) - _trackThickness) / 2;
		_track.Margin = new Thickness(inset);
		_track.Width = Math.Max(0, side - 2 * inset);
		_track.Height = Math.Max(0, side - 2 * inset);

		var center = new Point(ActualWidth / 2, ActualHeight / 2);

		if (_progress <= 0)
		{
			_arc.Data = null;
			return;
		}

		// An arc whose start equals its end draws nothing, so near-full values use a whole
		// ellipse.
		if (_progress >= 0.9999)
		{
			_arc.Data = new EllipseGeometry { Center = center, RadiusX = r, RadiusY = r };
			return;
		}

		double angle = _progress * 2 * Math.PI;
		// Sine for x and negated cosine for y go clockwise from the top. At 0.25, the angle is π/2
		// and the end is (cx + r, cy).
		var end = new Point(center.X + r * Math.Sin(angle), center.Y - r * Math.Cos(angle));

		var figure = new PathFigure
		{
			StartPoint = new Point(center.X, center.Y - r),
			IsClosed = false,
		};
		// At 0.75 the angle is 1.5π, which is more than π, so the large arc is taken.
		figure.Segments.Add(new ArcSegment
		{
			Point = end,
			Size = new Size(r, r),
			SweepDirection = SweepDirection.Clockwise,
			IsLargeArc = angle > Math.PI,
		});

		var geometry = new PathGeometry();
		geometry.Figures.Add(figure);
		_arc.Data = geometry;
	}
}

/*
 * Reads a FocusDuration's underlying integer value as a count of minutes.
 */
namespace Dalraro.Domain;

public static class FocusDurationExtensions
{
	extension(FocusDuration duration)
	{
		public int Minutes => (int)duration;
		public TimeSpan Interval => TimeSpan.FromMinutes((int)duration);
	}
}

namespace Dalraro.Domain;

public static class BreathLengthExtensions
{
	extension(BreathLength length)
	{
		// A length's numeric value is its minutes, so Three is 3 minutes and 180 seconds.
		public int Minutes => (int)length;
		public int Seconds => (int)length * 60;
	}
}

// Stand-in for the device vibration plug-in: there is no device here, so it does nothing.
public static class Vibration
{
	public static void Vibrate(long milliseconds) { }
}

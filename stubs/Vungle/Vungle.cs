// Stand-in for the Vungle video ad service: no ad is available unless a test makes one so.
public class Vungle
{
	/// <summary>Whether an ad is ready; a test sets it.</summary>
	public static bool available;
	public static bool isAdvertAvailable() => available;
}

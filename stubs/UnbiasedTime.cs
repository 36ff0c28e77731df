// Stand-in for the unbiased (cheat-proof) clock plugin: here it is simply the device clock.
using System;

public class UnbiasedTime
{
	public static UnbiasedTime Instance = new UnbiasedTime();

	public DateTime Now() { return DateTime.Now; }
}

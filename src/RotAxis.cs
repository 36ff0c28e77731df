/// <summary>
/// The axis RotateSelf.mRotAxis names; the coin and car models use AxisY.
/// </summary>
public enum RotAxis
{
	AxisX,
	AxisY,
	AxisZ
}

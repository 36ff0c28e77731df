/// <summary>
/// Each name is also its clip: Resources "Audio/SFX/&lt;name&gt;_SFX".
/// </summary>
public enum GameSoundType
{
	EnemyDie,
	PickUpCoin,
	PickUpHealth,
	PickUpPower,
	UIScrollTap,
	UIGachaResult,
	UIBanner,
	UIOpenGift,
	UIButtonWrong
}

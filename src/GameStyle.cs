/// <summary>
/// The five tile styles, in this order: GameManager picks one with Random.Range(0,5).
/// </summary>
public enum GameStyle
{
	StyleDesert,
	StyleGrass,
	StyleDark,
	StyleHallow,
	StyleTree
}

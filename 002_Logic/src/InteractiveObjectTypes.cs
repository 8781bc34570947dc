/// <summary>
/// Landscape objects; ConeFlower, BerryBush and CurlyStaff count as power plants when fireflies are
/// placed.
/// </summary>
public enum InteractiveObjectTypes
{
	Grass,
	Mushroom,
	ConeFlower,
	BerryBush,
	CurlyStaff
}

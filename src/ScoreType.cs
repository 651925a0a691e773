/// <summary>
/// Categories a score award can fall under; VehiclePart awards VehicleBreak.
/// </summary>
public enum ScoreType
{
	Regular,
	BoneBreak,
	Dismembered,
	VehicleBreak,
	Air,
	Flip
}

/// <summary>
/// Kinds of goal a level can set; a VehicleParts goal grows by one for each part VehiclePart sees
/// break.
/// </summary>
public enum GoalType
{
	Score,
	Bones,
	Flips,
	Air,
	VehicleParts,
	ScoreWithoutVehicle,
	Velocity,
	TNT
}

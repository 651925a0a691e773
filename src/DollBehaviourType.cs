/// <summary>
/// Modes a doll can behave in, from relaxed and defending to flying or riding a vehicle.
/// </summary>
public enum DollBehaviourType
{
	Relax,
	Defence,
	Fly,
	OnVehicle
}

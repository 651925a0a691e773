using System.Collections.Generic;

/// <summary>
/// The saved user data and the shop catalogues: each names list lines up with its prices list by index.
/// </summary>
public static class App
{
	private static readonly UserData _userData = new UserData();

	public static UserData UserData { get { return _userData; } }

	public static readonly List<string> LevelNames = new List<string> { "Level1", "Level2", "Level3" };
	public static readonly List<int> LevelPrices = new List<int> { 0, 100, 250 };
	public static readonly List<string> PropNames = new List<string> { "Bomb", "TNT", "ArrowsLauncher", "Bouncy" };
	public static readonly List<int> PropPrices = new List<int> { 0, 50, 100, 150 };
	public static readonly List<string> VehicleNames = new List<string> { "Cart", "Bike", "Truck" };
	public static readonly List<int> VehiclePrices = new List<int> { 0, 150, 300 };
	public static readonly List<string> DollNames = new List<string> { "Dummy", "Zombie", "Robot" };
	public static readonly List<int> DollPrices = new List<int> { 0, 100, 200 };
}

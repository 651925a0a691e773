using System.Collections.Generic;

/// <summary>
/// The player's saved data. An item is bought when its flag is saved or when its catalogue price is 0.
/// </summary>
public class UserData
{
	public readonly SavedValue<int> Coins = new SavedValue<int>("Coins", 0);
	public readonly SavedValue<bool> Sound = new SavedValue<bool>("Sound", true);
	public readonly SavedValue<float> GoalValue = new SavedValue<float>("GoalValue", 0f);
	public readonly SavedValue<int> PlayedTime = new SavedValue<int>("PlayedTime", 0);

	public bool GetItemBuyStatus(string name)
	{
		return new SavedValue<bool>("Bought_" + name, false).Value || IsFree(name, App.LevelNames, App.LevelPrices) ||
		       IsFree(name, App.PropNames, App.PropPrices) || IsFree(name, App.VehicleNames, App.VehiclePrices) ||
		       IsFree(name, App.DollNames, App.DollPrices);
	}

	public void SetAndSaveItemBuyStatus(string name, bool bought)
	{
		new SavedValue<bool>("Bought_" + name, false).SetAndSave(bought);
	}

	private static bool IsFree(string name, List<string> names, List<int> prices)
	{
		int index = names.IndexOf(name);
		return index >= 0 && prices[index] == 0;
	}
}

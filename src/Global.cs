/// <summary>
/// Types shared by the game's scripts: the game states, the groceries, and one line of the receipt.
/// </summary>
public class Global
{
	public enum gameState { MENU, GAME, STATS }

	public enum itemName { Apple, Banana, Bread, Milk, Eggs, Cheese, Butter, Coffee, Rice, Cereal }

	public struct recieptInfo
	{
		public itemName name;
		public int itemPrice;
	}
}

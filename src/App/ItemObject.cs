using Engine;
namespace App
{
	/// <summary>
	/// A pick-up on the course. The leading kitty collects it (KittyUnit); an apple
	/// (CONST.RUN.ITEM.りんご) is one coin of the stage's money.
	/// </summary>
	public class ItemObject : GameObject
	{
		public bool Get;
		internal readonly int kind;

		public ItemObject(string sheet, int kind)
		{
			this.kind = kind;
			LoadTexture(sheet);
		}
	}
}

using System.Collections.Generic;

namespace ORMAccessMst
{
	/// <summary>
	/// Kinds of level-up reward.
	/// </summary>
	public enum ItemType
	{
		Diamond,
		Coin,
		Lazer,
		Barrier,
		Big,
	}

	/// <summary>
	/// One row of the level table: the star total that reaches the level and its reward.
	/// </summary>
	public class Mst_Level
	{
		public int level;
		public int star;
		public int item_type;
		public int item_num;

		static readonly List<Mst_Level> table = new List<Mst_Level>()
		{
			new Mst_Level { level = 1, star = 0, item_type = (int)ItemType.Diamond, item_num = 0 },
			new Mst_Level { level = 2, star = 3, item_type = (int)ItemType.Diamond, item_num = 5 },
			new Mst_Level { level = 3, star = 6, item_type = (int)ItemType.Coin, item_num = 100 },
			new Mst_Level { level = 4, star = 9, item_type = (int)ItemType.Diamond, item_num = 10 },
			new Mst_Level { level = 5, star = 12, item_type = (int)ItemType.Coin, item_num = 300 },
			new Mst_Level { level = 6, star = 15, item_type = (int)ItemType.Diamond, item_num = 15 },
			new Mst_Level { level = 7, star = 18, item_type = (int)ItemType.Diamond, item_num = 20 },
		};

		/// <summary>The row of that level, or null past the last level.</summary>
		public static Mst_Level Find(int level)
		{
			return table.Find(row => row.level == level);
		}
	}
}

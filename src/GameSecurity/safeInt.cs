/*
 * An int kept XOR-masked with a key of its own in memory, so a memory scanner does not find the plain value. It converts
 * to and from int, and prints as its number.
 */
namespace GameSecurity
{
	public struct safeInt
	{
		private static System.Random random = new System.Random();
		private int hidden;
		private int key;

		public safeInt(int value)
		{
			key = random.Next();
			hidden = value ^ key;
		}

		public static implicit operator safeInt(int value)
		{
			return new safeInt(value);
		}

		public static implicit operator int(safeInt value)
		{
			return value.hidden ^ value.key;
		}

		public static safeInt operator ++(safeInt value)
		{
			return (int)value + 1;
		}

		public static safeInt operator --(safeInt value)
		{
			return (int)value - 1;
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}

		public string ToString(string format)
		{
			return ((int)this).ToString(format);
		}
	}
}

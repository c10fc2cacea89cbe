/*
 * Int-valued GenericVariable asset with helpers that set the value or add to it, each returning
 * the resulting Value.
 */
using UnityEngine;

namespace LorvaTor
{
	[CreateAssetMenu(menuName = "Variables/Int")]
	public class IntVariable : GenericVariable<int>
	{
		public int SetValue(IntVariable value)
		{
			this.Value = value.Value;
			return Value;
		}

		public int AddValue(int amount)
		{
			this.Value += amount;

			return Value;
		}

		public int AddValue(IntVariable amount)
		{
			this.Value += amount.Value;

			return Value;
		}
	}
}

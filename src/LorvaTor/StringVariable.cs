/*
 * String-valued GenericVariable that can be created as an asset from the menu.
 */
using UnityEngine;



namespace LorvaTor
{
	[CreateAssetMenu(menuName = "Variables/String")]
	public class StringVariable : GenericVariable<string>
	{
	}
}

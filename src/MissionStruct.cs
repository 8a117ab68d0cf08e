/*
 * Holds one mission's expiry timestamp as an int and its values in an untyped list.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MissionStruct
{
	//==================================
	//	Time
	//==================================
	public int					timeUpTimestamp;
	//==================================
	//	Values
	//==================================
	public List<object>			values;
}

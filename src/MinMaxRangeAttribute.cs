/*
 * Property attribute that stores a lower and an upper limit for inspector drawing.
 */
using UnityEngine;

public class MinMaxRangeAttribute : PropertyAttribute
{
	public float minLimit, maxLimit;
	public MinMaxRangeAttribute(float minLimit, float maxLimit)
	{
		this.minLimit = minLimit; 
		this.maxLimit = maxLimit;
	}
}

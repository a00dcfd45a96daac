/*
 * Holds the amounts of the four resources that make up an item's cost, with a readable listing of
 * them.
 */
using UnityEngine;

public class Price {
	
	public uint batteries = 0;
	public uint bolts = 0;
	public uint propellers = 0;
	public uint nuts = 0;

	public Price()
	{ 

	}

	public override string ToString ()
	{
		return string.Format ("Batteries {0}, Bolts {1}, Propellers {2}, Nuts {3}", batteries, bolts, propellers, nuts);
	}

}

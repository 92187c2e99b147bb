/*
 * One row of the depth table: the price of reaching this level and the distance it sets.
 */
using UnityEngine;

public class DepthUpgradeModel  
{
	public double upgradeCost; 
	public int distance;
}

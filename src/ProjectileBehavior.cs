/*
 * Holds a projectile's damage amount, default 1, and damage kind.
 */
using UnityEngine;

public class ProjectileBehavior : MonoBehaviour
{
		public enum DamageType
		{
				Physical,
				Energy
		}
	
		public DamageType damageType = DamageType.Physical;
		public int damage = 1;
}

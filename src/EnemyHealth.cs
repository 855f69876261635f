/*
 * Raises a static hit event that carries this object's EnemyAI and a fixed amount of 0.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour 
{

	public delegate void EnemyHit(EnemyAI obj,float val);

	public static event EnemyHit OnEnemyHit;

	int currentHealth;
	
	public void ReduceHealth()
	{
		if(OnEnemyHit!=null)
		{
			OnEnemyHit(GetComponent<EnemyAI>(),0);
		}
	}
}

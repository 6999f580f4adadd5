/*
 * Limits shooting by ammunition and a cooldown. Each successful Trigger spends one round and
 * blocks shots until ReloadTime has passed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using RoboRyanTron.Unite2017.Variables;

public class TriggerWithMagazineAndReloadTime : MonoBehaviour 
{
	public IntReference MagazineSize_Starting;
	public IntReference MagazineSize_Max;
	public int MagazineSize;

	public FloatReference ReloadTime;

	private bool Reloaded = true;

	public PrisonGlobals.UnityEvent_Vector2 OnTriggerSuccess;
	public UnityEvent OnTriggerFailed;

	public void OnEnable()
	{
		// Each enable resets the magazine to the smaller of the starting and maximum sizes.
		if(MagazineSize_Starting < MagazineSize_Max)
		{
			MagazineSize = MagazineSize_Starting;
		}
		else
		{
			MagazineSize = MagazineSize_Max;
		}
	}

	public void Trigger(Vector2 _shootVector)
	{
		if(Reloaded && MagazineSize > 0)
		{
			Reloaded = false;
			MagazineSize --;
			OnTriggerSuccess.Invoke(_shootVector);	
			StartCoroutine("WaitForReloading");
		}
		else
		{	
			OnTriggerFailed.Invoke();
		}
	}

	private IEnumerator WaitForReloading()
	{
		yield return new WaitForSeconds(ReloadTime);
		Reloaded = true;
	}

	public void AddAmmo(int _amount)
	{
		// Ammo is clamped to the maximum. With 3 rounds, a maximum of 5 and 4 added, 7 is not
		// below 5, so the magazine becomes 5.
		if(MagazineSize + _amount < MagazineSize_Max)
		{
			MagazineSize += _amount;
		}
		else
		{
			MagazineSize = MagazineSize_Max;
		}
	}

}

/*
 * Groups the child Submarine components under this object into a squadron, then every IQ seconds
 * picks a random maneuver and staggers it across the members, starting at the leader index and
 * stepping downward with wraparound. PlaneShotDown checks whether any member is still alive. Once
 * none are, and isBonus is set, it spawns powObject and launches the bonus, then clears the array
 * and removes this component. SetLeader indexes planes, so it needs Start to have filled the array
 * first.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SquadronManager : MonoBehaviour
{
	public Submarine squadronLeader;
	public Submarine[] planes ;
	public float IQ = 5;
	public bool isBonus ;
	public GameObject powObject ;
	private bool allowTricks ;
	private int squadronLeaderId ;
	public int numOfPlanes ;
	public virtual void Start ()
	{
		allowTricks = true;
		numOfPlanes = this.transform.childCount;
		planes = new Submarine[numOfPlanes];
		for (var i = 0; i < numOfPlanes; i++ )
		{
			// GetComponent yields null for a child without Submarine; ExistPlane later skips such
			// entries.
			planes[i] = (Submarine) this.transform.GetChild(i).gameObject.GetComponent(typeof(Submarine));
		}
		// The first Think runs after 2 seconds; IQ is read only here, so later changes don't alter
		// the interval.
		InvokeRepeating("Think", 2, IQ);
	}
	
	public virtual void Think ()
	{
		// Range with ints excludes 100, so 71..99 starts a horizontal loop, 31..70 a vertical loop,
		// and 0..30 (about 31%) starts going down.
		var random = UnityEngine.Random.Range(0,100);
		if(random > 70) {
			StartCoroutine(LaunchHLooping(0));
		} else if(random > 30)
		{
			StartCoroutine(LaunchVLooping(0));
		} else 
		{
			StartCoroutine(LaunchGoingDown(0));
		}
	}
	
	public virtual IEnumerator LaunchHLooping ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		var i = squadronLeaderId;
		// The index visits each slot once going down from the leader; with 4 planes and leader 0
		// the order is 0, 3, 2, 1.
		for (var count = 0; count < planes.Length; count++ )
		{
			if(i >= planes.Length)
			{
				i = 0;
			}
			else if(i < 0)
			{
				i = planes.Length - 1;
			}
			if(ExistPlane(planes[i]))
			{
				if(planes[i]) {
					StartCoroutine(planes[i].LaunchHLooping());
				}
				// The pause follows only live planes, so dead ones are skipped without delay.
				yield return new WaitForSeconds(0.3f);
			}
			i--;
		}
	}
	
	public virtual IEnumerator LaunchVLooping ( float waitTime )
	{
		yield return new WaitForSeconds(waitTime);
		var i = squadronLeaderId;
		if(planes == null)
		{
			yield break;
		}
		for (var count = 0; count < planes.Length; count++ )
		{
			// SquadronDestroyed can null the array during the waits below.
			if(planes == null)
			{
				break;
			}
			if(i >= planes.Length)
			{
				i = 0;
			}
			else if(i < 0)
			{
				i = planes.Length - 1;
			}
			if(ExistPlane(planes[i]))
			{
				StartCoroutine(planes[i].LaunchVLooping());
				yield return new WaitForSeconds(0.8f);
			}
			i--;
		}
	}
	
	public virtual IEnumerator LaunchGoingDown ( float waitTime )
	{
		var i = squadronLeaderId;
		for (var count = 0; count < planes.Length; count++ )
		{
			if(i >= planes.Length)
			{
				i = 0;
			}
			else if(i < 0)
			{
				i = planes.Length - 1;
			}
			if(ExistPlane(planes[i]))
			{
				planes[i].LaunchGoUpDown();
				yield return new WaitForSeconds(0.8f);
			}
			i--;
		}
	}
	
	public virtual bool ExistPlane ( Submarine plane )
	{
		return plane != null && plane.IsAlive();
	}
	
	public virtual void PlaneShotDown ( Submarine plane )
	{
		if(this.IsSquadronDestroyed())
		{
			if(isBonus)
			{
				// The spawn point keeps the last downed plane's x and y but sets z to 0.
				var position = new Vector3(plane.gameObject.transform.position.x,plane.gameObject.transform.position.y,0);
				Instantiate(powObject, position, new Quaternion(0,-0.5f,0,0));
			}
			this.SquadronDestroyed();
		}
	}
	
	private bool IsSquadronDestroyed ()
	{
		for (var i = 0; i < planes.Length; i++ )
		{
			if(ExistPlane(planes[i]))
			{
				return false;
			}
		}
		return true;
	}
	
	private void SquadronDestroyed ()
	{
		for (var i = 0; i < planes.Length; i++ )
		{
			planes[i] = null;
		}
		planes = null;
		if(isBonus)
			Simulator.LaunchBonus();
		// Destroys only this component, not the GameObject or its children.
		Destroy(this);
	}
	
	public virtual void AllowTricks ()
	{
		allowTricks = true;
	}
	
	public virtual void SquadronDirection ( int direction )
	{
		for (var i = 0; i < planes.Length; i++ )
		{
			if(direction == GameManager.DIRECTION_RIGHT)
			{
				planes[i].GoRight();
			}
			else
			{
				planes[i].GoLeft();
			}
		}
	}
	
	public virtual void SetLeader ( int direction )
	{
		if(direction == GameManager.DIRECTION_RIGHT)
		{
			// Facing right makes the first child the leader; otherwise the last child leads.
			squadronLeaderId = 0;
		}
		else
		{
			squadronLeaderId = planes.Length - 1;
		}
		squadronLeader = planes[squadronLeaderId];
	}
}

/*
 * Abstract weapon base exposing stats, owner, boost amount and heavy-attack and guard-broke flags
 * with protected setters; BrokeOpponentGuard sets the guard-broke flag.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour
{
	public abstract WeaponStats Stats { get; }
	public Character Owner { get; protected set; }
	public int BoostAmount;

	public bool HeavyAttack { get; protected set; }
	public bool GuardBroke { get; protected set; }

    #region Virtual Functions
    
	public virtual void ResetWeapon() { }
	public virtual void BrokeOpponentGuard() { GuardBroke = true;}

	#endregion
}

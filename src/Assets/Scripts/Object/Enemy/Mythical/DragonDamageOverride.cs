/*
 * Scales every damage source of a dragon by one factor. The inflicter multipliers and the hook
 * damage are multiplied in place, so repeated calls compound; for example, 2 and then 1.5 gives 3.
 */
using UnityEngine;

public class DragonDamageOverride: MonoBehaviour, AnimDamageOverride
{
	public DamageInflicter damageInflicter1;
	public DamageInflicter damageInflicter2;
	public DamageInflicter damageInflicter3;
	public ClawHook jawBite;
	public ClawHook footLClaw;
	public ClawHook footRClaw;
	public DragonFire dragonFire;
	
	public void applyDamageMultiplier (float multiplier)
	{
		damageInflicter1.damageMultiplier *= multiplier;
		damageInflicter2.damageMultiplier *= multiplier;
		damageInflicter3.damageMultiplier *= multiplier;
		jawBite.damagePerSecond *= multiplier;
		footLClaw.damagePerSecond *= multiplier;
		footRClaw.damagePerSecond *= multiplier;
		dragonFire.setDamageMultiplier (multiplier);
	}
}

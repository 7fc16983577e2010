using UnityEngine;

// Token: 0x02000477 RID: 1143
public class CavecrawlerDamageOverride : MonoBehaviour, AnimDamageOverride
{
	// Token: 0x0600247A RID: 9338 RVA: 0x00002FDA File Offset: 0x000011DA
	public void applyDamageMultiplier(float multiplier)
	{
	}
}

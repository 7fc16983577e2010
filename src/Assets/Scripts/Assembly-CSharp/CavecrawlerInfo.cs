using System.Collections.Generic;
using UnityEngine;

// Token: 0x0200047A RID: 1146
public class CavecrawlerInfo : IAnimalInfo
{
	// Token: 0x0600248C RID: 9356 RVA: 0x000EBD64 File Offset: 0x000E9F64
	public override void startExtraProcessing()
	{
		// Rebuilds the list on every call, in order from position1 to position18. An unassigned
		// field is still added, as a null entry, so consumers of damagePositions must allow for
		// nulls.
		this.damagePositions = new List<GameObject>();
		this.damagePositions.Add(this.position1);
		this.damagePositions.Add(this.position2);
		this.damagePositions.Add(this.position3);
		this.damagePositions.Add(this.position4);
		this.damagePositions.Add(this.position5);
		this.damagePositions.Add(this.position6);
		this.damagePositions.Add(this.position7);
		this.damagePositions.Add(this.position8);
		this.damagePositions.Add(this.position9);
		this.damagePositions.Add(this.position10);
		this.damagePositions.Add(this.position11);
		this.damagePositions.Add(this.position12);
		this.damagePositions.Add(this.position13);
		this.damagePositions.Add(this.position14);
		this.damagePositions.Add(this.position15);
		this.damagePositions.Add(this.position16);
		this.damagePositions.Add(this.position17);
		this.damagePositions.Add(this.position18);
	}

	// Token: 0x04001DE3 RID: 7651
	public GameObject position1;

	// Token: 0x04001DE4 RID: 7652
	public GameObject position2;

	// Token: 0x04001DE5 RID: 7653
	public GameObject position3;

	// Token: 0x04001DE6 RID: 7654
	public GameObject position4;

	// Token: 0x04001DE7 RID: 7655
	public GameObject position5;

	// Token: 0x04001DE8 RID: 7656
	public GameObject position6;

	// Token: 0x04001DE9 RID: 7657
	public GameObject position7;

	// Token: 0x04001DEA RID: 7658
	public GameObject position8;

	// Token: 0x04001DEB RID: 7659
	public GameObject position9;

	// Token: 0x04001DEC RID: 7660
	public GameObject position10;

	// Token: 0x04001DED RID: 7661
	public GameObject position11;

	// Token: 0x04001DEE RID: 7662
	public GameObject position12;

	// Token: 0x04001DEF RID: 7663
	public GameObject position13;

	// Token: 0x04001DF0 RID: 7664
	public GameObject position14;

	// Token: 0x04001DF1 RID: 7665
	public GameObject position15;

	// Token: 0x04001DF2 RID: 7666
	public GameObject position16;

	// Token: 0x04001DF3 RID: 7667
	public GameObject position17;

	// Token: 0x04001DF4 RID: 7668
	public GameObject position18;
}

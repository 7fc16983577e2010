using System;
using System.Collections;
using UnityEngine;

// Token: 0x02000478 RID: 1144
public class CavecrawlerDamageProcessor : IDamageTakerProcessor
{
	// Token: 0x0600247C RID: 9340 RVA: 0x000EBB67 File Offset: 0x000E9D67
	public override void startExtraProcessing()
	{
	}

	// Token: 0x0600247D RID: 9341 RVA: 0x000EBB69 File Offset: 0x000E9D69
	public override void processDamageExtraExtra(float damage)
	{
	}

	// Token: 0x0600247E RID: 9342 RVA: 0x00005167 File Offset: 0x00003367
	public override float getDefaultInitHealth()
	{
		// Starting health used when nothing overrides it.
		return 1500f;
	}

	// Token: 0x0600247F RID: 9343 RVA: 0x000EBB6B File Offset: 0x000E9D6B
	public override void processDeathExtra()
	{
		// Limbs are broken and all piercer, claw and damage-taker objects are destroyed at once.
		// The mass change and animator removal follow after 1 s, and the blood pool after 3 s. The
		// three coroutines run on this component, so they never finish if it is destroyed or its
		// GameObject is deactivated first.
		this.animalScript.decreaseAliveCount();
		this.jointStrengthControl.breakAllLimbs();
		UnityEngine.Object.Destroy(this.piercer1);
		UnityEngine.Object.Destroy(this.piercer2);
		UnityEngine.Object.Destroy(this.piercer3);
		UnityEngine.Object.Destroy(this.piercer4);
		UnityEngine.Object.Destroy(this.claw);
		UnityEngine.Object.Destroy(this.damageTaker1);
		UnityEngine.Object.Destroy(this.damageTaker2);
		UnityEngine.Object.Destroy(this.damageTaker3);
		UnityEngine.Object.Destroy(this.damageTaker4);
		UnityEngine.Object.Destroy(this.damageTaker5);
		UnityEngine.Object.Destroy(this.damageTaker6);
		UnityEngine.Object.Destroy(this.damageTaker7);
		UnityEngine.Object.Destroy(this.damageTaker8);
		UnityEngine.Object.Destroy(this.damageTaker9);
		UnityEngine.Object.Destroy(this.damageTaker10);
		UnityEngine.Object.Destroy(this.damageTaker11);
		UnityEngine.Object.Destroy(this.damageTaker12);
		UnityEngine.Object.Destroy(this.damageTaker13);
		UnityEngine.Object.Destroy(this.damageTaker14);
		UnityEngine.Object.Destroy(this.damageTaker15);
		UnityEngine.Object.Destroy(this.damageTaker16);
		UnityEngine.Object.Destroy(this.damageTaker17);
		UnityEngine.Object.Destroy(this.damageTaker18);
		UnityEngine.Object.Destroy(this.damageTaker19);
		UnityEngine.Object.Destroy(this.damageTaker20);
		UnityEngine.Object.Destroy(this.damageTaker21);
		UnityEngine.Object.Destroy(this.damageTaker22);
		UnityEngine.Object.Destroy(this.damageTaker23);
		UnityEngine.Object.Destroy(this.damageTaker24);
		UnityEngine.Object.Destroy(this.damageTaker25);
		UnityEngine.Object.Destroy(this.damageTaker26);
		UnityEngine.Object.Destroy(this.damageTaker27);
		UnityEngine.Object.Destroy(this.damageTaker28);
		UnityEngine.Object.Destroy(this.damageTaker29);
		UnityEngine.Object.Destroy(this.damageTaker30);
		UnityEngine.Object.Destroy(this.damageTaker31);
		base.StartCoroutine(this.changeMass(1f));
		base.StartCoroutine(this.destroyAnimators(1f));
		base.StartCoroutine(this.showBloodPool(3f));
	}

	// Token: 0x06002480 RID: 9344 RVA: 0x000EBB88 File Offset: 0x000E9D88
	private IEnumerator changeMass(float waitTime)
	{
		// Assigns fixed light masses: 1 for the ass, neck and end segments, 2 for each spine part,
		// 0.5 for the upper limb segments. That totals 1 + 2 + 2 + 4×2 + 2×2 + 1 = 18.
		// computeTotalMass has to come after every assignment so the total reflects the new
		// values.
		yield return new WaitForSeconds(waitTime);
		this.rigidBodyControl.ass.mass = 1f;
		this.rigidBodyControl.lowerSpine.mass = 2f;
		this.rigidBodyControl.upperSpine.mass = 2f;
		this.rigidBodyControl.leg1A.mass = 0.5f;
		this.rigidBodyControl.leg1B.mass = 0.5f;
		this.rigidBodyControl.leg1C.mass = 1f;
		this.rigidBodyControl.leg2A.mass = 0.5f;
		this.rigidBodyControl.leg2B.mass = 0.5f;
		this.rigidBodyControl.leg2C.mass = 1f;
		this.rigidBodyControl.leg3A.mass = 0.5f;
		this.rigidBodyControl.leg3B.mass = 0.5f;
		this.rigidBodyControl.leg3C.mass = 1f;
		this.rigidBodyControl.leg4A.mass = 0.5f;
		this.rigidBodyControl.leg4B.mass = 0.5f;
		this.rigidBodyControl.leg4C.mass = 1f;
		this.rigidBodyControl.leftArm1.mass = 0.5f;
		this.rigidBodyControl.leftArm2.mass = 0.5f;
		this.rigidBodyControl.leftArm3.mass = 1f;
		this.rigidBodyControl.rightArm1.mass = 0.5f;
		this.rigidBodyControl.rightArm2.mass = 0.5f;
		this.rigidBodyControl.rightArm3.mass = 1f;
		this.rigidBodyControl.neck.mass = 1f;
		this.rigidBodyControl.computeTotalMass();
		yield break;
	}

	// Token: 0x06002481 RID: 9345 RVA: 0x000EBBA7 File Offset: 0x000E9DA7
	private IEnumerator destroyAnimators(float waitTime)
	{
		// Runs after the same 1 s delay as the mass change. After this, no clip drives the limbs.
		yield return new WaitForSeconds(waitTime);
		UnityEngine.Object.Destroy(this.legsAnimator);
		UnityEngine.Object.Destroy(this.armsAnimator);
		yield break;
	}

	// Token: 0x04001DBA RID: 7610
	public CavecrawlerRigidBodyControl rigidBodyControl;

	// Token: 0x04001DBB RID: 7611
	public CavecrawlerJointStrengthControl jointStrengthControl;

	// Token: 0x04001DBC RID: 7612
	public CavecrawlerJointAngleCopy jointAngleCopy;

	// Token: 0x04001DBD RID: 7613
	public Animator legsAnimator;

	// Token: 0x04001DBE RID: 7614
	public Animator armsAnimator;

	// Token: 0x04001DBF RID: 7615
	public GameObject damageTaker1;

	// Token: 0x04001DC0 RID: 7616
	public GameObject damageTaker2;

	// Token: 0x04001DC1 RID: 7617
	public GameObject damageTaker3;

	// Token: 0x04001DC2 RID: 7618
	public GameObject damageTaker4;

	// Token: 0x04001DC3 RID: 7619
	public GameObject damageTaker5;

	// Token: 0x04001DC4 RID: 7620
	public GameObject damageTaker6;

	// Token: 0x04001DC5 RID: 7621
	public GameObject damageTaker7;

	// Token: 0x04001DC6 RID: 7622
	public GameObject damageTaker8;

	// Token: 0x04001DC7 RID: 7623
	public GameObject damageTaker9;

	// Token: 0x04001DC8 RID: 7624
	public GameObject damageTaker10;

	// Token: 0x04001DC9 RID: 7625
	public GameObject damageTaker11;

	// Token: 0x04001DCA RID: 7626
	public GameObject damageTaker12;

	// Token: 0x04001DCB RID: 7627
	public GameObject damageTaker13;

	// Token: 0x04001DCC RID: 7628
	public GameObject damageTaker14;

	// Token: 0x04001DCD RID: 7629
	public GameObject damageTaker15;

	// Token: 0x04001DCE RID: 7630
	public GameObject damageTaker16;

	// Token: 0x04001DCF RID: 7631
	public GameObject damageTaker17;

	// Token: 0x04001DD0 RID: 7632
	public GameObject damageTaker18;

	// Token: 0x04001DD1 RID: 7633
	public GameObject damageTaker19;

	// Token: 0x04001DD2 RID: 7634
	public GameObject damageTaker20;

	// Token: 0x04001DD3 RID: 7635
	public GameObject damageTaker21;

	// Token: 0x04001DD4 RID: 7636
	public GameObject damageTaker22;

	// Token: 0x04001DD5 RID: 7637
	public GameObject damageTaker23;

	// Token: 0x04001DD6 RID: 7638
	public GameObject damageTaker24;

	// Token: 0x04001DD7 RID: 7639
	public GameObject damageTaker25;

	// Token: 0x04001DD8 RID: 7640
	public GameObject damageTaker26;

	// Token: 0x04001DD9 RID: 7641
	public GameObject damageTaker27;

	// Token: 0x04001DDA RID: 7642
	public GameObject damageTaker28;

	// Token: 0x04001DDB RID: 7643
	public GameObject damageTaker29;

	// Token: 0x04001DDC RID: 7644
	public GameObject damageTaker30;

	// Token: 0x04001DDD RID: 7645
	public GameObject damageTaker31;

	// Token: 0x04001DDE RID: 7646
	public GameObject piercer1;

	// Token: 0x04001DDF RID: 7647
	public GameObject piercer2;

	// Token: 0x04001DE0 RID: 7648
	public GameObject piercer3;

	// Token: 0x04001DE1 RID: 7649
	public GameObject piercer4;

	// Token: 0x04001DE2 RID: 7650
	public GameObject claw;
}

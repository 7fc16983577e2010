/*
 * Applies venom over time to the animal on its parent. Every quarter second, Update adds
 * venomRate, scaled by weight and immunity, to venomLevel while the rate decays. Health is capped
 * at the share left by the venom, and the skin's detail mask is repainted about every 10 points.
 * At 100 the animal is killed. Callers set or top up the rate.
 */
using UnityEngine;

public class VenomInflicter : MonoBehaviour {

	public VenomType venomType;

	public Texture albedo;
	public Texture normalMap;
	public Texture mask10;
	public Texture mask20;
	public Texture mask30;
	public Texture mask40;
	public Texture mask50;
	public Texture mask60;
	public Texture mask70;
	public Texture mask80;
	public Texture mask90;
	public Texture mask100;

	private float venomRate;
	private float venomLevel;
	/// <summary>
	/// This is the next level that triggers a repaint, and it rises by 10 each time it is passed.
	/// </summary>
	private float nextVenomLevel = 10.0f;
	private IAnimal animalScript;
	private VenomImmunity immunityScript;
	private float weightFactor = 1.0f;
	/// <summary>
	/// Multiplier from VenomImmunity for this venom type: 0 makes Start destroy the inflicter, and
	/// 1 leaves venom unreduced.
	/// </summary>
	private float immunity = 1.0f;
	private float nextTimeToIncreaseVenomLevel;

	// Use this for initialization
	void Start () {
		animalScript = transform.parent.GetComponent<IAnimal>();
		immunityScript = transform.parent.GetComponent<VenomImmunity>();
		animalScript.skinRenderer.material.EnableKeyword("_DETAIL_MULX2");
		animalScript.skinRenderer.material.EnableKeyword("_NORMALMAP");
		// weightFactor is sqrt(100 / mass × default health / actual health). For example, mass 400
		// with equal healths gives sqrt(0.25) = 0.5, halving each gain.
		weightFactor = Mathf.Sqrt(100.0f / animalScript.getAnimalMass() *
			animalScript.getDamageProcessor().getDefaultInitHealth() /
			animalScript.getDamageProcessor().getActualInitHealth());
		if(immunityScript != null && immunityScript.getImmunities().ContainsKey(venomType)){
			immunity = immunityScript.getImmunities()[venomType];
		}
		if(immunity == 0.0f){
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeSinceLevelLoad > nextTimeToIncreaseVenomLevel && venomRate > 0.0f){
			nextTimeToIncreaseVenomLevel = Time.timeSinceLevelLoad + 0.25f;
			venomLevel += venomRate * weightFactor * immunity;
			// The rate loses 5% per tick and drops to 0 below 1. For example, a rate of 2 stops
			// after 14 ticks, because 0.95^14 ≈ 0.49.
			venomRate *= 0.95f;
			if(venomRate < 1.0f){
				venomRate = 0.0f;
			}
			// Destroy is deferred, so this Update still runs the health and repaint steps below
			// after the kill.
			if(venomLevel >= 100.0f){
				animalScript.kill();
				animalScript.processExplosionOrVenomDamageExtra(1000000.0f, null);
				paintSkin();
				Destroy(gameObject);
			}
			// Health only ever goes down: at venomLevel 30, health becomes 70% of the actual
			// initial health if the current ratio is above 0.7.
			if(1.0f - venomLevel/100.0f < animalScript.getMainHealthRatio()){
				animalScript.getDamageProcessor().updateHealth(animalScript.getDamageProcessor().getActualInitHealth() * (1.0f - venomLevel/100.0f));
			}
			// The threshold rises one step per tick. A jump from 5 to 35 repaints once with mask30
			// now, and the threshold catches up on later ticks.
			if(venomLevel > nextVenomLevel){
				nextVenomLevel += 10.0f;
				paintSkin();
			}
		}
	}

	public void setVenomRate(float rate){
		venomRate = rate;
	}

	public void topUpVenomRate(float venomTopUp){
		venomRate += venomTopUp;
	}

	/// <summary>
	/// Picks the highest mask whose bound the level exceeds; at 10 or below nothing is painted.
	/// </summary>
	private void paintSkin(){
		if(venomLevel >= 100.0f){
			paintSkin(mask100);
		} else if(venomLevel > 90.0f){
			paintSkin(mask90);
		} else if(venomLevel > 80.0f){
			paintSkin(mask80);
		} else if(venomLevel > 70.0f){
			paintSkin(mask70);
		} else if(venomLevel > 60.0f){
			paintSkin(mask60);
		} else if(venomLevel > 50.0f){
			paintSkin(mask50);
		} else if(venomLevel > 40.0f){
			paintSkin(mask40);
		} else if(venomLevel > 30.0f){
			paintSkin(mask30);
		} else if(venomLevel > 20.0f){
			paintSkin(mask20);
		} else if(venomLevel > 10.0f){
			paintSkin(mask10);
		}
	}

	/// <summary>
	/// Writes the venom detail textures into the skin material whose detail keywords Start enabled.
	/// </summary>
	private void paintSkin(Texture mask){
		animalScript.skinRenderer.material.SetTexture("_DetailMask", mask);
		animalScript.skinRenderer.material.SetTexture("_DetailAlbedoMap", albedo);
		animalScript.skinRenderer.material.SetTexture("_DetailNormalMap", normalMap);
		animalScript.skinRenderer.material.SetTextureScale("_DetailAlbedoMap", new Vector2(1.5f, 1.5f));
	}
}

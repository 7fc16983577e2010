/*
 * Keeps a rigidbody's mass at the largest of its initial mass and every mass still added, so
 * overlapping additions can be removed in any order. Until init runs, changes are recorded but not
 * applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class RigidBodyBittenScript : MonoBehaviour {

	private Rigidbody rigidBady;
	private float initMass;
	private List<float> masses = new List<float>();

	// Use this for initialization
	public void init () {
		rigidBady = GetComponent<Rigidbody>();
		initMass = rigidBady.mass;
	}

	public float getInitMass(){
		return initMass;
	}

	public void addMass(float mass){
		masses.Add(mass);
		setMass();
	}

	public void removeMass(float mass){
		// Remove drops one matching entry, so a mass added twice needs two removals; a value never
		// added changes nothing.
		masses.Remove(mass);
		setMass();
	}

	private void setMass(){
		if(rigidBady != null){
			float maxMass = initMass;
			foreach(float thisMass in masses){
				if(maxMass < thisMass){
					maxMass = thisMass;
				}
			}
			rigidBady.mass = maxMass;
		}
	}

}

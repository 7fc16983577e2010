/*
 * Explodes on contact once activated and 0.5 seconds have passed since Start. It ignores objects
 * on layer 18.
 */
using UnityEngine;

public class Mine : IWeapon
{
    public GameObject mineExplosion;
    public float price;
    private float timeCreated;
    
    void Start()
    {
        timeCreated = Time.timeSinceLevelLoad;
    }

    public void detonateMine(){
        // The explosion is unparented first so destroying the mine does not remove it.
        mineExplosion.transform.parent = null;
        mineExplosion.SetActive(true);
        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other){
        if(activated && other.gameObject.layer != 18 && Time.timeSinceLevelLoad > timeCreated + 0.5f){
            detonateMine();
        }
    }

    public override void disableWeaponExtra()
    {
        
    }

    public override void enableWeaponExtra()
    {
        
    }

    public override float getPrice()
    {
        return price;
    }
}

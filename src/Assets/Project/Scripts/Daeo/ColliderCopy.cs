/*
 * Each physics step copies the on/off state of eight reference objects onto eight collider
 * objects. Each ColliderRef_ field is paired with the Collider_ field of the same suffix, so
 * toggling a reference shows up on its copy at the next FixedUpdate.
 */
using UnityEngine;

public class ColliderCopy : MonoBehaviour
{
    public GameObject ColliderRef_LFR;
    public GameObject ColliderRef_LFS;
    public GameObject ColliderRef_RFR;
    public GameObject ColliderRef_RFS;
    public GameObject ColliderRef_LBR;
    public GameObject ColliderRef_LBS;
    public GameObject ColliderRef_RBR;
    public GameObject ColliderRef_RBS;
    public GameObject Collider_LFR;
    public GameObject Collider_LFS;
    public GameObject Collider_RFR;
    public GameObject Collider_RFS;
    public GameObject Collider_LBR;
    public GameObject Collider_LBS;
    public GameObject Collider_RBR;
    public GameObject Collider_RBS;


    void FixedUpdate()
    {
        // activeSelf reads the reference's own flag, so a reference under an inactive parent still
        // switches its copy on. All sixteen fields must be assigned for every line here to run.
        Collider_LFR.gameObject.SetActive(ColliderRef_LFR.activeSelf);
        Collider_LFS.gameObject.SetActive(ColliderRef_LFS.activeSelf);
        Collider_RFR.gameObject.SetActive(ColliderRef_RFR.activeSelf);
        Collider_RFS.gameObject.SetActive(ColliderRef_RFS.activeSelf);
        Collider_LBR.gameObject.SetActive(ColliderRef_LBR.activeSelf);
        Collider_LBS.gameObject.SetActive(ColliderRef_LBS.activeSelf);
        Collider_RBR.gameObject.SetActive(ColliderRef_RBR.activeSelf);
        Collider_RBS.gameObject.SetActive(ColliderRef_RBS.activeSelf);
    }
}

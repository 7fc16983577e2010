/*
 * Describes where an animal can be struck. It holds registered damage-point objects and a body
 * midpoint, and forwards team and life queries to the animal's IAnimal script. Other code adds and
 * removes points and asks for the highest point, or for the nearest point under a height limit.
 * The script is resolved in Start, or earlier through ForceGetAnimalScript.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class IAnimalInfo : MonoBehaviour
{
    public GameObject animalScriptObject;
    private IAnimal animalScript;
    protected List<GameObject> damagePositions = new List<GameObject>();
    public GameObject midPoint;

    public abstract void startExtraProcessing();

    private void Start()
    {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
        startExtraProcessing();
    }

    /// <summary>
    /// Lets callers resolve the script before Start has run. Otherwise isAlive and getTeam
    /// dereference a null field.
    /// </summary>
    public void ForceGetAnimalScript()
    {
        animalScript = animalScriptObject.GetComponent<IAnimal>();
    }
    
    /// <summary>
    /// Needs at least one damage point, because index 0 is read first. On equal heights the
    /// earlier-added point wins.
    /// </summary>
    public Vector3 getHighestPoint()
    {
        var result = damagePositions[0];
        foreach (var dp in damagePositions)
        {
            if (dp.transform.position.y > result.transform.position.y)
            {
                result = dp;
            }
        }
        return result.transform.position;
    }
    

    /// <summary>
    /// The start value of 1,000,000 means a point only qualifies if it is nearer than that. If no
    /// point is both near enough and below maxAttackHeight, this object itself is returned, so the
    /// result is never null.
    /// </summary>
    protected GameObject getClosestPoint(List<GameObject> points, Vector3 attackerPosition, float maxAttackHeight)
    {
        var closestDistance = 1000000f;
        GameObject closestPoint = null;
        foreach (var point in points)
        {
            checkPosition(point, attackerPosition, ref closestDistance, ref closestPoint, maxAttackHeight);
        }

        if (closestPoint == null)
        {
            closestPoint = gameObject;
        }

        return closestPoint;
    }

    private void checkPosition(GameObject point, Vector3 attackerPosition, ref float closestDistance, ref GameObject closestPoint, float maxAttackHeight)
    {
        var distance = Vector3.Distance(point.transform.position, attackerPosition);
        // Both comparisons are strict. A point exactly at maxAttackHeight is excluded, and on
        // equal distance the earlier point stays.
        if (distance < closestDistance && point.transform.position.y < maxAttackHeight)
        {
            closestDistance = distance;
            closestPoint = point;
        }
    }

    public bool isAlive()
    {
        return animalScript.isAlive();
    }

    public IAnimal getAnimalScript()
    {
        return animalScript;
    }

    public int getTeam()
    {
        return animalScript.getTeam();
    }

    public GameObject getBodyMidPointObject()
    {
        return midPoint;
    }

    /// <summary>
    /// Falls back to this object when no midpoint is assigned, unlike getBodyMidPointObject, which
    /// can return null.
    /// </summary>
    public GameObject getBodyMidPointObjectSafe()
    {
        if (midPoint != null)
        {
            return midPoint;
        }
        else
        {
            return gameObject;
        }
    }

    public GameObject getClosestDamagePoint(Vector3 attackerPosition, float maxAttackHeight)
    {
        return getClosestPoint(damagePositions, attackerPosition, maxAttackHeight);
    }

    public void addDamagePoint(GameObject damagePoint)
    {
        damagePositions.Add(damagePoint);
    }

    public void RemoveDamagePoint(GameObject damagePoint)
    {
        damagePositions.Remove(damagePoint);
    }
}

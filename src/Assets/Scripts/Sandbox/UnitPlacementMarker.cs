/*
 * Colours a placement highlight red or blue from its trigger overlaps and the main script's budget
 * and unit-count limits. FixedUpdate runs a twelve-step cycle. For ten steps it refreshes the
 * colour. Then it disables the collider. On the next step it zeroes the overlap count and
 * re-enables the collider, so the count is rebuilt from fresh enter events. The placer sets cost,
 * block height and the animal flag through setters after it instantiates the highlight.
 */
using UnityEngine;

public class UnitPlacementMarker : MonoBehaviour
{
    public GameObject blueHighlight;
    public GameObject redHighlight;
    SandboxMainScript mainScript;
    /// <summary>
    /// When true, overlaps never count as obstruction, though budget and count limits still apply.
    /// </summary>
    public bool neverObstructed = false;
    bool isHighlightForAnimal = false;
    float unitCost = 0f;
    float blockHeight;
    int obstructionCount = 0;
    /// <summary>
    /// Counts FixedUpdate calls through the cycle: 0–9 recolour, 10 disables the collider, 11
    /// resets.
    /// </summary>
    int step = 0;

    Collider colaider;

    void Start()
    {
        colaider = GetComponent<Collider>();
    }

    void FixedUpdate()
    {
        if (step < 10)
        {
            if (isObstructedOrOverBudgetOrOverCountLimit())
            {
                redHighlight.SetActive(true);
                blueHighlight.SetActive(false);
            }
            else
            {
                redHighlight.SetActive(false);
                blueHighlight.SetActive(true);
            }
            step += 1;
        }
        else
        {
            if(step == 10)
            {
                step += 1;
                colaider.enabled = false;
            }
            else
            {
                step = 0;
                obstructionCount = 0;
                colaider.enabled = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Colliders on layer 23 are not counted; every counted enter needs a matching exit to
        // bring the count back down.
        if (other.gameObject.layer != 23)
        {
            obstructionCount += 1;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != 23)
        {
            obstructionCount -= 1;
        }
    }

    public bool isOverCountLimit()
    {
        // Applies only to highlights marked for animals while team 1 is selected; a count of 20
        // against a limit of 20 already counts as over.
        return (mainScript.getPlayerTeamUnitCount() >= mainScript.getPlayerUnitCountLimit()) && mainScript.getSelectedTeam() == 1 && isHighlightForAnimal;
    }

    public bool isOverBudget()
    {
        // Example: team value 90 plus cost 15 gives 105, which exceeds a limit of 100, so
        // placement is refused.
        return (mainScript.getPlayerTeamValue() + unitCost > mainScript.getPlayerBudgetLimit()) && mainScript.getSelectedTeam() == 1;
    }

    public void setHighlightForAnimal()
    {
        isHighlightForAnimal = true;
    }

    public void setUnitCost(float cost)
    {
        unitCost = cost;
    }

    public void setBlockHeight(float height)
    {
        blockHeight = height;
    }

    public float getBlockHeight()
    {
        return blockHeight;
    }

    public bool isObstructedOrOverBudgetOrOverCountLimit()
    {
        return ((obstructionCount > 0 && !neverObstructed) || isOverBudget() || isOverCountLimit());
    }

    public void setSandBoxMainScript(SandboxMainScript mainScript)
    {
        this.mainScript = mainScript;
    }
}

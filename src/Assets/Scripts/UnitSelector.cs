/*
 * Handles unit selection and orders. A left click picks one team-1 animal under the cursor, Ctrl
 * keeps the existing selection, and dragging adds every team-1 animal inside a screen box. A right
 * click on a non-team-1 animal orders the selection to attack it. Otherwise a right click on
 * ground sends the selection to that point in a square formation, running if it came within 0.33 s
 * of the previous right click. OnGUI draws the box while dragging.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitSelector : MonoBehaviour
{
    
    public Camera cam;
    //layer mask to raycast
    public LayerMask animalInfoLayer;
    public LayerMask groundLayer;
    public GameObject moveCross;
    public GameObject attackCross;

    /// <summary>
    /// Holds team-1 animals only, and each at most once, because Contains is checked before every
    /// Add. getSelectedAnimals returns this same list, so callers see it change.
    /// </summary>
    private List<IAnimal> selectedAnimals = new List<IAnimal>();

    private RaycastHit hit;
    /// <summary>
    /// Set to -100 in OnEnable so the first right click can never count as a double click.
    /// </summary>
    private float lastTimeRightClicked;
    private bool isSelecting = false;
    private Vector3 leftClickDownPoint, leftClickUpPoint;
    /// <summary>
    /// Static, so one 1×1 white texture is shared by all instances; it is rebuilt whenever any
    /// instance is enabled.
    /// </summary>
    private static Texture2D whiteTexture;

    private void OnEnable()
    {
        lastTimeRightClicked = -100;
        isSelecting = false;

        // create the static whiteTexture for all objects
        whiteTexture = new Texture2D(1, 1);
        whiteTexture.SetPixel(0, 0, Color.white);
        whiteTexture.Apply();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl)) // if not clicked with control then clear the selection table
            {
                clearSelectedAnimals();
            }                
            // single click select only one UNIT
            if (Physics.Raycast(ray, out hit, 1000.0f, animalInfoLayer))
            {
                IAnimalInfo animalInfo = hit.collider.gameObject.GetComponent<IAnimalInfo>();
                // GetComponent is used without a null check, so every collider on animalInfoLayer
                // must carry an IAnimalInfo.
                if (!selectedAnimals.Contains(animalInfo.getAnimalScript()) && animalInfo.getTeam() == 1)
                {
                    animalInfo.getAnimalScript().showSelectCircle();
                    selectedAnimals.Add(animalInfo.getAnimalScript());
                }
            }

            // start box selection            
            leftClickDownPoint = Input.mousePosition;
            isSelecting = true;
            
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (isSelecting)
            {
                leftClickUpPoint = Input.mousePosition;
                isSelecting = false;
                selectUnitsFromSelectionBox();
            }
        }
        else if (Input.GetMouseButtonDown(1))
        {
            // move cross or attack with animals on raycast
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool attackedSomeone = false;
            if (Physics.Raycast(ray, out hit, 1000.0f, animalInfoLayer))
            {
                IAnimalInfo targetAnimalInfo = hit.collider.gameObject.GetComponent<IAnimalInfo>();
                
                // Any team other than 1 counts as an enemy.
                if (targetAnimalInfo.getTeam() != 1)
                {
                    attackedSomeone = true;
                    
                    attackCross.transform.position = hit.point + new Vector3(0, 0.2f, 0);
                    attackCross.SetActive(true);
                    // With nothing selected, the attack cross still appears but nobody attacks.
                    foreach (IAnimal animal in selectedAnimals)
                    {
                        animal.forceAnimalToAttackChosenEnemy(targetAnimalInfo);
                    }
                }
            }
            // if clicked not on animal, then move there
            if (!attackedSomeone)
            {
                // Reuses the same ray but tests only ground colliders, and only when no enemy was
                // hit.
                if (Physics.Raycast(ray, out hit, 1000.0f, groundLayer)) // if clicked on ground               
                {                    
                    if(selectedAnimals.Count > 0) // if something is selected then move selection to that location
                    {
                        moveCross.transform.position = hit.point + new Vector3(0, 0.2f, 0);
                        moveCross.SetActive(true);
                        // Runs when the previous right click, of any kind, was under 0.33 s ago,
                        // because lastTimeRightClicked is updated on every right click.
                        makeAnimalsMoveToDestination(selectedAnimals, hit.point, Time.timeSinceLevelLoad - lastTimeRightClicked < 0.33f);
                    }
                }
            }
            lastTimeRightClicked = Time.timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// Lays the animals out on a square grid with side ceil(√n), centred on the destination, using
    /// the first animal's separation as spacing. With 5 animals and spacing 2, the side is 3 and
    /// the start is destination − (2, 0, 2). Offsets are (0,0), (2,0), (4,0), (0,2), (2,2). The
    /// list must be non-empty because [0] is read; the caller checks Count.
    /// </summary>
    private void makeAnimalsMoveToDestination(List<IAnimal> selectedAnimals, Vector3 destination, bool run) //sorts animals not to go to the same point and makes them move to the destination thereafter
    {
        float unitQuanityInRow = Mathf.CeilToInt(Mathf.Sqrt(selectedAnimals.Count));
        float unitsAlreadyInRow = 1;

        Vector3 destinationWithMiddleOffset = destination - new Vector3((unitQuanityInRow - 1) / 2 * selectedAnimals[0].forcedMoveFinalDestinationSeparation(), 0, (unitQuanityInRow - 1) / 2 * selectedAnimals[0].forcedMoveFinalDestinationSeparation());

        Vector3 currentOffset = new Vector3(0, 0, 0);

        foreach (IAnimal animal in selectedAnimals)
        {
            moveAnimal(animal, destinationWithMiddleOffset + currentOffset, run);
            // Comparing floats with == is exact here because both only ever hold small whole
            // numbers.
            if (unitsAlreadyInRow == unitQuanityInRow)
            {
                // Starting a new row resets x to zero and advances z by one spacing.
                currentOffset = new Vector3(0, 0, currentOffset.z + selectedAnimals[0].forcedMoveFinalDestinationSeparation());
                unitsAlreadyInRow = 1;
            }
            else
            {
                currentOffset = currentOffset + new Vector3(selectedAnimals[0].forcedMoveFinalDestinationSeparation(), 0, 0);
                unitsAlreadyInRow++;
            }
        }
    }

    private void moveAnimal(IAnimal animal, Vector3 destination, bool run)
    {
        if (run)
        {
            animal.forceAnimalToRunToDestination(destination);
        }
        else
        {
            animal.forceAnimalToWalkToDestination(destination);
        }
    }
    private void clearSelectedAnimals()
    {
        foreach (IAnimal animal in selectedAnimals)
        {
            // Entries can be null, and those are skipped when hiding circles.
            if (animal != null)
            {
                animal.hideSelectCircle();
            }
        }
        selectedAnimals.Clear();
    }

    public List<IAnimal> getSelectedAnimals()
    {
        return selectedAnimals;
    }

    /// <summary>
    /// Projects each registered animal's height reference point to viewport space, where z is the
    /// distance in front of the camera. The bounds' z runs from the near to the far clip plane, so
    /// animals behind the camera are left out.
    /// </summary>
    private void selectUnitsFromSelectionBox()
    {
        var viewportBounds = getViewportBounds(leftClickDownPoint, leftClickUpPoint);

        foreach (IAnimal animal in IAnimal.getAnimalRegister())
        {
            if (viewportBounds.Contains(cam.WorldToViewportPoint(animal.getHeightReferencePos())) && animal.getTeam() == 1 && !selectedAnimals.Contains(animal))
            {
                animal.showSelectCircle();
                selectedAnimals.Add(animal);
            }
        }   
    }

    private void OnGUI()
    {
        if (isSelecting)
        {
            // Create a rect from both reference corners
            var rect = getScreenRect(leftClickDownPoint, Input.mousePosition);
            drawScreenRect(rect, new Color(0.55f, 0.96f, 1f, 0.1f));
            drawScreenRectBorder(rect, 2, new Color(0.55f, 0.96f, 1f, 0.5f));
            
        }
    }

    /// <summary>
    /// x and y are normalised 0–1 viewport coordinates and are ordered with Min/Max, so the drag
    /// direction does not matter.
    /// </summary>
    private Bounds getViewportBounds(Vector3 screenPosition1, Vector3 screenPosition2)
    {
        var v1 = cam.ScreenToViewportPoint(screenPosition1);
        var v2 = cam.ScreenToViewportPoint(screenPosition2);
        var min = Vector3.Min(v1, v2);
        var max = Vector3.Max(v1, v2);
        min.z = cam.nearClipPlane;
        max.z = cam.farClipPlane;

        var bounds = new Bounds();
        bounds.SetMinMax(min, max);
        return bounds;
    }

    /**
     * Creates a rectangle given 2 points that are the corners in screenspace
     */
    private Rect getScreenRect(Vector3 screenPosition1, Vector3 screenPosition2)
    {
        // Move origin from bottom left to top left
        screenPosition1.y = Screen.height - screenPosition1.y;
        screenPosition2.y = Screen.height - screenPosition2.y;
        // Calculate corners
        var topLeft = Vector3.Min(screenPosition1, screenPosition2);
        var bottomRight = Vector3.Max(screenPosition1, screenPosition2);
        // Create Rect
        return Rect.MinMaxRect(topLeft.x, topLeft.y, bottomRight.x, bottomRight.y);
    }

    /// <summary>
    /// The four strips lie inside the rect and overlap at the corners.
    /// </summary>
    private void drawScreenRectBorder(Rect rect, float thickness, Color color)
    {
        // Top
        drawScreenRect(new Rect(rect.xMin, rect.yMin, rect.width, thickness), color);
        // Left
        drawScreenRect(new Rect(rect.xMin, rect.yMin, thickness, rect.height), color);
        // Right
        drawScreenRect(new Rect(rect.xMax - thickness, rect.yMin, thickness, rect.height), color);
        // Bottom
        drawScreenRect(new Rect(rect.xMin, rect.yMax - thickness, rect.width, thickness), color);
    }

    private void drawScreenRect(Rect rect, Color color)
    {
        // GUI.color persists for the rest of this OnGUI pass, so each draw sets it first.
        GUI.color = color;
        GUI.DrawTexture(rect, whiteTexture);
    }

}

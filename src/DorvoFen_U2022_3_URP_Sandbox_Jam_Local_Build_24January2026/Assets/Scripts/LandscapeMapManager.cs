using UnityEngine;

// Shows the map's landscape and, on it, the player's placement blocker chosen by the map's area lock.
public class LandscapeMapManager : MonoBehaviour
{
    public SandboxMainScript mainScript;
    // one per landscape, in the order of the map's landscape number (1 = the first)
    public GameObject[] landscapes;

    private int currentMap;

    public void setMap(int map)
    {
        currentMap = map;
        mainScript.setLandscape(map);
        for (int i = 0; i < landscapes.Length; i++)
        {
            landscapes[i].SetActive(i == map - 1);
        }
    }

    // The blockers are the UnitPlacementBlockers under the landscape, in order: area lock n (the Dropdown index) shows the
    // n-th one, 0 shows none.
    public void showPlacementBlocker()
    {
        UnitPlacementBlocker[] blockers = getPlacementBlockers();
        int areaLock = mainScript.getMapAreaLock();
        for (int i = 0; i < blockers.Length; i++)
        {
            blockers[i].gameObject.SetActive(i == areaLock - 1);
        }
    }

    // The blockers' colliders would stand in the way of the fighting units.
    public void startBattle()
    {
        foreach (UnitPlacementBlocker blocker in getPlacementBlockers())
        {
            blocker.gameObject.SetActive(false);
        }
    }

    public void stopBattle()
    {
        showPlacementBlocker();
    }

    private UnitPlacementBlocker[] getPlacementBlockers()
    {
        return landscapes[currentMap - 1].GetComponentsInChildren<UnitPlacementBlocker>(true);
    }
}

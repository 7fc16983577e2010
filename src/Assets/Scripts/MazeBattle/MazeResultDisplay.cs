/*
 * Holds Text fields for score and maze coin; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class MazeResultDisplay : MonoBehaviour
{
    public Text Score;
    public Text MazeCoin;

    void Start()
    {
       
    }

    void Update()
    {
        
    }
}

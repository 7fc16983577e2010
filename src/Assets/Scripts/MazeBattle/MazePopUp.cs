/*
 * Maze coin exchange window. Awake clones the MazeAnimalDisplay template once per
 * ExchangeAnimalInfo entry and links each clone back to this popup. OnEnable shows the saved maze
 * coin total, keeps it updated through SaveManager's coin-change event and calls Refresh, which
 * lists unowned animals before owned ones. Battle hands off to FPSMazeBattleManage.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MazePopUp : MonoBehaviour
{
    public Text TotalScoreTxt;
    [SerializeField]
    public AnimalIDAndSprite[] ExchangeAnimalInfo;
    public MazeAnimalDisplay MazeAnimalDisplay;
    public Transform MazeAnimalDisplayParent;
    public GameObject NotEnoughCoin;

    private List<MazeAnimalDisplay> MazeAnimalDisplayList;
    
    void Awake()
    {
        MazeAnimalDisplayList = new List<MazeAnimalDisplay>();
        for(int i=0;i< ExchangeAnimalInfo.Length; i++)
        {
            // Clones are created at the origin and reparented, then local scale is reset to 1
            // because reparenting keeps world scale.
            MazeAnimalDisplay mazeAnimalDisplay = Instantiate(this.MazeAnimalDisplay, new Vector3(0f, 0f, 0f), Quaternion.identity);
            mazeAnimalDisplay.GetComponent<RectTransform>().SetParent(MazeAnimalDisplayParent.transform);
            mazeAnimalDisplay.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            mazeAnimalDisplay.gameObject.SetActive(true);
            mazeAnimalDisplay.AnimalID = ExchangeAnimalInfo[i].AnimalID;
            mazeAnimalDisplay.AnimalIcon.sprite = ExchangeAnimalInfo[i].AnimalSprite;
            mazeAnimalDisplay.NeedCoin = ExchangeAnimalInfo[i].NeedCoin;
            mazeAnimalDisplay.NeedCoinTxt.text = mazeAnimalDisplay.NeedCoin.ToString();
            mazeAnimalDisplay.MazePopUp = this;
            MazeAnimalDisplayList.Add(mazeAnimalDisplay);
        }
    }

    void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        TotalScoreTxt.text = SaveManager.UserSaveFile.UserTotalMazeCoin.ToString();
        // Subscribed on enable and removed on disable, so only an active popup updates the text.
        SaveManager.Instance.OnUserPuzzleCoinChange += Instance_OnUserPuzzleCoinChange;
        Refresh();
    }

    private void OnDisable()
    {
        // Skips unsubscribing once the SaveManager object has been destroyed.
        if (SaveManager.Instance)
        {
            SaveManager.Instance.OnUserPuzzleCoinChange -= Instance_OnUserPuzzleCoinChange;
        }
    }

    public void Refresh()
    {
        List<MazeAnimalDisplay> ownList = new List<MazeAnimalDisplay>();
        List<MazeAnimalDisplay> notOwnList = new List<MazeAnimalDisplay>();
        for (int i=0;i<MazeAnimalDisplayList.Count;i++)
        {
            MazeAnimalDisplay mazeAnimalDisplay = MazeAnimalDisplayList[i];
            mazeAnimalDisplay.Refresh();
            if(mazeAnimalDisplay.IsOwn())
            {
                ownList.Add(mazeAnimalDisplay);
            }
            else
            {
                notOwnList.Add(mazeAnimalDisplay);
            }
        }
        // Sibling indices put unowned entries first and owned ones after, each group keeping list
        // order. With four entries where only the second is owned, the order becomes 1, 3, 4, 2.
        for(int i=0;i<notOwnList.Count;i++)
        {
            notOwnList[i].transform.SetSiblingIndex(i);
        }
        for (int i = 0; i < ownList.Count; i++)
        {
            ownList[i].transform.SetSiblingIndex(notOwnList.Count + i);
        }
    }

    private void Instance_OnUserPuzzleCoinChange(int coins)
    {
        TotalScoreTxt.text = coins.ToString();
    }

    public void Battle()
    {
       FPSMazeBattleManage.Instance.StartMazeBattle();
    }

    //test
    public void TestAddCoin()
    {
        SaveManager.Instance.IncreaseMazeCoin(100);
    }
    public void TestSubtractCoin()
    {
        // Spends 100 coins, or the whole balance when it is below 100.
        if (SaveManager.Instance.HaveEnoughMazeCoin(100))
        {
            SaveManager.Instance.SpendMazeCoin(100);
        }
        else
        {
            SaveManager.Instance.SpendMazeCoin(SaveManager.UserSaveFile.UserTotalMazeCoin);
        }
    }
}

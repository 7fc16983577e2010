/*
 * One entry in the maze exchange list. Refresh shows the exchange or owned button depending on
 * whether SaveManager has AnimalID unlocked. Exchange spends NeedCoin to unlock it and refreshes,
 * or shows the popup's not-enough-coin panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MazeAnimalDisplay : MonoBehaviour
{
    public int AnimalID;
    public GameObject ExchangeBtn;
    public GameObject OwnBtn;
    public Image AnimalIcon;
    public Text NeedCoinTxt;
    public int NeedCoin;

    /// <summary>
    /// MazePopUp sets this when it creates the entry; both branches of Exchange need it.
    /// </summary>
    [HideInInspector]
    public MazePopUp MazePopUp = null;
    
    void Start()
    {
    }
    
    void Update()
    {
    }

    public void Refresh()
    {
        ExchangeBtn.gameObject.SetActive(!IsOwn());
        OwnBtn.gameObject.SetActive(IsOwn());
    }

    public bool IsOwn()
    {
        return SaveManager.Instance.IsItemAvailable(AnimalID);
    }

    public void Exchange()
    {
        if(SaveManager.Instance.HaveEnoughMazeCoin(NeedCoin))
        {
            SaveManager.Instance.SpendMazeCoin(NeedCoin);
            SaveManager.Instance.MakeItemAvailable(AnimalID);
            MazePopUp.Refresh();
            Refresh();
        }
        else
        {
            MazePopUp.NotEnoughCoin.SetActive(true);
        }
    }
}

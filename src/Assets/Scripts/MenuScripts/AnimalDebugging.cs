/*
 * Debug panel for one animal. SetAnimal stores the animal as an IAnimal and, based on its prefab
 * index, also keeps it in the matching typed field. Update writes the animal's prefab index, AI
 * mode and activity mode into three labels every frame. Each Btn_Action button passes its own
 * number (1 to 5) to the debug method of every typed field that is set, so only the animals that
 * SetAnimal matched respond.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalDebugging : MonoBehaviour
{
    /// <summary>
    /// Public, but the shown code never reads it; the index shown in the label comes from the
    /// animal.
    /// </summary>
    public int PrefabIndex;
    public Text PrefabIndexTxt;
    public Text AImodeTxt;
    public Text ActivityModeTxt;

    /// <summary>
    /// Drives the labels in Update; null until SetAnimal is first called.
    /// </summary>
    private IAnimal TargetAnimal;
    /// <summary>
    /// At most one of the typed fields below is filled per SetAnimal call, picked by prefab index.
    /// </summary>
    private Terror Terror;
    private Velociraptor Velociraptor;
    private Sabre Sabre;
    private Tiger Tiger;
    private Daeo Daeo;
    private CapeBuffalo CapeBuffalo;
    private ElephantMA ElephantMA;
    private Paraceratherium Paraceratherium;
    private Brachiosaurus Brachiosaurus;
    private GoroNew GoroNew;
    private Dunkall Dunkall;
    private Crab Crab;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetAnimal(IAnimal animal)
    {
        // TargetAnimal is set whatever the index, so the labels update even when no typed field
        // matches.
        TargetAnimal = animal;
        // Each branch compares the prefab index with a fixed value and uses an as-cast, which
        // gives null if the object is not of that type. An index that matches no branch fills no
        // typed field, so the buttons do nothing for that animal.
        if(TargetAnimal.getPrefabIndex() == 159)
        {
            // Typed fields filled by an earlier call are not cleared here, so they stay set after
            // a later call with another animal.
            Terror = animal as Terror;
        }
        else if (TargetAnimal.getPrefabIndex() == 18)
        {
            Velociraptor = animal as Velociraptor;
        }
        else if (TargetAnimal.getPrefabIndex() == 163)
        {
            Sabre = animal as Sabre;
        }
        else if (TargetAnimal.getPrefabIndex() == 4)
        {
            Tiger = animal as Tiger;
        }
        else if (TargetAnimal.getPrefabIndex() == 160)
        {
            Daeo = animal as Daeo;
        }
        else if (TargetAnimal.getPrefabIndex() == 16)
        {
            CapeBuffalo = animal as CapeBuffalo;
        }
        else if (TargetAnimal.getPrefabIndex() == 162)
        {
            ElephantMA = animal as ElephantMA;
        }
        else if (TargetAnimal.getPrefabIndex() == 173)
        {
            Paraceratherium = animal as Paraceratherium;
        }
        else if (TargetAnimal.getPrefabIndex() == 73)
        {
            Brachiosaurus = animal as Brachiosaurus;
        }
        else if (TargetAnimal.getPrefabIndex() == 115)
        {
            GoroNew = animal as GoroNew;
        }
        else if (TargetAnimal.getPrefabIndex() == 177)
        {
            Dunkall = animal as Dunkall;
        }
        else if (TargetAnimal.getPrefabIndex() == 179)
        {
            Crab = animal as Crab;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Until SetAnimal has run, the labels keep whatever text they had.
        if (TargetAnimal != null)
        {
            // The getters are called again every frame, so the labels follow changes in mode as
            // they happen.
            PrefabIndexTxt.text = "Index: " + TargetAnimal.getPrefabIndex();
            AImodeTxt.text = "AIMode: " + TargetAnimal.getCurrentAIMode();
            ActivityModeTxt.text = "ActivityMode: " + TargetAnimal.getCurrentActivityMode();

        }
    }

    /// <summary>
    /// Sends 1 to every typed animal that is set. Terror takes its value through TerrorDebug, and
    /// the other types through Debug.
    /// </summary>
    public void Btn_Action1()
    {
        if (Terror != null)
        {
            Terror.TerrorDebug(1);
        }
        if (Velociraptor != null)
        {
            Velociraptor.Debug(1);
        }
        if (Sabre != null)
        {
            Sabre.Debug(1);
        }
        if (Tiger != null)
        {
            Tiger.Debug(1);
        }
        if (Daeo != null)
        {
            Daeo.Debug(1);
        }
        if (ElephantMA != null)
        {
            ElephantMA.Debug(1);
        }
        if (ElephantMA != null)
        {
            ElephantMA.Debug(1);
        }
        if (Paraceratherium != null)
        {
            Paraceratherium.Debug(1);
        }
        if (Brachiosaurus != null)
        {
            Brachiosaurus.Debug(1);
        }
        if (GoroNew != null)
        {
            GoroNew.Debug(1);
        }
        if (Dunkall != null)
        {
            Dunkall.Debug(1);
        }
        if (Crab != null)
        {
            Crab.Debug(1);
        }
    }

    /// <summary>
    /// Sends 2 to every typed animal that is set, with the same dispatch as Btn_Action1.
    /// </summary>
    public void Btn_Action2()
    {
        if (Terror != null)
        {
            Terror.TerrorDebug(2);
        }
        if (Velociraptor != null)
        {
            Velociraptor.Debug(2);
        }
        if (Sabre != null)
        {
            Sabre.Debug(2);
        }
        if (Tiger != null)
        {
            Tiger.Debug(2);
        }
        if (Daeo != null)
        {
            Daeo.Debug(2);
        }
        if (Paraceratherium != null)
        {
            Paraceratherium.Debug(2);
        }
        if (Brachiosaurus != null)
        {
            Brachiosaurus.Debug(2);
        }
        if (GoroNew != null)
        {
            GoroNew.Debug(2);
        }
        if (Dunkall != null)
        {
            Dunkall.Debug(2);
        }
        if (Crab != null)
        {
            Crab.Debug(2);
        }
    }

    /// <summary>
    /// Sends 3 to every typed animal that is set, with the same dispatch as Btn_Action1.
    /// </summary>
    public void Btn_Action3()
    {
        if (Terror != null)
        {
            Terror.TerrorDebug(3);
        }
        if (Velociraptor != null)
        {
            Velociraptor.Debug(3);
        }
        if (Sabre != null)
        {
            Sabre.Debug(3);
        }
        if (Tiger != null)
        {
            Tiger.Debug(3);
        }
        if (Daeo != null)
        {
            Daeo.Debug(3);
        }
        if (ElephantMA != null)
        {
            ElephantMA.Debug(3);
        }
        if (Paraceratherium != null)
        {
            Paraceratherium.Debug(3);
        }
        if (Brachiosaurus != null)
        {
            Brachiosaurus.Debug(3);
        }
        if (GoroNew != null)
        {
            GoroNew.Debug(3);
        }
        if (Dunkall != null)
        {
            Dunkall.Debug(3);
        }
        if (Crab != null)
        {
            Crab.Debug(3);
        }

    }

    /// <summary>
    /// Sends 4 to every typed animal that is set, with the same dispatch as Btn_Action1.
    /// </summary>
    public void Btn_Action4()
    {
        if (Terror != null)
        {
            Terror.TerrorDebug(4);
        }
        if (Velociraptor != null)
        {
            Velociraptor.Debug(4);
        }
        if (Sabre != null)
        {
            Sabre.Debug(4);
        }
        if (Tiger != null)
        {
            Tiger.Debug(4);
        }
        if (Daeo != null)
        {
            Daeo.Debug(4);
        }
        if (ElephantMA != null)
        {
            ElephantMA.Debug(4);
        }
        if (Paraceratherium != null)
        {
            Paraceratherium.Debug(4);
        }
        if (Brachiosaurus != null)
        {
            Brachiosaurus.Debug(4);
        }
        if (GoroNew != null)
        {
            GoroNew.Debug(4);
        }
        if (Dunkall != null)
        {
            Dunkall.Debug(4);
        }
        if (Crab != null)
        {
            Crab.Debug(4);
        }
    }
    /// <summary>
    /// Sends 5 to every typed animal that is set, with the same dispatch as Btn_Action1.
    /// </summary>
    public void Btn_Action5()
    {
        if (Terror != null)
        {
            Terror.TerrorDebug(5);
        }
        if (Velociraptor != null)
        {
            Velociraptor.Debug(5);
        }
        if (Sabre != null)
        {
            Sabre.Debug(5);
        }
        if (Tiger != null)
        {
            Tiger.Debug(5);
        }
        if (Daeo != null)
        {
            Daeo.Debug(5);
        }
        if (ElephantMA != null)
        {
            ElephantMA.Debug(5);
        }
        if (Paraceratherium != null)
        {
            Paraceratherium.Debug(5);
        }
        if (Brachiosaurus != null)
        {
            Brachiosaurus.Debug(5);
        }
        if (GoroNew != null)
        {
            GoroNew.Debug(5);
        }
        if (Dunkall != null)
        {
            Dunkall.Debug(5);
        }
        if (Crab != null)
        {
            Crab.Debug(5);
        }
    }


}

/*
 * Shows or hides each of 155 scene unit objects according to lock flags that mainScript keeps.
 * Start gathers the inspector-assigned objects unit0 to unit154 into a dictionary keyed by unit
 * number, where a unit's key is its field index plus 100. lockUnit and unlockUnit change one
 * object's active state and pass the same key on to mainScript. isUnitLocked only asks mainScript,
 * and applySandboxUnitLocks rewrites every object's active state from mainScript's flags. Every
 * method that reads the dictionary needs Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;


public class UnitsLockManager : MonoBehaviour
{

    /// <summary>
    /// Holds the actual lock state; this class only mirrors that state into the objects' active
    /// flags, so this must be assigned before any lock method is called.
    /// </summary>
    public SandboxMainScript mainScript;
    /// <summary>
    /// unit0 through unit154 are assigned in the inspector, and unitN ends up under key N + 100 in
    /// units, so unit0 is key 100 and unit154 is key 254.
    /// </summary>
    public GameObject unit0;
    public GameObject unit1;
    public GameObject unit2;
    public GameObject unit3;
    public GameObject unit4;
    public GameObject unit5;
    public GameObject unit6;
    public GameObject unit7;
    public GameObject unit8;
    public GameObject unit9;
    public GameObject unit10;
    public GameObject unit11;
    public GameObject unit12;
    public GameObject unit13;
    public GameObject unit14;
    public GameObject unit15;
    public GameObject unit16;
    public GameObject unit17;
    public GameObject unit18;
    public GameObject unit19;
    public GameObject unit20;
    public GameObject unit21;
    public GameObject unit22;
    public GameObject unit23;
    public GameObject unit24;
    public GameObject unit25;
    public GameObject unit26;
    public GameObject unit27;
    public GameObject unit28;
    public GameObject unit29;
    public GameObject unit30;
    public GameObject unit31;
    public GameObject unit32;
    public GameObject unit33;
    public GameObject unit34;
    public GameObject unit35;
    public GameObject unit36;
    public GameObject unit37;
    public GameObject unit38;
    public GameObject unit39;
    public GameObject unit40;
    public GameObject unit41;
    public GameObject unit42;
    public GameObject unit43;
    public GameObject unit44;
    public GameObject unit45;
    public GameObject unit46;
    public GameObject unit47;
    public GameObject unit48;
    public GameObject unit49;
    public GameObject unit50;
    public GameObject unit51;
    public GameObject unit52;
    public GameObject unit53;
    public GameObject unit54;
    public GameObject unit55;
    public GameObject unit56;
    public GameObject unit57;
    public GameObject unit58;
    public GameObject unit59;
    public GameObject unit60;
    public GameObject unit61;
    public GameObject unit62;
    public GameObject unit63;
    public GameObject unit64;
    public GameObject unit65;
    public GameObject unit66;
    public GameObject unit67;
    public GameObject unit68;
    public GameObject unit69;
    public GameObject unit70;
    public GameObject unit71;
    public GameObject unit72;
    public GameObject unit73;
    public GameObject unit74;
    public GameObject unit75;
    public GameObject unit76;
    public GameObject unit77;
    public GameObject unit78;
    public GameObject unit79;
    public GameObject unit80;
    public GameObject unit81;
    public GameObject unit82;
    public GameObject unit83;
    public GameObject unit84;
    public GameObject unit85;
    public GameObject unit86;
    public GameObject unit87;
    public GameObject unit88;
    public GameObject unit89;
    public GameObject unit90;
    public GameObject unit91;
    public GameObject unit92;
    public GameObject unit93;
    public GameObject unit94;
    public GameObject unit95;
    public GameObject unit96;
    public GameObject unit97;
    public GameObject unit98;
    public GameObject unit99;
    public GameObject unit100;
    public GameObject unit101;
    public GameObject unit102;
    public GameObject unit103;
    public GameObject unit104;
    public GameObject unit105;
    public GameObject unit106;
    public GameObject unit107;
    public GameObject unit108;
    public GameObject unit109;
    public GameObject unit110;
    public GameObject unit111;
    public GameObject unit112;
    public GameObject unit113;
    public GameObject unit114;
    public GameObject unit115;
    public GameObject unit116;
    public GameObject unit117;
    public GameObject unit118;
    public GameObject unit119;
    public GameObject unit120;
    public GameObject unit121;
    public GameObject unit122;
    public GameObject unit123;
    public GameObject unit124;
    public GameObject unit125;
    public GameObject unit126;
    public GameObject unit127;
    public GameObject unit128;
    public GameObject unit129;
    public GameObject unit130;
    public GameObject unit131;
    public GameObject unit132;
    public GameObject unit133;
    public GameObject unit134;
    public GameObject unit135;
    public GameObject unit136;
    public GameObject unit137;
    public GameObject unit138;
    public GameObject unit139;
    public GameObject unit140;
    public GameObject unit141;
    public GameObject unit142;
    public GameObject unit143;
    public GameObject unit144;
    public GameObject unit145;
    public GameObject unit146;
    public GameObject unit147;
    public GameObject unit148;
    public GameObject unit149;
    public GameObject unit150;
    public GameObject unit151;
    public GameObject unit152;
    public GameObject unit153;
    public GameObject unit154;
    /// <summary>
    /// Maps unit key to scene object. It stays null until Start runs, so before then getUnits
    /// returns null and lockUnit, unlockUnit and applySandboxUnitLocks throw.
    /// </summary>
    private Dictionary<int, GameObject> units;

    /// <summary>
    /// Builds the key-to-object mapping once, when Unity starts this component; a new dictionary is
    /// made, so the mapping is rebuilt from the fields rather than added to.
    /// </summary>
    void Start() 
    {
        units = new Dictionary<int, GameObject>();
        // The key is the field index plus 100, so unit37 goes under 137 and unit154 under 254. The
        // keys 100 to 254 are all distinct, so no Add here meets an existing key. An unassigned
        // field is stored as it is, and the lock methods then fail when they reach that key.
        units.Add(100, unit0); units.Add(101, unit1); units.Add(102, unit2); units.Add(103, unit3); units.Add(104, unit4);
        units.Add(105, unit5); units.Add(106, unit6); units.Add(107, unit7); units.Add(108, unit8); units.Add(109, unit9);
        units.Add(110, unit10); units.Add(111, unit11); units.Add(112, unit12); units.Add(113, unit13); units.Add(114, unit14);
        units.Add(115, unit15); units.Add(116, unit16); units.Add(117, unit17); units.Add(118, unit18); units.Add(119, unit19);
        units.Add(120, unit20); units.Add(121, unit21); units.Add(122, unit22); units.Add(123, unit23); units.Add(124, unit24);
        units.Add(125, unit25); units.Add(126, unit26); units.Add(127, unit27); units.Add(128, unit28); units.Add(129, unit29);
        units.Add(130, unit30); units.Add(131, unit31); units.Add(132, unit32); units.Add(133, unit33); units.Add(134, unit34);
        units.Add(135, unit35); units.Add(136, unit36); units.Add(137, unit37); units.Add(138, unit38); units.Add(139, unit39);
        units.Add(140, unit40); units.Add(141, unit41); units.Add(142, unit42); units.Add(143, unit43); units.Add(144, unit44);
        units.Add(145, unit45); units.Add(146, unit46); units.Add(147, unit47); units.Add(148, unit48); units.Add(149, unit49);
        units.Add(150, unit50); units.Add(151, unit51); units.Add(152, unit52); units.Add(153, unit53); units.Add(154, unit54);
        units.Add(155, unit55); units.Add(156, unit56); units.Add(157, unit57); units.Add(158, unit58); units.Add(159, unit59);
        units.Add(160, unit60); units.Add(161, unit61); units.Add(162, unit62); units.Add(163, unit63); units.Add(164, unit64);
        units.Add(165, unit65); units.Add(166, unit66); units.Add(167, unit67); units.Add(168, unit68); units.Add(169, unit69);
        units.Add(170, unit70); units.Add(171, unit71); units.Add(172, unit72); units.Add(173, unit73); units.Add(174, unit74);
        units.Add(175, unit75); units.Add(176, unit76); units.Add(177, unit77); units.Add(178, unit78); units.Add(179, unit79);
        units.Add(180, unit80); units.Add(181, unit81); units.Add(182, unit82); units.Add(183, unit83); units.Add(184, unit84);
        units.Add(185, unit85); units.Add(186, unit86); units.Add(187, unit87); units.Add(188, unit88); units.Add(189, unit89);
        units.Add(190, unit90); units.Add(191, unit91); units.Add(192, unit92); units.Add(193, unit93); units.Add(194, unit94);
        units.Add(195, unit95); units.Add(196, unit96); units.Add(197, unit97); units.Add(198, unit98); units.Add(199, unit99);
        units.Add(200, unit100); units.Add(201, unit101); units.Add(202, unit102); units.Add(203, unit103); units.Add(204, unit104);
        units.Add(205, unit105); units.Add(206, unit106); units.Add(207, unit107); units.Add(208, unit108); units.Add(209, unit109);
        units.Add(210, unit110); units.Add(211, unit111); units.Add(212, unit112); units.Add(213, unit113); units.Add(214, unit114);
        units.Add(215, unit115); units.Add(216, unit116); units.Add(217, unit117); units.Add(218, unit118); units.Add(219, unit119);
        units.Add(220, unit120); units.Add(221, unit121); units.Add(222, unit122); units.Add(223, unit123); units.Add(224, unit124);
        units.Add(225, unit125); units.Add(226, unit126); units.Add(227, unit127); units.Add(228, unit128); units.Add(229, unit129);
        units.Add(230, unit130); units.Add(231, unit131); units.Add(232, unit132); units.Add(233, unit133); units.Add(234, unit134);
        units.Add(235, unit135); units.Add(236, unit136); units.Add(237, unit137); units.Add(238, unit138); units.Add(239, unit139);
        units.Add(240, unit140); units.Add(241, unit141); units.Add(242, unit142); units.Add(243, unit143); units.Add(244, unit144);
        units.Add(245, unit145); units.Add(246, unit146); units.Add(247, unit147); units.Add(248, unit148); units.Add(249, unit149);
        units.Add(250, unit150); units.Add(251, unit151); units.Add(252, unit152); units.Add(253, unit153); units.Add(254, unit154);
    }

    /// <summary>
    /// Returns the same dictionary instance this class uses, so a caller that changes it also
    /// changes the lookups made by the methods below.
    /// </summary>
    public Dictionary<int, GameObject> getUnits()
    {
        return units;
    }

    /// <summary>
    /// Hides the unit's object first, then records the lock in mainScript. i must be one of the
    /// keys 100 to 254. Any other key makes the indexer throw KeyNotFoundException before
    /// mainScript is told anything.
    /// </summary>
    public void lockUnit(int i)
    {
        units[i].SetActive(false);
        this.mainScript.lockUnit(i);
    }

    /// <summary>
    /// Mirrors lockUnit: it shows the object, then clears the lock in mainScript. It has the same
    /// key range and throws the same way on an unknown key.
    /// </summary>
    public void unlockUnit(int i)
    {
        units[i].SetActive(true);
        this.mainScript.unlockUnit(i);
    }

    /// <summary>
    /// Reads only mainScript and not units, so it answers for any key and also works before Start
    /// has run.
    /// </summary>
    public bool isUnitLocked(int i)
    {
        return this.mainScript.isUnitLocked(i);
    }

    /// <summary>
    /// Brings every object's visibility in line with mainScript's flags, for example after those
    /// flags were changed without going through lockUnit or unlockUnit. Every key added in Start is
    /// checked, so a locked unit 137 ends up inactive and an unlocked one active, whatever state it
    /// was in before.
    /// </summary>
    public void applySandboxUnitLocks()
    {
        // The loop only sets active flags and never adds or removes entries, so enumerating Keys
        // while it runs stays valid.
        foreach (int i in units.Keys)
        {
            GameObject unit = units[i];
            // Locked means inactive and unlocked means active, with no third state, so each object
            // ends up either shown or hidden.
            if(mainScript.isUnitLocked(i))
            {
                unit.SetActive(false);
            }
            else
            {
                unit.SetActive(true);
            }
        }
    }
}

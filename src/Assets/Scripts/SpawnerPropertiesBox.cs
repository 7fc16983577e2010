/*
 * Holds the UI controls that configure one animal spawner and turns their contents into typed
 * values for whatever reads them. Start fills in defaults for the AI mode, detection distance and
 * both multipliers, and builds the table that maps animal names to prefab indices. The get methods
 * read the controls on demand, parsing text with int.Parse or invariant-culture float.Parse, so
 * they throw on text that does not parse. The validate methods rewrite empty, unparsable or
 * too-small text to a floor value, so later reads of that field succeed. The name table is filled
 * only in Start, so an animal lookup made before Start runs finds nothing.
 */
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpawnerPropertiesBox : MonoBehaviour
{
    /// <summary>
    /// Its caption text, not its option index, is the key into prefabIndexMap.
    /// </summary>
    public Dropdown animalInput;
    /// <summary>
    /// The three count fields are read with int.Parse, which uses the current culture, unlike the
    /// float fields below.
    /// </summary>
    public InputField totalCount;
    public InputField maxSimultaneously;
    public InputField maxTeamCount;

    /// <summary>
    /// Read with the invariant culture, so the decimal separator must be a dot whatever the system
    /// locale is.
    /// </summary>
    public InputField initialDelay;
    public InputField delay;

    public Toggle removeCorpses;
    public Toggle canBeDeactivated;
    /// <summary>
    /// The selected option index is returned as the AI mode as it is, so the order of options in
    /// the dropdown defines the mode numbers.
    /// </summary>
    public Dropdown aiModeInput;
    public InputField detectionDistanceInput;
    public InputField hpMultiplierInput;
    public InputField attackMultiplierInput;

    // Start is called before the first frame update
    void Start()
    {
        // Defaults are set only for these four controls; the count, delay and toggle controls keep
        // whatever the scene gives them.
        aiModeInput.value = 0;
        detectionDistanceInput.text = "100";
        hpMultiplierInput.text = "1";
        attackMultiplierInput.text = "1";
        // Keys must match the dropdown captions exactly, including case, because
        // getAnimalPrefabIndex looks up the caption text. The values are neither contiguous nor in
        // option order (12 follows 9, and 115 sits among the 50s), so an index cannot be derived
        // from a position. Dictionary.Add throws on a repeated key, so each name may appear only
        // once.
        prefabIndexMap.Add("Elephant", 1);
        prefabIndexMap.Add("Polar Bear", 2);
        prefabIndexMap.Add("Rhino", 3);
        prefabIndexMap.Add("Tiger", 4);
        prefabIndexMap.Add("Water Buffalo", 5);
        prefabIndexMap.Add("Wild Boar", 6);
        
        prefabIndexMap.Add("Cryolophosaurus", 7);
        prefabIndexMap.Add("T-Rex", 8);
        prefabIndexMap.Add("Triceratops", 9);
        
        prefabIndexMap.Add("Berserker Gorilla", 12);
        prefabIndexMap.Add("King Khung", 13);
        prefabIndexMap.Add("Knockout Gorilla", 14);
        prefabIndexMap.Add("Poojectile Gorilla", 15);
        prefabIndexMap.Add("Cape Buffalo", 16);
        prefabIndexMap.Add("Explosive Wild Boar", 17);
        prefabIndexMap.Add("Velociraptor", 18);
        prefabIndexMap.Add("Deinonychus", 19);
        prefabIndexMap.Add("Parasaurolophus", 20);
        prefabIndexMap.Add("Ankylosaurus", 21);
        prefabIndexMap.Add("Allosaurus", 22);
        prefabIndexMap.Add("Carnotaurus", 23);
        prefabIndexMap.Add("Therizinosaurus", 24);
        prefabIndexMap.Add("Pachycephalosaurus", 25);
        prefabIndexMap.Add("Suicide Sue", 26);
        prefabIndexMap.Add("Angry Joe", 27);
        prefabIndexMap.Add("Slow Mo", 28);
        prefabIndexMap.Add("Archie The Archer", 29);
        prefabIndexMap.Add("Coward Cole", 30);
        prefabIndexMap.Add("Bold Billy", 31);
        prefabIndexMap.Add("Crossbow Aneko", 32);
        prefabIndexMap.Add("Romanus", 33);
        prefabIndexMap.Add("Rocky", 34);
        prefabIndexMap.Add("Commando Bo", 35);
        prefabIndexMap.Add("Green Anaconda", 36);
        prefabIndexMap.Add("Titanoboa", 37);
        prefabIndexMap.Add("Saltwater Crocodile", 38);
        prefabIndexMap.Add("Machimosaurus", 39);
        prefabIndexMap.Add("Hippopotamus", 40);
        prefabIndexMap.Add("Rocket Ellie", 41);
        prefabIndexMap.Add("Steelnoceros", 42);
        prefabIndexMap.Add("Blade Worm", 43);
        prefabIndexMap.Add("Saber Toothed Spider", 44);
        prefabIndexMap.Add("Great Bulldog Ant", 45);
        prefabIndexMap.Add("Giant Stag Beetle", 46);
        prefabIndexMap.Add("Emperor Scorpion", 47);
        prefabIndexMap.Add("Stegosaurus", 48);
        prefabIndexMap.Add("Spinosaurus", 49);
        prefabIndexMap.Add("Shatterilla", 50);
        prefabIndexMap.Add("Scimitarilla", 51);
        prefabIndexMap.Add("Wolverilla", 52);
        prefabIndexMap.Add("Ghor Hammer", 53);
        prefabIndexMap.Add("Goro The Giant", 115);
        prefabIndexMap.Add("Giraffe", 59);
        prefabIndexMap.Add("Gorgon", 60);
        prefabIndexMap.Add("Werewolf", 61);
        prefabIndexMap.Add("Teutonic Knight", 62);
        prefabIndexMap.Add("Crixus The Gaul", 63);
        prefabIndexMap.Add("Minotaur", 111);
        prefabIndexMap.Add("Hydra", 109);
        prefabIndexMap.Add("Wyvern", 68);
        prefabIndexMap.Add("Hussar", 69);
        prefabIndexMap.Add("Spartan Warrior", 70);
        prefabIndexMap.Add("Hill Giant", 72);
        prefabIndexMap.Add("Brachiosaurus", 73);
        prefabIndexMap.Add("Kozarog The Demon", 76);
        prefabIndexMap.Add("Skeleton Warrior", 79);
        prefabIndexMap.Add("Saber Ghoul", 80);
        prefabIndexMap.Add("Pteranodon", 81);
        prefabIndexMap.Add("Hellhound", 82);
        prefabIndexMap.Add("Purussaurus", 83);
        prefabIndexMap.Add("Komodo Dragon", 84);
        prefabIndexMap.Add("Lava Golemn", 85);
        prefabIndexMap.Add("Ogre Lord", 107);
        prefabIndexMap.Add("Praying Mantis", 108);
        prefabIndexMap.Add("Scourge", 110);
        prefabIndexMap.Add("Headless Hulk", 128);
        prefabIndexMap.Add("Dragon", 129);
        prefabIndexMap.Add("Salmon Coward", 145);
        prefabIndexMap.Add("Salmon Hero", 146);
        prefabIndexMap.Add("Piranha", 147);
        prefabIndexMap.Add("Orca", 148);
        prefabIndexMap.Add("Great White Shark", 149);
        prefabIndexMap.Add("Mosasaurus", 150);
        prefabIndexMap.Add("Collosal Squid", 151);
        prefabIndexMap.Add("Crypto Bro", 152);
        prefabIndexMap.Add("Mutant Megalodon", 153);
        prefabIndexMap.Add("Achilles", 154);
        prefabIndexMap.Add("Carcharodontosaurus", 155);
        prefabIndexMap.Add("B.O.S.S", 157);
        prefabIndexMap.Add("Terror bird", 159);
        prefabIndexMap.Add("Daeodon", 160);
        prefabIndexMap.Add("Smilodon", 163);
        prefabIndexMap.Add("Woolly Rhino", 161);
        prefabIndexMap.Add("Wolly Mammoth", 162);
        prefabIndexMap.Add("SPIDER", 174);
        prefabIndexMap.Add("Ranthorn", 177);
        prefabIndexMap.Add("Buzzhook", 178);
        prefabIndexMap.Add("Hackclaw", 179);
        prefabIndexMap.Add("Vontis", 180);
    }

    public int getAnimalPrefabIndex () {
        // A caption missing from the table, or a call before Start has filled it, throws
        // KeyNotFoundException.
        return prefabIndexMap[animalInput.captionText.text];
    }

    public int getAIMode()
    {
        return aiModeInput.value;
    }

    public float getDetectionDistance()
    {
        // float.Parse throws on empty or malformed text; text left by validateDetectionDistance
        // always parses here.
        return float.Parse(detectionDistanceInput.text, CultureInfo.InvariantCulture);
    }

    public float getHPMultiplier()
    {
        return float.Parse(hpMultiplierInput.text, CultureInfo.InvariantCulture);
    }

    public float getDamageMultiplier()
    {
        return float.Parse(attackMultiplierInput.text, CultureInfo.InvariantCulture);
    }

    public int getTotalCount () {
        // Throws FormatException on empty or non-numeric text, so the matching validate method
        // needs to have run on the field first.
        return int.Parse(totalCount.text);
    }

    public int getMaxSimultaneously () {
        return int.Parse(maxSimultaneously.text);
    }

    public int getMaxTeamCount () {
        return int.Parse(maxTeamCount.text);
    }

    public float getInitialDelay() {
        return float.Parse(initialDelay.text, CultureInfo.InvariantCulture);
    }

    public float getDelay() {
        return float.Parse(delay.text, CultureInfo.InvariantCulture);
    }

    public bool getRemoveCorpses () {
        return removeCorpses.isOn;
    }

    public bool getCanBeDeactivated() {
        return canBeDeactivated.isOn;
    }

    public void validateDetectionDistance()
    {
        // Empty text is replaced directly rather than passed to TryParse; the outcome is the same
        // as for a failed parse.
        if (detectionDistanceInput.text.Length == 0)
        {
            detectionDistanceInput.text = "0";
            return;
        }

        float value;
        // Text that fails to parse or is negative becomes "0"; any non-negative number, for
        // example "250.5", is left as typed.
        if (!float.TryParse(detectionDistanceInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
        {
            detectionDistanceInput.text = "0";
        }
    }

    public void validateHPMultiplier(){
        if (hpMultiplierInput.text.Length == 0){
            hpMultiplierInput.text = "0.01";
            return;
        }

        float value;
        // The floor here is 0.01 rather than 0: "0.005" parses to 0.005, which is below 0.01, so
        // the field resets to "0.01", while "2" is kept.
        if (!float.TryParse(hpMultiplierInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0.01f){
            hpMultiplierInput.text = "0.01";
        }
    }

    public void validateDamageMultiplier(){
        if (attackMultiplierInput.text.Length == 0){
            attackMultiplierInput.text = "0.01";
            return;
        }

        float value;
        // Same floor as the HP multiplier: anything unparsable or below 0.01 becomes "0.01".
        if (!float.TryParse(attackMultiplierInput.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0.01f){
            attackMultiplierInput.text = "0.01";
        }
    }
    
    public void validateTotalCount () {
        if (totalCount.text.Length == 0) {
            totalCount.text = "0";
            return;
        }

        int value;
        // int.TryParse rejects decimals and values beyond the int range, so "2.5" and
        // "99999999999" both reset to "0", as does "-3"; "7" stays.
        if (!int.TryParse(totalCount.text, out value) || value < 0) {
            totalCount.text = "0";
        }
    }

    public void validateMaxSimultaneously () {
        if (maxSimultaneously.text.Length == 0) {
            maxSimultaneously.text = "0";
            return;
        }

        int value;
        // Same rule as validateTotalCount: a non-negative whole number stays, anything else
        // becomes "0".
        if (!int.TryParse(maxSimultaneously.text, out value) || value < 0) {
            maxSimultaneously.text = "0";
        }
    }

    public void validateMaxTeamCount () {
        if (maxTeamCount.text.Length == 0) {
            maxTeamCount.text = "0";
            return;
        }

        int value;
        // Same rule again; zero is accepted as a valid value.
        if (!int.TryParse(maxTeamCount.text, out value) || value < 0) {
            maxTeamCount.text = "0";
        }
    }

    public void validateInitialDelay () {
        if (initialDelay.text.Length == 0) {
            initialDelay.text = "0";
            return;
        }

        float value;
        // Negative or unparsable delays become "0"; zero itself is allowed here, unlike in
        // validateDelay.
        if (!float.TryParse(initialDelay.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0) {
            initialDelay.text = "0";
        }
    }

    public void validateDelay () {
        if (delay.text.Length == 0){
            delay.text = "0.2";
            return;
        }

        float value;
        // The repeat delay has a floor of 0.2: "0.1" parses but is below 0.2, so it becomes "0.2",
        // and empty text gets the same value.
        if (!float.TryParse(delay.text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0.2f){
            delay.text = "0.2";
        }
    }

    /// <summary>
    /// Created at construction, so it exists, empty, before Start; only Start adds entries.
    /// </summary>
    private System.Collections.Generic.Dictionary<string,int> prefabIndexMap = new System.Collections.Generic.Dictionary<string,int>();
}

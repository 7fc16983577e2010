/*
 * On Start, appends the persistent data path to this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapFilesFolderStringPutter: MonoBehaviour {

    void Start() {
        GetComponent<Text>().text += Application.persistentDataPath;
    }
}

/*
 * Generic singleton base class. Instance looks for an existing T in the scene, or creates a new
 * GameObject named after T that holds one, and then calls Initialize on it if it has not been
 * initialized yet. Awake also claims the slot directly, without calling Initialize, and keeps the
 * object across scene loads while playing. Disabling or destroying the instance clears the slot,
 * so the next Instance call searches again.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            CreateInstance();
            return _instance;
        }
    }
    protected bool initialized = false;

    public static void CreateInstance()
    {
        if (_instance == null)
        {
            _instance = GameObject.FindObjectOfType<T>();

            if (_instance == null)
            {
                GameObject instanceObject = new GameObject(typeof(T).Name);
                _instance = instanceObject.AddComponent<T>();
            }

            if (!_instance.initialized)
            {
                _instance.Initialize();
                _instance.initialized = true;
            }
        }
    }

    public virtual void Awake()
    {
        _instance = (T)this;

        if (Application.isPlaying)
        {
            DontDestroyOnLoad(this);
        }
    }

    protected virtual void Initialize()
    {

    }

    protected virtual void OnDisable()
    {
        _instance = null;
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }
}

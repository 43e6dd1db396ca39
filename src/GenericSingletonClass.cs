using UnityEngine;

/// <summary>
/// Base for scene-persistent managers; T should be the deriving class so Awake can store this as T.
/// </summary>
public class GenericSingletonClass<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Lazy lookup: an existing scene object is reused before a new GameObject named after
            // T is created.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = typeof(T).Name;
                    instance = obj.AddComponent<T>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// The first instance survives scene loads; later duplicates destroy their whole GameObject. An
    /// Instance lookup before Awake may already have stored this object. Subclasses overriding
    /// Awake must call base.Awake to keep this.
    /// </summary>
    public virtual void Awake()
    {
        if (instance == null || instance == this)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}

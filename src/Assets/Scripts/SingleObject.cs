/*
 * Base class that gives each subclass T one shared instance, found lazily. The instance getter and
 * SetInstance() look for an existing T in the scene and, if none is found, create a GameObject
 * named after the type with T attached. The static field is separate for each closed type, so
 * every subclass keeps its own instance. OnDestroy clears it, so the next access searches again.
 */
using UnityEngine;

/// <summary>
/// シングルトン化を行うクラスが継承するクラス
/// </summary>
public abstract class SingleObject<T> : MonoBehaviour where T : SingleObject<T>
{
    /// <summary>
    /// シングルトン化したオブジェクト
    /// </summary>
    private static T _instance;

    // MonoBehaviorプロパティのキャッシュ
    private Transform m_transform = null;
    private GameObject m_gameObject = null;

    /// <summary>
    /// シングルトン化したオブジェクトの取得
    /// </summary>
    public static T instance
    {
        get
        {
            // Unity's overloaded == treats a destroyed object as null, so a destroyed instance is
            // also replaced.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();

                if (_instance == null)
                {
                    // The GameObject constructor adds T at once, so T's Awake runs before
                    // GetComponent returns.
                    _instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
                }
            }
            return _instance;
        }
    }

    public static void SetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();

            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>();
            }
        }
        return;
    }
    public static bool isInstance
    {
        // Only checks; unlike `instance`, it never searches or creates.
        get { return (_instance != null); }
    }

    /// <summary>
    /// MonoBehaviorプロパティのキャッシュ取得用
    /// </summary>
    public Transform GetTransform()
    {
        if (m_transform == null)
        {
            m_transform = transform;
        }
        return m_transform;
    }
    public GameObject GetGameObject()
    {
        if (m_gameObject == null)
        {
            m_gameObject = gameObject;
        }
        return m_gameObject;
    }

    /// <summary>
    /// Instanceにデータを設定
    /// </summary>
    protected bool SetInstance(T base_instance)
    {
        // The first caller wins; later callers get false, and the stored instance is kept.
        if (_instance == null)
        {
            _instance = base_instance;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 解放処理
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
    }
}

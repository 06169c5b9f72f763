/*
 * Keeps one instance alive across scene loads: the first creates the UI and context singletons,
 * and later duplicates destroy themselves.
 */
using UnityEngine;

public class Basic : MonoBehaviour {
    public static Basic instance;
    void Awake() {
        if (instance == null) {
            instance = this;
            Init();
            DontDestroyOnLoad(gameObject);
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }
    void Init() {
        Singleton<UIManager>.Create();
        Singleton<ContextManager>.Create();

    }
}

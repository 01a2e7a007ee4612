/*
 * Lets a data holder load its own instance from a prefab in Resources, returning null when the
 * prefab is absent.
 */
using Utils;
using UnityEngine;

public class DataBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T LoadInstance(string pathInResources) {
        GameObject prefab = Resources.Load<GameObject>(pathInResources);
        if (prefab == null) {
            return null;
        }

        return prefab.GetComponent<T>();
    }
}

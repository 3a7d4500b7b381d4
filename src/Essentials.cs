using UnityEngine;

public class Essentials : MonoBehaviour {

    #region Fields
    public GameObject[] objectsToLoad;
    #endregion

    #region Unity Methods
    /// <summary>
    /// Instantiates each prefab with no same-named object, cloned or not, in the scene.
    /// alreadyLoaded is true when one exists. Clones persist across loads with DestroyDuplicates,
    /// then this object removes itself.
    /// </summary>
    void Awake() {
        
        //reference to all objects
        GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject prefab in objectsToLoad) {
            bool alreadyLoaded = false;

            foreach (GameObject obj in objects) {
                if(obj.name == prefab.name || obj.name == prefab.name + "(Clone)")
                {
                    alreadyLoaded = true;
                    break;
                }
            }

            //if this item not on any 
            if(!alreadyLoaded)
            {
                GameObject clone = Instantiate(prefab) as GameObject;
                clone.AddComponent<DestroyDuplicates>();
                DontDestroyOnLoad(clone);
            }
        }
        Destroy(this.gameObject);
    }
    #endregion
}

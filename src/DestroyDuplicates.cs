/*
 * Whenever a level loads, destroys the first other scene object whose name plus "(Clone)" equals
 * this object's name, so a persistent instantiated copy outlives the copy placed in the scene.
 */
using UnityEngine;

public class DestroyDuplicates : MonoBehaviour {

    #region Methods
    void OnLevelWasLoaded(int level)
    {
        Debug.Log ("singelton");
        //reference to all objects
        GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject obj in objects) {
            if(this.gameObject.name == obj.name + "(Clone)" && this.gameObject != obj)
            {
                DestroyImmediate(obj);                
                return;
            }
        }
    }
    #endregion
}

/*
 * While a collider tagged "Bowl" is inside its trigger, the water plays its washing animation and
 * sits 5 units lower on z; both are restored when the bowl leaves. Start caches the resting
 * position that both positions come from.
 */
using UnityEngine;

public class WaterController : MonoBehaviour
{
    public GameObject water;
    private tk2dAnimatedSprite waterAnim;
    private Vector3 washingPos;
    private Vector3 normalPos;

    // Use this for initialization
    void Start()
    {
        waterAnim = water.GetComponent<tk2dAnimatedSprite>();
        normalPos = gameObject.transform.position;
        washingPos = new Vector3(normalPos.x, normalPos.y, normalPos.z - 5);

        waterAnim.Play("water_normal");
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Bowl")
        {
            waterAnim.Play("water_washing");
            gameObject.transform.position = washingPos;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Bowl")
        {
            waterAnim.Play("water_normal");
            gameObject.transform.position = normalPos;
        }
    }
}

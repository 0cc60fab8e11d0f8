/*
 * Each frame it moves the object along sine paths around (0, 4, -1) and rotates it on all axes.
 */
using UnityEngine;

public class TestMove : MonoBehaviour
{
    void Start ()
    {
	
    }
	
    void Update ()
    {
        transform.position = new Vector3(Mathf.Sin(Time.time * 0.5f) * 0.3f, 4f + Mathf.Sin(Time.time)*2f , -1f + Mathf.Sin(Time.time * 0.2f) * 0.3f);
        transform.Rotate(Mathf.Sin(Time.time), Mathf.Sin(Time.time), Mathf.Sin(Time.time));
    }
}

/*
 * Holds position and rotation arrays that Unity serializes for the Inspector.
 */
using UnityEngine;

public class TrayPositions : MonoBehaviour
{
    [SerializeField]
    public Vector3[] pos;
    [SerializeField]
	public Quaternion[] rot;
}

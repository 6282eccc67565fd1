/*
 * Exposes an array of start slot Transforms set in the Inspector.
 */
using UnityEngine;

public class StartSlots : MonoBehaviour
{
    public Transform[] AllStartSlots;
}

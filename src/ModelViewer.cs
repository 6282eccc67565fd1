using UnityEngine;

public class ModelViewer : MonoBehaviour
{
}

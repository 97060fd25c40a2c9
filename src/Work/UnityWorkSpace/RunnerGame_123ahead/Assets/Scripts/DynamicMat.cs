using UnityEngine;

// Marks a runner's mesh part; GameController hides its renderer when that runner dies.
public class DynamicMat : MonoBehaviour
{
}

using UnityEngine;

// Marks a runner's mesh part; GameController hides its renderer when that runner dies. Host gives: put it on the runner's objects that have a Renderer.
public class DynamicMat : MonoBehaviour
{
}

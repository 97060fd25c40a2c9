using UnityEngine;

// A chaser's place and move, as CellCollider reads them (nothing in this game moves a chaser).
public class ChaserController : MonoBehaviour
{
	public enum chaserAction
	{
		running,
		jumping,
		sliding
	}

	public RoadCell currentCell;
	public float cellProgress;
	public chaserAction currentAction;
}

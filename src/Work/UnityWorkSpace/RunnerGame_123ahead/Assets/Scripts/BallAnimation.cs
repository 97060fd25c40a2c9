using UnityEngine;

// The football that rolls along with the runners during a run.
public class BallAnimation : MonoBehaviour
{
	public GameController gameController;

	void Update()
	{
		if (gameController != null && gameController.currentGameState == GameController.gameState.playing)
		{
			transform.Rotate(Vector3.right, PlayerMovement.instance.playerSpeed * 360f * Time.deltaTime);
		}
	}
}

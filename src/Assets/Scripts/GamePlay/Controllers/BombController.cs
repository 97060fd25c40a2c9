/*
 * Spins the bomb while it is visible and, when a player's state changes within 0.25 units of it,
 * plays its sound, hides it and kills that player unless they are invisible or boosting.
 */
using UnityEngine;

public class BombController : MonoBehaviour {
    
    void Start() {
        transform.rotation = Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0);
        PlayerController.PlayerEvent += playerEvent;
        audio.volume = PlayerData.settingsSoundVolume;
    }

    void OnDestroy() {
        // Detaches from the static event so it keeps no handler for a destroyed bomb.
        PlayerController.PlayerEvent -= playerEvent;
    }
    
    void Update () {
        if (renderer.isVisible) {
            transform.RotateAround(Vector3.up, Time.deltaTime * 5); 
        }
    }

    public void playerEvent(PlayerEventType eventType, PlayerController player){ 
        if (eventType == PlayerEventType.stateChange) {
            if (renderer.enabled) {
                Vector3 playerPos = player.transform.position;
                if (Vector3.Distance(transform.position, playerPos) < 0.25f) {
                    if(!player.isInvisible && !player.isBoosting) {
                        audio.Play();  
                        // Hiding the renderer also disarms the bomb, since the renderer check
                        // above makes later events skip it.
                        renderer.enabled = false;
                        player.killPlayer(PlayerController.playerCollisionResult.hitBomb);
                    }
                }
            }
        }
    }
}

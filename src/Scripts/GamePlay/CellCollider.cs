/*
 * Describes a road cell's obstacles as progress ranges along the cell: a jump zone with splat and
 * stumble bands, a duck zone, and two lean zones with left and right bounds. It tells the player
 * or chaser which collision result they get at their current progress and action. The player
 * overload reads PlayerMovement from GameController's playerHolder and mirrors lean zones on
 * right-hand half tiles. It also uses last-frame progress to catch a zone crossed within one
 * frame. Checks run in order, and each later match overwrites the result, so lean 2 beats lean 1,
 * duck and jump. The chaser overload tests only jump and duck ranges. OnDrawGizmos draws the zones
 * in the editor.
 */
using UnityEngine;

public class CellCollider : MonoBehaviour {
    public bool jumpActive;
    /// <summary>
    /// The four jump marks are read as consecutive bands along the cell: start to splat, splat to
    /// stumble, and stumble to end.
    /// </summary>
    public float jumpStart;
    public float jumpSplat;
    public float jumpStumble;
    public float jumpEnd;
    public string splatSound = string.Empty;

    public bool duckActive;
    public float duckStart;
    public float duckEnd;
    /// <summary>
    /// When true, jumping or sliding clears the duck zone; when false, only sliding does.
    /// </summary>
    public bool canJumpOverDuck;

    public bool lean1Active;
    public float lean1Start;
    public float lean1End;
    /// <summary>
    /// Lean bounds are compared against PlayerMovement.tilt; lean1EdgeWidth is an inner band next
    /// to each bound where contact is a stumble instead of a fail.
    /// </summary>
    public float lean1Left;
    public float lean1Right;
    public float lean1EdgeWidth;

    public bool lean2Active;
    public float lean2Start;
    public float lean2End;
    public float lean2Left;
    public float lean2Right;
    public float lean2EdgeWidth;

    /// <summary>
    /// When true, the player overload returns none immediately; the chaser overload does not read
    /// it.
    /// </summary>
    public bool alreadyCollided;

    /// <summary>
    /// Set when lean zone 1 produces a stumble; while true, further edge contact in that zone
    /// leaves the result unchanged.
    /// </summary>
    public bool hasStumbled1 {
        get {
            return _hasStumbled1;
        }
        set {
            _hasStumbled1 = value;
        }
    }
    private bool _hasStumbled1;

    /// <summary>
    /// The same stumble latch for lean zone 2.
    /// </summary>
    public bool hasStumbled2 {
        get {
            return _hasStumbled2;
        }
        set {
            _hasStumbled2 = value;
        }
    }
    private bool _hasStumbled2;

    /// <summary>
    /// Half-widths of the player: the X radius pads tilt in the lean tests, while the Z radius has
    /// no use in the tests shown.
    /// </summary>
    private static float _playerRadiusX = 0.05f; // Leaning only cares about left and right
    private static float _playerRadiusZ = 0.1f; // Jump and duck only care about forwards and backwards

    /// <summary>
    /// Returns none when no zone applies; otherwise returns the last matching check's result, since
    /// jump, duck, lean 1 and lean 2 are tested in that order and each match overwrites the one
    /// before.
    /// </summary>
    public PlayerController.playerCollisionResult getCollisionResult(PlayerController player)
    {
        // Don't collide if chaser caught us
        if (alreadyCollided) {
            return PlayerController.playerCollisionResult.none;
        }

        // Fail conditions
        PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;

        // Get player state
        PlayerMovement pm = GameController.GetInstance().playerHolder.GetComponent<PlayerMovement>();

        // Jump check
        if (jumpActive) {
            // Only tutorial gap runs force in splat
			if (pm.currentCell.type == RoadCell.cellType.I_Tile_Broken || pm.currentCell.type == RoadCell.cellType.I_Tile_Switch) {
                // Bands with start 0.2, splat 0.4, stumble 0.5 and end 0.6: progress 0.45 without
                // jumping gives noJumpGapAlmost. At an exact boundary such as 0.4, the later test
                // wins.
                if (pm.cellProgress >= jumpStart && pm.cellProgress <= jumpSplat && player.currentAction != PlayerAction.jumping) {
                    result = PlayerController.playerCollisionResult.noJumpGap;
                }
                if (pm.cellProgress >= jumpSplat && pm.cellProgress <= jumpStumble && player.currentAction != PlayerAction.jumping) {
                    result = PlayerController.playerCollisionResult.noJumpGapAlmost;
                }
                if (pm.cellProgress >= jumpStumble && pm.cellProgress <= jumpEnd && player.currentAction != PlayerAction.jumping) {
                    result = PlayerController.playerCollisionResult.NoJumpGapOnlyJust;
                }

                // Catches a zone skipped in one step: last frame at 0.55 and this frame at 0.65,
                // with end 0.6 and no jump, still gives noJumpGap. The same happens whenever
                // cellProgressAdvancedThisFrame is set and progress is past the end.
                if (pm.cellProgressLastFrame <= jumpEnd || pm.cellProgressAdvancedThisFrame) {
                    if (pm.cellProgress > jumpEnd && player.currentAction != PlayerAction.jumping) {
                        result = PlayerController.playerCollisionResult.noJumpGap;
                    }
                }
            }

            // Guards run along jump runs for half splat, normal road run for fail
            if (pm.currentCell.type == RoadCell.cellType.I_Tile_Jump) {
                // On jump tiles, being anywhere from start to end, or crossing the end this frame,
                // without jumping is a noJumpObstacle.
                if ((pm.cellProgress >= jumpStart && pm.cellProgress <= jumpEnd)
					|| ((pm.cellProgressLastFrame <= jumpEnd || pm.cellProgressAdvancedThisFrame) && pm.cellProgress > jumpEnd)) {

                    if (player.currentAction != PlayerAction.jumping)
                    {
                        result = PlayerController.playerCollisionResult.noJumpObstacle;
                    }
                }
            }
        }
        // Duck check
        if (duckActive) {
            // Same range-or-crossing test as the jump tile, applied to the duck marks.
            if ((pm.cellProgress >= duckStart && pm.cellProgress <= duckEnd)
                || ((pm.cellProgressLastFrame <= duckEnd || pm.cellProgressAdvancedThisFrame) && pm.cellProgress > duckEnd)) {
                if (canJumpOverDuck) {
                    if (player.currentAction != PlayerAction.jumping && player.currentAction != PlayerAction.sliding) {
                        result = PlayerController.playerCollisionResult.noDuck;
                    }
                } else if (player.currentAction != PlayerAction.sliding) {
                    result = PlayerController.playerCollisionResult.noDuck;
                }
            }
        }
        // Lean 1 check
        if (lean1Active) {
            float leftSide = lean1Left;
            float rightSide = lean1Right;
            float startOfLean = lean1Start;
            float endOfLean = lean1End;

            // Need to reverse left and right for half tiles
            if (pm.currentCell.type == RoadCell.cellType.I_Tile_Half_R
                || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R
                || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R
                || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R) {
                // Mirrors the zone: left -0.3, right 0.1, start 0.2, end 0.5 become left -0.1,
                // right 0.3, start 0.8, end 0.5. The swap below then makes start 0.5 and end 0.8.
                leftSide = lean1Right * -1;
                rightSide = lean1Left * -1;
                startOfLean = 1f - lean1Start;
                endOfLean = 1f - lean1End;

                if (startOfLean > endOfLean) {
                    startOfLean = 1f - lean1End;
                    endOfLean = 1f - lean1Start;
                }
            }

            // Jump check
            if (player.currentAction != PlayerAction.jumping || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L) {
                // First off, are we doing anything in this area?
                if (pm.cellProgress >= startOfLean && pm.cellProgress <= endOfLean 
                    && pm.tilt - _playerRadiusX >= leftSide && pm.tilt + _playerRadiusX <= rightSide) {
                    // Are we in the edge check state?
                    if (pm.tilt + _playerRadiusX <= leftSide + lean1EdgeWidth || pm.tilt - _playerRadiusX >= rightSide - lean1EdgeWidth) {
                        // Rear half tiles never stumble; elsewhere only the first edge contact
                        // stumbles.
                        if (!_hasStumbled1 && pm.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_R && pm.currentCell.type != RoadCell.cellType.I_Tile_Half_Rear_L) {
                            // Do a stumble
                            _hasStumbled1 = true;
                            result = PlayerController.playerCollisionResult.noLeanStumble;
                        }
                    }
                    else
                    {
                        // Noooooo
						if (pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_L) {
	                        result = PlayerController.playerCollisionResult.noJumpObstacle;
						} else {
							result = PlayerController.playerCollisionResult.noJumpGap;
						}
                    }
                }
            }
        }
        // Lean 2 check
        if (lean2Active) {
            // Lean 2 mirrors and tests exactly like lean 1, but with no rear-tile exceptions, and
            // a mid-zone fail gives noLean.
            float leftSide = lean2Left;
            float rightSide = lean2Right;
            float startOfLean = lean2Start;
            float endOfLean = lean2End;

            // Need to reverse left and right for half tiles
            if (pm.currentCell.type == RoadCell.cellType.I_Tile_Half_R
                || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Front_R
                || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Rear_R
                || pm.currentCell.type == RoadCell.cellType.I_Tile_Half_Wide_R) {
                leftSide = lean2Right * -1;
                rightSide = lean2Left * -1;
                startOfLean = 1f - lean2Start;
                endOfLean = 1f - lean2End;

                if (startOfLean > endOfLean) {
                    startOfLean = 1f - lean2End;
                    endOfLean = 1f - lean2Start;
                }
            }

            // Jump check
            if (player.currentAction != PlayerAction.jumping) {
                // First off, are we doing anything in this area?
                if (pm.cellProgress >= startOfLean && pm.cellProgress <= endOfLean 
                    && pm.tilt - _playerRadiusX >= leftSide && pm.tilt + _playerRadiusX <= rightSide) {
                    // Are we in the edge check state?
                    if (pm.tilt + _playerRadiusX <= leftSide + lean2EdgeWidth || pm.tilt - _playerRadiusX >= rightSide - lean2EdgeWidth) {
                        if (!_hasStumbled2) {
                            // Do a stumble
                            _hasStumbled2 = true;
                            result = PlayerController.playerCollisionResult.noLeanStumble;
                        }
                    }
                    else
                    {
                        // Noooooo
                        result = PlayerController.playerCollisionResult.noLean;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Chaser rules are simpler: no lean zones, no check for a zone crossed in one frame, and
    /// broken or switch tiles test only the start-to-splat band.
    /// </summary>
    public PlayerController.playerCollisionResult getCollisionResult(ChaserController chaser)
    {
        // Fail conditions
        PlayerController.playerCollisionResult result = PlayerController.playerCollisionResult.none;

        // Jump check
        if (jumpActive) {
            // Splat is block that must be jumped but also has a fall, like a blocked off gap
            if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Broken || chaser.currentCell.type == RoadCell.cellType.I_Tile_Switch) {
                if (chaser.cellProgress >= jumpStart && chaser.cellProgress <= jumpSplat && chaser.currentAction != ChaserController.chaserAction.jumping) {
                    result = PlayerController.playerCollisionResult.noJumpGap;
                }
            }
            // Jump means there's both a block and space to pass, only fail here
            if (chaser.currentCell.type == RoadCell.cellType.I_Tile_Jump) {
                if (chaser.cellProgress >= jumpStart && chaser.cellProgress <= jumpEnd) {
                    if (chaser.currentAction != ChaserController.chaserAction.jumping)
                    {
                        result = PlayerController.playerCollisionResult.noJumpObstacle;
                    }
                }
            }
        }

        // Duck check
        if (duckActive && chaser.cellProgress >= duckStart && chaser.cellProgress <= duckEnd) {
            if (canJumpOverDuck) {
                if (chaser.currentAction != ChaserController.chaserAction.jumping && chaser.currentAction != ChaserController.chaserAction.sliding)
                {
                    result = PlayerController.playerCollisionResult.noDuck;
                }
            } else if (chaser.currentAction != ChaserController.chaserAction.sliding) {
                result = PlayerController.playerCollisionResult.noDuck;
            }
        }

        return result;
    }
    
    // Draw gizmos for this collision setup
    // Good for debugging and lets me draw pretty shapes so my artist buddy is happy
    void OnDrawGizmos()
    {
        // A fresh RoadCell facing north is used only to turn progress values into offsets from
        // this object's position.
        RoadCell cell = new RoadCell();
        cell.direction = RoadCell.cellDirection.north;
        
        // Jump gizmos
        if (jumpActive) {
            // CALCULATE POSITIONS
            // Get vectors based on start and end points
            // Added significant height offset so line up with the arrows out front
            Vector3 jpstartPos = transform.position + cell.getCellProgressPosition(jumpStart, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            jpstartPos.y += .8f;
            // Each jump or duck mark is a two-unit line running from one unit left of the point to
            // one unit right, plus an icon.
            Gizmos.DrawRay(jpstartPos + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(jpstartPos, "ico_js.png");
            Vector3 jpsplatPos = transform.position + cell.getCellProgressPosition(jumpSplat, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            jpsplatPos.y += .8f;
            Gizmos.DrawRay(jpsplatPos + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(jpsplatPos, "ico_jh.png");
            Vector3 jpstumblePos = transform.position + cell.getCellProgressPosition(jumpStumble, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            jpstumblePos.y += .8f;
            Gizmos.DrawRay(jpstumblePos + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(jpstumblePos, "ico_jt.png");
            Vector3 jpendPos = transform.position + cell.getCellProgressPosition(jumpEnd, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            jpendPos.y += .8f;
            Gizmos.DrawRay(jpendPos + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(jpendPos, "ico_je.png");

            // END POSITONS
        }

        // Duck gizmos
        if (duckActive) {
            // CALCULATE POSITIONS
            // Get vectors based on start and end points
            Vector3 dpstartPos = transform.position + cell.getCellProgressPosition(duckStart, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            // Duck marks use the same 0.8 lift as the jump marks.
            dpstartPos.y += .8f;
            Gizmos.DrawRay(dpstartPos + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(dpstartPos, "ico_ds.png");
            Vector3 dpendPos = transform.position + cell.getCellProgressPosition(duckEnd, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            dpendPos.y += .8f;
            Gizmos.DrawRay(dpendPos + Vector3.left, Vector3.right * 2);
            Gizmos.DrawIcon(dpendPos, "ico_de.png");

            // END POSITONS
        }

        // Lean1 gizmos
        if (lean1Active) {
            // CALCULATE POSITIONS
            // Get corners based on rest
            Vector3 l1startPos = transform.position + cell.getCellProgressPosition(lean1Start, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            Vector3 l1endPos = transform.position + cell.getCellProgressPosition(lean1End, RoadCell.cellDirection.north, RoadCell.cellDirection.north);

            l1startPos.y += .8f;
            l1endPos.y += .8f;

            // Corners: the start and end rows are each shifted in x by the stored left and right
            // bounds.
            Vector3 l1tl = l1startPos;
            l1tl.x += lean1Left;
            Vector3 l1tr = l1startPos;
            l1tr.x += lean1Right;
            Vector3 l1bl = l1endPos;
            l1bl.x += lean1Left;
            Vector3 l1br = l1endPos;
            l1br.x += lean1Right;

            // Main collider box
            Gizmos.DrawLine(l1tl, l1tr);
            Gizmos.DrawLine(l1bl, l1br);
            Gizmos.DrawLine(l1tl, l1bl);
            Gizmos.DrawLine(l1tr, l1br);

            // Edge boxes
            Vector3 l1lit = l1tl;
            // The inner lines sit edgeWidth in from each bound and mark the stumble bands.
            l1lit.x += lean1EdgeWidth;
            Vector3 l1lib = l1bl;
            l1lib.x += lean1EdgeWidth;
            Gizmos.DrawLine(l1lit, l1lib);

            Vector3 l1rit = l1tr;
            l1rit.x -= lean1EdgeWidth;
            Vector3 l1rib = l1br;
            l1rib.x -= lean1EdgeWidth;
            Gizmos.DrawLine(l1rit, l1rib);

            // END POSITONS
        }

        // Lean2 gizmos
        if (lean2Active) {
            // CALCULATE POSITIONS
            // Get corners based on rest
            Vector3 l2startPos = transform.position + cell.getCellProgressPosition(lean2Start, RoadCell.cellDirection.north, RoadCell.cellDirection.north);
            // Lean 2 is drawn the same way from its own fields.
            Vector3 l2endPos = transform.position + cell.getCellProgressPosition(lean2End, RoadCell.cellDirection.north, RoadCell.cellDirection.north);

            l2startPos.y += .8f;
            l2endPos.y += .8f;

            Vector3 l2tl = l2startPos;
            l2tl.x += lean2Left;
            Vector3 l2tr = l2startPos;
            l2tr.x += lean2Right;
            Vector3 l2bl = l2endPos;
            l2bl.x += lean2Left;
            Vector3 l2br = l2endPos;
            l2br.x += lean2Right;

            // Main collider box
            Gizmos.DrawLine(l2tl, l2tr);
            Gizmos.DrawLine(l2bl, l2br);
            Gizmos.DrawLine(l2tl, l2bl);
            Gizmos.DrawLine(l2tr, l2br);

            // Edge boxes
            Vector3 l2lit = l2tl;
            // Left and right stumble bands for lean 2, matching the lean 1 edge lines.
            l2lit.x += lean2EdgeWidth;
            Vector3 l2lib = l2bl;
            l2lib.x += lean2EdgeWidth;
            Gizmos.DrawLine(l2lit, l2lib);

            Vector3 l2rit = l2tr;
            l2rit.x -= lean2EdgeWidth;
            Vector3 l2rib = l2br;
            l2rib.x -= lean2EdgeWidth;
            Gizmos.DrawLine(l2rit, l2rib);

            // END POSITONS
        }
    }
}
